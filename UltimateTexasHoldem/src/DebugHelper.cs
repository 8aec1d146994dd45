using System;
using System.Collections.Generic;

namespace UltimateTexasHoldem
{
    class DebugHelper
    {
        public List<DeckHelper.Card> PlayerHand()
        {
            return new List<DeckHelper.Card> { new DeckHelper.Card(13, "S".ToUpper(), "", "P", 0), new DeckHelper.Card(10, "S".ToUpper(), "", "P", 1) };
        }

        public List<DeckHelper.Card> DealerHand()
        {
            return new List<DeckHelper.Card> { new DeckHelper.Card(5, "S".ToUpper(), "", "D", 0), new DeckHelper.Card(2, "S".ToUpper(), "", "D", 1) };
        }

        public List<DeckHelper.Card> CommunityHand()
        {
            return new List<DeckHelper.Card> { new DeckHelper.Card(4, "C".ToUpper(), "", "C", 0), new DeckHelper.Card(14, "S".ToUpper(), "", "C", 1), new DeckHelper.Card(11, "H".ToUpper(), "", "C", 2), new DeckHelper.Card(12, "S".ToUpper(), "", "C", 3), new DeckHelper.Card(11, "S".ToUpper(), "", "C", 4) };
        }
    }
}
