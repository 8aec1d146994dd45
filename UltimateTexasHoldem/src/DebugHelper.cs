/*
 * Returns fixed, hard-coded cards for a player hand, a dealer hand and five community cards,
 * building a new list on every call so callers can change one without affecting later calls.
 */
using System;
using System.Collections.Generic;

namespace UltimateTexasHoldem
{
    class DebugHelper
    {
        public List<DeckHelper.Card> PlayerHand()
        {
            return new List<DeckHelper.Card> { new DeckHelper.Card(13, "S", "", "P", 0), new DeckHelper.Card(10, "S", "", "P", 1) };
        }

        public List<DeckHelper.Card> DealerHand()
        {
            return new List<DeckHelper.Card> { new DeckHelper.Card(5, "S", "", "D", 0), new DeckHelper.Card(2, "S", "", "D", 1) };
        }

        public List<DeckHelper.Card> CommunityHand()
        {
            // Like the other hands, the fourth argument tags the owning hand and the last argument
            // numbers the cards from 0 in order.
            return new List<DeckHelper.Card> { new DeckHelper.Card(4, "C", "", "C", 0), new DeckHelper.Card(14, "S", "", "C", 1), new DeckHelper.Card(11, "H", "", "C", 2), new DeckHelper.Card(12, "S", "", "C", 3), new DeckHelper.Card(11, "S", "", "C", 4) };
        }
    }
}
