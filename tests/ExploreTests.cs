using Xunit;
using Xunit.Abstractions;
namespace UltimateTexasHoldem.Tests
{
    public class ExploreTests
    {
        private readonly ITestOutputHelper o; public ExploreTests(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Explore()
        {
            using var p = new TestPhone();
            p.Run("tap Up25", "tap DealButton", "tap CheckButton", "wait 1", "tap CheckButton", "wait 1");
            o.WriteLine("before play " + p.Get(m => m.Bank.Balance));
            p.Run("tap Bet1xButton", "wait 3");
            o.WriteLine("after " + p.Get(m => m.Bank.Balance) + " " + p.Get(m => m.Game.Outcome) + " q=" + p.Get(m => m.Game.dealerQualified));
            p.Run("show");
            o.WriteLine(p.Output.ToString());
        }
    }
}
