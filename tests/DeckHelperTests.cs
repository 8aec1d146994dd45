/*
 * Checks DeckHelper's rules directly, without the phone: hand ranking and best-five choice, the
 * player-against-dealer comparison, pay-table loading, trips and blind payouts, and Red Dog
 * spreads with their outcomes and payouts. Cards builds hands from short text such as "AS 10H",
 * and Analyze puts the community cards on the deck before ranking the player's two cards against
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static UltimateTexasHoldem.DeckHelper;

namespace UltimateTexasHoldem.Tests
{
    public class DeckHelperTests
    {
        // "AS 10H" gives the ace of spades and the ten of hearts at that location, in order.
        internal static List<Card> Cards(string location, string cards) => cards.Split(' ').Select((c, i) =>
        {
            // The rank is everything before the last character, so "10H" parses; A, K, Q and J map
            // to 1, 13, 12 and 11, and each card's position in the string becomes its index.
            var rank = c.Substring(0, c.Length - 1);
            var value = rank == "A" ? 1 : rank == "K" ? 13 : rank == "Q" ? 12 : rank == "J" ? 11 : int.Parse(rank);
            return new Card(value, c.Substring(c.Length - 1), "", location, i);
        }).ToList();

        /// <summary>
        /// Sets the deck's community hand first, because Deck.Analyze ranks the given cards
        /// together with it.
        /// </summary>
        private static Results Analyze(Deck deck, string hand, string community)
        {
            deck.communityHand = Cards("C", community);
            return deck.Analyze(Cards("P", hand), false);
        }

        [Theory]
        [InlineData("AS KS", "QS JS 10S 2D 3C", "Royal Flush", "Royal Flush", "AS KS QS JS 10S")]
        [InlineData("9H 8H", "7H 6H 5H 2C KD", "Straight Flush", "9 High Straight Flush", "9H 8H 7H 6H 5H")]
        [InlineData("KC KD", "KH KS 3D 7C 2H", "Quads", "Four of a Kind", "KC KD KH KS 7C")]
        [InlineData("QC QD", "QH 5S 5D 9C 2H", "Full House", "Full House", "QC QD QH 5S 5D")]
        [InlineData("5C 5D", "5H QS QD QC 2H", "Full House", "Full House", "QS QD QC 5C 5D")]
        [InlineData("4C 4D", "KH KS KD 9C 9H", "Full House", "Full House", "KH KS KD 9C 9H")]
        [InlineData("AH 2H", "9H 6H 4H KC 3D", "Flush", "Flush", "AH 9H 6H 4H 2H")]
        [InlineData("9C 8D", "7H 6S 5D KC 2H", "Straight", "9 High Straight", "9C 8D 7H 6S 5D")]
        [InlineData("7C 7D", "7H KS 2D 9C 4H", "Trips", "Three of a Kind", "7C 7D 7H KS 9C")]
        [InlineData("JC JD", "4H 4S KD 9C 2H", "Two Pair", "Two Pair", "JC JD 4H 4S KD")]
        [InlineData("KC KD", "4H 8S 2D 9C 3H", "Pair", "Pair of Kings", "KC KD 9C 8S 4H")]
        [InlineData("AC 9D", "4H 8S 2D JC 3H", "High Card", "High Card Ace", "AC JC 9D 8S 4H")]
        public void Analyze_RanksTheHandAndPicksItsBestFive(string hand, string community, string simpleText, string text, string bestFive)
        {
            // The full-house rows show that the best five can drop the player's own cards: fours
            // with the board's KKK99 keep only the board.
            var results = Analyze(new Deck(), hand, community);

            Assert.Equal(simpleText, results.Rank.SimpleText);
            Assert.Equal(text, results.Rank.Text);
            // An ace comes back with Rank 14, so it is written as "A"; both lists are sorted, so
            // the order of the best five does not matter.
            Assert.Equal(bestFive.Split(' ').OrderBy(c => c), results.BestHand.Select(c => (c.Rank == 14 ? "A" : c.Text.Substring(0, c.Text.Length - 1)) + c.Suit).OrderBy(c => c));
        }

        [Fact]
        public void Analyze_LeavesTheDealtHandAsItWas_SoASecondLookRanksItTheSame()
        {
            // AS 9D with the board's AD and 9H make two pair; the hand must keep its order and
            // text after Analyze, and a second call must score the same.
            var deck = new Deck { communityHand = Cards("C", "AD 9H 4S 7C 2D") };
            var hand = Cards("P", "AS 9D");

            var first = deck.Analyze(hand, false);
            var second = deck.Analyze(hand, false);

            Assert.Equal(new[] { "AS", "9D" }, hand.Select(c => c.Text));
            Assert.Equal("Two Pair", first.Rank.Text);
            Assert.Equal(first.Rank.Score, second.Rank.Score);
        }

        [Theory]
        [InlineData("KC KD", "4H 4S", "Player Wins")]
        [InlineData("4H 4S", "KC KD", "Dealer Wins")]
        [InlineData("2C 3D", "4H 5D", "Push")]
        public void DetermineOutcome_ComparesTheTwoHands(string player, string dealer, string outcome)
        {
            var deck = new Deck();
            // A royal flush on the board is the best hand for both sides, so the players' own
            // cards cannot matter and the result is a push.
            var community = outcome == "Push" ? "AS KS QS JS 10S" : "9H 7D 2S JC 6H";
            deck.playerResults = Analyze(deck, player, community);
            deck.dealerResults = Analyze(deck, dealer, community);

            Assert.Equal(outcome, deck.DetermineOutcome());
        }

        [Fact]
        public void LoadPayout_TakesTheTripsPaysFromTheChosenTable()
        {
            var deck = new Deck();
            deck.LoadPayout(4);

            var table4 = deck.ReturnPayout(4);
            Assert.Equal((table4.Quads, table4.FullHouse, table4.Flush, table4.Straight), (deck.Trips.Quads, deck.Trips.FullHouse, deck.Trips.Flush, deck.Trips.Straight));
        }

        [Theory]
        [InlineData(1, "Player Wins", 70)]
        [InlineData(2, "Player Wins", 80)]
        [InlineData(2, "Dealer Wins", 60)]
        public void GetPayouts_PaysTripsByThePayTableAndTheBlindOnAWin(int table, string outcome, float pays)
        {
            var deck = new Deck();
            deck.Trips = deck.ReturnPayout(table);
            deck.Outcome = outcome;
            // A 9-high straight with 10 on trips and 10 on the blind; on table 2 a straight's
            // trips pays 5 (as the restart test reads), so 10 x 5 + 10 = 60 comes back when the
            // dealer wins, and a win adds the blind's 20 for 80.
            deck.playerResults = Analyze(deck, "9C 8D", "7H 6S 5D KC 2H");
            var bank = new Bank { Trips = 10, Blind = 10 };

            Assert.Equal(pays, deck.GetPayouts(bank));
        }

        [Theory]
        [InlineData("3S 6H 9D", 5, "Player Wins", 40)]
        [InlineData("3S 10H 9D", 5, "Lose", 40)]
        [InlineData("3S 9H 9D", 5, "Push with Pair", 40)]
        [InlineData("5S 9H 6D", 12, "Push w Consecutives", 40)]
        [InlineData("7S 7H 7D", 14, "Red Dog", 220)]
        [InlineData("7S 2H 7D", 14, "Push with Pair", 220)]
        [InlineData("AS 5H 2D", 11, "Player Wins", 40)]
        [InlineData("8S 5H 10D", 1, "Lose", 100)]
        [InlineData("JS 5H 8D", 2, "Lose", 80)]
        public void RedDog_SpreadOutcomeAndPayout(string cards, int spread, string outcome, float payout)
        {
            var deck = new Deck();
            var hand = Cards("C", cards);

            // In these rows the spread is taken from the first and last card, an ace counting
            // above a king (A and 2 give 11), with 12 for neighbouring ranks and 14 for a pair;
            // the payout follows only the spread, so spread 5 pays 40 whether the hand wins, loses
            // or pushes.
            Assert.Equal(spread, deck.GetSpread(hand, false));
            Assert.Equal(outcome, deck.RedDogOutcome(hand, spread, false));
            Assert.Equal(payout, deck.GetRedDogPayout(new Bank { Ante = 10, Play = 10 }, spread));
        }
    }
}
