using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace UltimateTexasHoldem
{
	class DeckHelper
	{
		public DeckHelper()
		{
		}

		/// <summary>
		/// Deck. Our deck to work with.
		/// 
		/// </summary>
		public class Deck
		{
			private Card[] cards;
			public Queue<Card> cardQueue = new Queue<Card>();
			public List<Card> dealerHand = new List<Card>();
			public List<Card> playersHand = new List<Card>();
			public List<Card> communityHand = new List<Card>();
			public List<Card> combinedHand = new List<Card>();
			public List<Card> convertedAceHand = new List<Card>();
			public List<Card> kickersList = new List<Card>();
			public List<Card> convertedAceHandStraight = new List<Card>();
			public List<Card> debugHand = new List<Card>();
			public bool dealerQualified;
			public Results playerResults;
			public Results dealerResults;
			public const string Type = "Holdem";
			public string Outcome;
			public Payout Blind = new Payout();
			public Payout Trips = new Payout();

			public Deck()
			{
				//Build Range 1 to 13. 
				// 1 = Ace
				// 11 = Jack, 12 = Queen, 13 = King

				var suits = new string[] { "S", "H", "C", "D" };
				var query = from suit in suits
							from rank in Enumerable.Range(1, 13)
							select new Card(rank, suit, "");

				cards = query.ToArray();
				LoadPayout(1);

			}

			public void LoadPayout(int table)
			{
				List<float> table1 = new List<float> { 50, 40, 30, 8, 7, 4, 3 };
				List<float> table2 = new List<float> { 50, 40, 30, 8, 6, 5, 3 };
				List<float> table3 = new List<float> { 50, 40, 30, 9, 7, 4, 3 };
				List<float> table4 = new List<float> { 50, 40, 20, 7, 6, 5, 3 };

				Blind.Straight = 1;
				Blind.Flush = 1.5f;
				Blind.FullHouse = 3f;
				Blind.Quads = 10f;
				Blind.StraightFlush = 50f;
				Blind.RoyalFlush = 500f;

				switch (table) { case 1: break; case 2: table1 = table2; break; case 3: table1 = table3; break; case 4: table1 = table4; break; }

				Trips.ThreeofK = table1[6];
				Trips.Straight = table1[5];
				Trips.Flush = table1[4];
				Trips.FullHouse = table1[3];
				Trips.Quads = table1[2];
				Trips.StraightFlush = table1[1];
				Trips.RoyalFlush = table1[0];
			}

			public Payout ReturnPayout(int table)
			{
				Payout P = new Payout();
				List<float> table1 = new List<float> { 50, 40, 30, 8, 7, 4, 3 };
				List<float> table2 = new List<float> { 50, 40, 30, 8, 6, 5, 3 };
				List<float> table3 = new List<float> { 50, 40, 30, 9, 7, 4, 3 };
				List<float> table4 = new List<float> { 50, 40, 20, 7, 6, 5, 3 };
				List<float> temp = new List<float> { };

				switch (table) { case 1: temp = table1; break; case 2: temp = table2; break; case 3: temp = table3; break; case 4: temp = table4; break; }

				P.ThreeofK = temp[6];
				P.Straight = temp[5];
				P.Flush = temp[4];
				P.FullHouse = temp[3];
				P.Quads = temp[2];
				P.StraightFlush = temp[1];
				P.RoyalFlush = temp[0];

				return P;
			}

			/// <summary>
			/// Shuffle 
			/// </summary>
			/// <returns>The shuffle.</returns>
			public Deck Shuffle()
			{
				var rand = new Random();
				rand.Shuffle(cards);
				cardQueue = new Queue<Card>(cards);
				return this;
			}

			/// <summary>
			/// Deal numbber of cards requested
			/// </summary>
			/// <returns>The deal.</returns>
			/// <param name="qty">Qty.</param>
			public Deck Deal(int qty)
			{
				if (playersHand == null)
				{
					playersHand = new List<Card>();
				}

				if (dealerHand == null)
				{
					dealerHand = new List<Card>();
				}

				//Dealing start with player!
				for (int x = 0; x < qty; x++)
				{
					//deal Player
					Card C = cardQueue.Dequeue();
					C.Location = "P";
					C.IndexPosition = x;
					playersHand.Add(C);

					//Deal dealer
					C = cardQueue.Dequeue();
					C.Location = "D";
					C.IndexPosition = x;
					dealerHand.Add(C);
				}

				return this;

			}

			/// <summary>
			/// Dealts cards to community.
			/// 
			/// </summary>
			/// <returns>The community.</returns>
			/// <param name="qty">Qty.</param>
			public Deck DealCommunity(int qty)
			{
				if (communityHand == null)
				{
					communityHand = new List<Card>();
				}

				//Deal
				for (int x = 0; x < qty; x++)
				{
					var C = cardQueue.Dequeue();
					C.Location = "C";
					C.IndexPosition = communityHand.Count;
					communityHand.Add(C);
				}

				return this;
			}

			//Red dog checks

			public string RedDogOutcome(List<Card> hand, int _spread, bool _debugHand)
			{
				string _outcome;
				List<int> HighLow = new List<int>();
				if (hand[0].Rank > hand[2].Rank)
				{
					HighLow.Add(hand[0].Rank);
					HighLow.Add(hand[2].Rank);
				}
				else
				{
					HighLow.Add(hand[2].Rank);
					HighLow.Add(hand[0].Rank);
				}

				var highCard = HighLow[0];
				var lowCard = HighLow[1];
				var playerCard = hand[1].Rank;
				//Check for REDDOG First
				if (_spread == 14)
				{
					//reddog
					if (highCard == lowCard && highCard == playerCard)
					{
						_outcome = "Red Dog";
					}
					else
					{
						//return
						_outcome = "Push with Pair";
					}
				}
				else if (_spread == 12)
				{
					//consectuve
					_outcome = "Push w Consecutives";
				}
				else if (playerCard == highCard || playerCard == lowCard)
				{
					//Dealer has pair
					_outcome = "Push with Pair";
				}
				else if (playerCard > highCard || playerCard < lowCard)
				{
					//Loser!
					_outcome = "Lose";
				}
				else
				{
					_outcome = "Player Wins";
				}

				return _outcome;
			}

			public int GetSpread(List<Card> hand, bool _debugHand)
			{

				List<int> HighLow = new List<int>();

				if (hand[0].Rank == 1) { hand[0].Rank = 14; }
				if (hand[1].Rank == 1) { hand[1].Rank = 14; }
				if (hand[2].Rank == 1) { hand[2].Rank = 14; }

				//Check High/Low
				if (hand[0].Rank > hand[2].Rank)
				{
					HighLow.Add(hand[0].Rank);
					HighLow.Add(hand[2].Rank);
				}
				else
				{
					HighLow.Add(hand[2].Rank);
					HighLow.Add(hand[0].Rank);
				}

				var highCard = HighLow[0];
				var lowCard = HighLow[1];

				int spread = -1;
				if (highCard == (lowCard + 1))
				{
					spread = 12;
				}
				else if (highCard == (lowCard))
				{
					spread = 14;
				}
				else
				{
					spread = highCard - (lowCard + 1);
				}

				return spread;
			}

			public Results Analyze(List<Card> hand, bool _debugHand)
			{
				if (_debugHand) { var debug = new DebugHelper(); communityHand.Clear(); communityHand = debug.CommunityHand(); }
				var pair1 = 0; var pair2 = 0; var pair1B = 0; var trips = 0; var straight = 0; var flush = 0; var fullhouse = 0; var quads = 0; var straightFlush = 0; var royal = 0; var pairs = new List<Card>(); var straights = new List<Card>(); var flushes = new List<Card>();

				//Clear Kickers
				pairs.Clear();
				kickersList.Clear();

				//Combine Hands into one List + Convert Ace
				combinedHand = new List<Card>(hand);
				combinedHand.AddRange(communityHand);
				convertedAceHand = combinedHand;
				convertedAceHandStraight = combinedHand;

				Card previousCard = new Card(0, "", "");
				var count = 1;

				//Convert Aces
				foreach (var C in convertedAceHand.ToList())
				{
					if (C.Rank == 1)
					{
						convertedAceHandStraight.Add(new Card(14, C.Suit, "", C.Location, C.IndexPosition));
						convertedAceHandStraight.Remove(C);
						kickersList.Add(new Card(14, C.Suit, "", C.Location, C.IndexPosition));
					}
					else
					{
						kickersList.Add(C);
					}

				}

				//Check for Flush
				//Group our hands by suit, ordered by Rank
				var index = 0;
				foreach (var suits in convertedAceHandStraight.GroupBy(i => i.Suit).Select(x => x.OrderByDescending(y => y.Rank)))
				{
					if (suits.Count() > 4)
					{
						flush = suits.ElementAt(0).Rank;
						kickersList.Clear();
						flushes.AddRange(suits); //get a list of the flushes incase we have more than 5 cards, can eliminate the higest cards later.
						foreach (var c in suits)
						{
							//Check for followers
							if (c.Rank == previousCard.Rank - 1)
							{
								//if next in sequence, increment, otherwise start over!!! assign as current
								count++;
								straights.Add(c);

							}
							else
							{
								count = 1;
								straights.Clear();
								straights.Add(c);


							}

							//Check for straight flush!
							if (count == 5)      //Found straight flush
							{
								straightFlush = suits.ElementAt(index - 4).Rank;
								if (straightFlush == 14) { royal = 1; }
								kickersList.Clear();
								break;
							}
							else if (count == 4)
							{
								//check ace low, previous card needs to be a 5, and 0 needs to be Ace
								if (suits.ElementAt(index - 3).Rank == 5 && suits.ElementAt(0).Rank == 14)
								{
									straightFlush = 5;
									straights.Add(suits.ElementAt(0));
									kickersList.Clear();
									break;
								}
							}

							previousCard = c;
							index++;
						}

						if (straights.Count < 5)
						{   //truncate the list if more than 5 cards
							straights.Clear();
							foreach (Card C in suits)
							{
								straights.Add(C);
								if (straights.Count == 5)
								{
									break;
								}
							}
						}
					}
				}

				//Check for Straight
				index = 0;
				previousCard = new Card(0, "", "");
				count = 1;
				if (straights.Count < 5) { straights.Clear(); }
				var tt = 4;
				var query1 = convertedAceHandStraight.OrderByDescending(i => i.Rank);
				foreach (var C in query1)
				{
					if (C.Rank == previousCard.Rank)
					{
						//we have duplicates do not increment count, fast forward the index tt to compensate
						if (count > 1) { tt++; }
					}
					else if (C.Rank == previousCard.Rank - 1)
					{
						//if next in sequence, increment, otherwise start over!!! assign as current
						count++;
						if (straights.Count < 5) { straights.Add(C); }
					}
					else
					{
						count = 1;
						tt = 4;
						if (straights.Count < 5) { straights.Clear(); straights.Add(C); }

					}



					//Check for straight!
					if (count == 5)      //Found straight
					{
						//straight! easy now
						straight = query1.ElementAt(index - tt).Rank;
						kickersList.Clear();
						break;
					}
					else if (count == 4)
					{
						//check ace low, previous card needs to be a 5, and 0 needs to be Ace
						if (query1.ElementAt(index - (tt - 1)).Rank == 5 && query1.ElementAt(0).Rank == 14)
						{
							straight = 5;
							if (straights.Count < 5) { straights.Add(query1.ElementAt(0)); }
							kickersList.Clear();
							break;
						}
					}

					index++;
					previousCard = C;

				}

				if (straights.Count < 5) { straights.Clear(); }

				//Check other hands
				var query = convertedAceHand.ToList().GroupBy(i => i.Rank);
				query = query.OrderByDescending(i => i.Key);

				foreach (var pairGroup in query)
				{
					if (pairGroup.Count() == 2)
					{
						if (pair2 > 0) { pair1B = pairGroup.Key; }
						else if (pair1 > 0) { pair2 = pairGroup.Key; }
						else
						{
							pair1 = pairGroup.Key;
							pairs.AddRange(pairGroup);
						}

					}

					if (pairGroup.Count() == 3)
					{
						if (trips > 0)
						{
							pair1 = pairGroup.Key;
							if (straights.Count < 5) { straights.AddRange(pairGroup); straights.RemoveAt(5); }
						}
						else

						{
							trips = pairGroup.Key;
							//Clear the Kicker that is equal.
							kickersList.RemoveAll(i => i.Rank == pairGroup.Key);
							if (straights.Count < 5) { straights.AddRange(pairGroup); }


						}
					}

					if (pairGroup.Count() == 4)
					{
						quads = pairGroup.Key;
						kickersList.RemoveAll(i => i.Rank == pairGroup.Key);
						if (royal == 0 && straightFlush == 0) { straights.Clear(); straights.AddRange(pairGroup); }

					}
				}

				if (pair1 > 0 && trips > 0)
				{
					fullhouse = 1;
					kickersList.Clear();
					straights.AddRange(pairs);
				}

				var orderedPairList = new List<int> { pair1, pair2, pair1B }.OrderByDescending(x => x);
				pair1 = orderedPairList.ElementAt(0);
				pair2 = orderedPairList.ElementAt(1);

				//Build our best hand!
				if (straights.Count == 4)
				{
					//widow. grab winning unused card
					kickersList = combinedHand.Where(i => !straights.Contains(i)).OrderByDescending(i => i.Rank).ToList();
					straights.Add(kickersList[0]);
				}

				if (straights.Count < 5)
				{
					if (pair1 > 0)
					{
						straights.AddRange(kickersList.FindAll(i => i.Rank == pair1));
					}

					if (pair2 > 0)
					{
						straights.AddRange(kickersList.FindAll(i => i.Rank == pair2));
					}
				}

				//Remove duplicate kickers
				kickersList.RemoveAll(i => i.Rank == pair1);
				kickersList.RemoveAll(i => i.Rank == pair2);

				kickersList = kickersList.OrderByDescending(i => i.Rank).ToList();

				if (royal == 0 && straightFlush == 0 && quads == 0 && fullhouse == 0 && flush == 1) { straights = flushes; }

				//construct best hand - Build from worse to better.
				if (straights.Count + kickersList.Count >= 5)
				{
					switch (straights.Count)
					{
						case 0: straights.AddRange(kickersList.GetRange(0, 5)); break;
						case 1: straights.AddRange(kickersList.GetRange(0, 4)); break;
						case 2: straights.AddRange(kickersList.GetRange(0, 3)); break;
						case 3: straights.AddRange(kickersList.GetRange(0, 2)); break;
						case 4: straights.AddRange(kickersList.GetRange(0, 1)); break;
					}
				}

				var count1 = 0;
				foreach (var x in straights)
				{
					if (x.Location == "C") { count1++; }
				}

				//Is counter 5, means best 5 from community. or identical, winning hand, and kickers not requried, for winner or loser
				if (count1 == 5)
				{
					kickersList.Clear();
				}

				//Trimming cards from kickers that are not part of the best hand.
				if (kickersList.Count > 0)
				{
					List<Card> copyKickersList = new List<Card>();
					//copy kickersList
					foreach (Card c in kickersList)
					{
						copyKickersList.Add(c);
					}
					//Try to remove cards if they shouldn't be there.
					foreach (Card c in copyKickersList)
					{
						if (!straights.Contains(c)) { kickersList.Remove(c); }
					}
				}

				var results = new Results();
				results.Pair1 = pair1;
				results.Pair2 = pair2;
				results.ThreeofK = trips;
				results.Straight = straight;
				results.Flush = flush;
				results.FullHouse = fullhouse;
				results.Quads = quads;
				results.StraightFlush = straightFlush;
				results.RoyalFlush = royal;
				results.Kickers = kickersList;
				results.BestHand = straights;

				results.Rank = RankHand(results);
				return results;
			}

			public Rank RankHand(Results r)
			{
				string highCard = ""; string highCard2 = "";
				int _highCard = 0, _highCard2 = 0;
				decimal score = 0;


				if (r.RoyalFlush == 1) { score = 10; _highCard = 0; r.Kickers.Clear(); }
				else if (r.StraightFlush > 0) { score = 9; _highCard = r.StraightFlush; r.Kickers.Clear(); }
				else if (r.Quads > 0) { score = 8; _highCard = r.Quads; }
				else if (r.FullHouse > 0) { score = 7; _highCard = r.ThreeofK; _highCard2 = r.Pair1; }
				else if (r.Flush > 0)
				{
					var i = 0;
					decimal tempScore = 0;
					foreach (var c in r.BestHand)
					{
						if (i == 0) { tempScore = c.Rank * 0.01m; }
						if (i == 1) { tempScore += c.Rank * 0.0001m; }
						if (i == 2) { tempScore += c.Rank * 0.000001m; }
						if (i == 3) { tempScore += c.Rank * 0.00000001m; }
						if (i == 4) { tempScore += c.Rank * 0.0000000001m; }
						i += 1;
					}
					score = 6 + tempScore;
					_highCard = 0;
					r.Kickers.Clear();
				}
				else if (r.Straight > 0) { score = 5; _highCard = r.Straight; r.Kickers.Clear(); }
				else if (r.ThreeofK > 0) { score = 4; _highCard = r.ThreeofK; }
				else if (r.Pair2 > 0) { score = 3; _highCard = r.Pair1; _highCard2 = r.Pair2; }
				else if (r.Pair1 > 0) { score = 2; _highCard = r.Pair1; }
				else if (r.Kickers.Count > 0) { score = 0; _highCard = r.Kickers.ElementAt(0).Rank; }



				var _rank = new Rank();
				//highest card for 5 cards, assign this in the rank return immediately
				if (_highCard == 0)
				{
					_highCard = r.BestHand[0].Rank; //use the player's firt showing card since its posssible the dealer gets kickers but its wrong. EX: straight in hand.
				}
				highCard = GetCardText(_highCard);
				highCard2 = GetCardText(_highCard2);
				_rank = GetRankText(score, highCard, highCard2);

				//Going to try % each of the highest 5 cards in the best hand of 5 and add it to it. Keeping our hands ranked. get 1 10th credit for card 1, 100th for card 2, etc.
				//we are altering the original hand score of equal hands to add more dyamic score when assessing who has the highest hands.
				_rank.Score = score + GetNewKickerScore(r.BestHand);

				return _rank;
			}

			/// <summary>
			/// Need to provide the final 5 best hand, get highest card, 2nd highest card, and 1000ths percent of that card
			/// </summary>
			/// <returns>The score.</returns>
			/// <param name="score">Score.</param>
			/// <param name="highcard1">Highcard1.</param>
			/// <param name="highcard2">Highcard2.</param>
			private decimal TweakScore(decimal _score, int highcard1, int highcard2, List<Card> kickers)
			{
				decimal highCard1Score = 0m, highCard2Score = 0m, kickerScore = 0m;

				//Get Kicker 1 if exsits
				kickerScore = GetKickerScore(kickers);


				if (highcard2 > 0)
				{
					//Full House, Two Pair
					highCard1Score = highcard1 / 100m;
					highCard2Score = highcard2 / 1000m;
					_score = _score + highCard1Score + highCard2Score + kickerScore;

				}
				else if (highcard1 > 0)
				{
					highCard1Score = highcard1 / 100m;
					_score = _score + highCard1Score + kickerScore;
				}

				return _score;

			}

			private decimal GetNewKickerScore(List<Card> best5)
			{
				//Based on a best hand of 5 cards, get these card scores and add them to our base score. A couple of possible drawbacks but ahead in rank scoring.
				var i = 0;
				decimal tempScore = 0;
				foreach (var c in best5)
				{
					if (i == 0) { tempScore = c.Rank * 0.01m; }
					if (i == 1) { tempScore += c.Rank * 0.0001m; }
					if (i == 2) { tempScore += c.Rank * 0.000001m; }
					if (i == 3) { tempScore += c.Rank * 0.00000001m; }
					if (i == 4) { tempScore += c.Rank * 0.0000000001m; }
					i += 1;
				}

				return tempScore;
			}

			private decimal GetKickerScore(List<Card> kickers)
			{
				//initial value to temper our equal hands that have kickers
				decimal kickerScore = 0.00000000000000001m;

				//stack up kickers from 0 to 6 index, so at 0.00001, at 000001, at 0000001 ready for 7 card version
				int c;

				for (int x = 0; x < kickers.Count; x++)
				{
					c = kickers.ElementAt(x).Rank;

					switch (x)
					{
						case 0: kickerScore = kickerScore + (c / 100000m); break;
						case 1: kickerScore = kickerScore + (c / 10000000m); break;
						case 2: kickerScore = kickerScore + (c / 1000000000m); break;
						case 3: kickerScore = kickerScore + (c / 100000000000m); break;
						case 4: kickerScore = kickerScore + (c / 10000000000000m); break;
						case 5: kickerScore = kickerScore + (c / 1000000000000000m); break;
						case 6: kickerScore = kickerScore + (c / 100000000000000000m); break;
					}
				}

				return kickerScore;
			}

			public float GetRedDogPayout(Bank bank, int spread)
			{
				float overallPayout = bank.Ante + bank.Play;

				switch (spread)
				{
					case 1: overallPayout *= 5; break;
					case 2: overallPayout *= 4; break;
					case 3: overallPayout *= 2; break;
					case 14: overallPayout *= 11; break;
					default: overallPayout *= 2; break;
				}

				return overallPayout;
			}
			public float GetPayouts(Bank bank)
			{
				float Tpay, Bpay;

				switch (playerResults.Rank.SimpleText)
				{
					case "Trips": Bpay = 1; Tpay = Trips.ThreeofK; break;
					case "Straight": Bpay = Blind.Straight; Tpay = Trips.Straight; break;
					case "Flush": Bpay = Blind.Flush; Tpay = Trips.Flush; break;
					case "Full House": Bpay = Blind.FullHouse; Tpay = Trips.FullHouse; break;
					case "Quads": Bpay = Blind.Quads; Tpay = Trips.Quads; break;
					case "Straight Flush": Bpay = Blind.StraightFlush; Tpay = Trips.StraightFlush; break;
					case "Royal Flush": Bpay = Blind.RoyalFlush; Tpay = Trips.RoyalFlush; break;
					default: Bpay = 0; Tpay = 0; break;

				}

				if (Tpay > 0)
				{
					bank.TripsPay = (bank.Trips * Tpay) + (bank.Trips);

				}
				else
				{
					bank.TripsPay = 0;
				}

				if (Outcome == "Player Wins")
				{
					bank.BlindPay = (bank.Blind * Bpay) + bank.Blind;

				}

				return bank.TripsPay + bank.BlindPay;
			}

			public string DetermineOutcome()
			{
				if (dealerResults.BestHand == playerResults.BestHand) { return "Push"; }

				if (dealerResults.Rank.Score > playerResults.Rank.Score)
				{
					return "Dealer Wins";
				}
				else if (playerResults.Rank.Score > dealerResults.Rank.Score)
				{
					return "Player Wins";
				}
				else { return "Push"; }
			} //player higher rank than dealer? 

			private Rank GetRankText(decimal score, string highcard1, string highcard2)
			{
				var rank = new Rank();
				rank.Score = score;
				var c = Math.Truncate(score);
				//Build as we go, Both as non-dealer, on river, then dealer does the same thing and play them against each other if we are at a showdown. 
				//No 4 card total showdowns, better hand is better hand.
				if (c == 0)
				{
					rank.SimpleText = "High Card";
					rank.Text = "High Card " + highcard1;
				}
				else if (c == 2)
				{
					rank.SimpleText = "Pair";
					rank.Text = "Pair of " + highcard1 + "s";
				}
				else if (c == 3)
				{
					rank.SimpleText = "Two Pair";
					rank.Text = "Two Pair";
				}
				else if (c == 4)
				{
					rank.SimpleText = "Trips";
					rank.Text = "Three of a Kind";
				}
				else if (c == 5)
				{
					rank.SimpleText = "Straight";
					rank.Text = highcard1 + " High Straight";
				}
				else if (c == 6)
				{
					rank.SimpleText = "Flush";
					rank.Text = "Flush";
				}
				else if (c == 7)
				{
					rank.SimpleText = "Full House";
					rank.Text = "Full House";
				}
				else if (c == 8)
				{
					rank.SimpleText = "Quads";
					rank.Text = "Four of a Kind";
				}
				else if (c == 9)
				{
					rank.SimpleText = "Straight Flush";
					rank.Text = highcard1 + " High Straight Flush";
				}
				else if (c == 10)
				{
					rank.SimpleText = "Royal Flush";
					rank.Text = "Royal Flush";
				}

				return rank;

			}

			private string GetCardText(int cRank)
			{
				switch (cRank)
				{
					case 1: return "Ace";
					case 11: return "Jack";
					case 12: return "Queen";
					case 13: return "King";
					case 14: return "Ace";
					default: return cRank.ToString();
				}


			}
		}

		public class Results
		{
			public List<Card> Kickers
			{
				get;
				set;
			}

			public List<Card> BestHand
			{
				get;
				set;
			}

			public int Pair1 { get; set; }
			public int Pair2 { get; set; }
			public int ThreeofK { get; set; }
			public int Straight { get; set; }
			public int Flush { get; set; }
			public int FullHouse { get; set; }
			public int Quads { get; set; }
			public int StraightFlush { get; set; }
			public int RoyalFlush { get; set; }

			public Rank Rank;
		}

		public class Rank { public string Text { get; set; } public string SimpleText { get; set; } public decimal Score { get; set; } }

		public class Payout
		{
			public float ThreeofK { get; set; }
			public float Straight { get; set; }
			public float Flush { get; set; }
			public float FullHouse { get; set; }
			public float Quads { get; set; }
			public float StraightFlush { get; set; }
			public float RoyalFlush { get; set; }
			public int Table { get; set; }
		}

		/// <summary>
		/// Represents a playing card with defined ranges for face cards.
		/// Used for War/Poker.
		/// Not included all stats as needed. Just rank, text, and suit.
		/// </summary>
		public class Card
		{
			public string Suit { get; set; }
			public string Text { get; set; }
			public int Rank { get; set; }
			public string Location { get; set; }
			public int IndexPosition { get; set; }

			public Card(int _rank, string _suit, string _text)
			{
				this.Rank = _rank;
				Suit = _suit;

				switch (_rank)
				{
					case 1: _text = "A"; break;
					case 11: _text = "J"; break;
					case 12: _text = "Q"; break;
					case 13: _text = "K"; break;
					default: _text = _rank.ToString(); break;
				}

				Text = _text + _suit;
			}

			public Card(int _rank, string _suit, string _text, string _location, int _position)
			{
				this.Rank = _rank;
				Suit = _suit;
				Location = _location;
				IndexPosition = _position;

				switch (_rank)
				{
					case 1: _text = "A"; break;
					case 11: _text = "J"; break;
					case 12: _text = "Q"; break;
					case 13: _text = "K"; break;
					default: _text = _rank.ToString(); break;
				}

				Text = _text + _suit;

			}

		}
	}
}
