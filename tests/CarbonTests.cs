/*
 * Tests the carbon market by driving a new Session through UI commands and turns, then reading
 * labels from the look text or attributes pulled by regular expression out of game_save.xml. Each
 * turn takes the power cost from the allowance, and the fourth turn settles the remainder into
 * money and resets the allowance to 24. The Session's settings string chooses the Normal or Simple
 * price model or sets the starting money. Prices is indexed by turn, with index 0 holding the
 * opening price.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Carbon: the allowance and its settlement, the market panel, the quantity picker, the
/// two price models, and their save.</summary>
public class CarbonTests
{
    static string Save(Session s)
    {
        return File.ReadAllText(Path.Combine(s.DataPath, "Save", "game_save.xml"));
    }

    static string Attr(string save, string name)
    {
        // The leading space keeps a name from matching the end of a longer one, such as price
        // inside history_price. A missing attribute gives an empty string, since a failed match's
        // group value is empty.
        return Regex.Match(save, " " + name + "=\"([^\"]*)\"").Groups[1].Value;
    }

    static float[] Prices(string save)
    {
        return Attr(save, "history_price").Split(';').Select(p => float.Parse(p)).ToArray();
    }

    /// <summary>The text of the one look line that starts with "label  " + path.</summary>
    static string Label(Session s, string path)
    {
        string prefix = "label  UI Root/" + path + ": ";
        // Single throws if no line, or more than one line, has the prefix; \r is dropped first so
        // it stays out of the returned text.
        return s.Look().Replace("\r", "").Split('\n').Single(l => l.StartsWith(prefix)).Substring(prefix.Length);
    }

    static int Nodes(Session s)
    {
        // One node per price of the current period: 1 at its start, 3 after two turns.
        return s.Look().Split('\n').Count(l => l.StartsWith("sprite UI Root/MarketUI/PriceLine/PriceNode"));
    }

    [Theory]
    [InlineData(false, "Carbon settlement: your spare allowance sold for ")]
    [InlineData(true, "Carbon settlement: you were over your allowance and paid ")]
    public void EachTurnSpendsTheAllowanceAndEveryFourthSettlesIt(bool sellAllFirst, string message)
    {
        using (Session s = new Session().ToNewGame())
        {
            // The opening allowance; selling it all first leaves 0, so the turns drive it
            // negative.
            int allowance = 24;
            if (sellAllFirst)
            {
                s.Do("click ModeUI/Trade", "click SellCarbon", "slide CarbonAmount 1", "click ConfirmSell", "click ModeUI/Construct");
                allowance = 0;
            }
            for (int turn = 1; turn <= 3; turn++)
            {
                s.NextTurn();
                string save = Save(s);
                // The power cost is truncated to a whole number before it is taken off.
                allowance -= (int)float.Parse(Attr(save, "power_cost"));
                Assert.Equal(allowance.ToString(), Attr(save, "current_carbon_count"));
            }

            string seen = s.NextTurn().Replace("\r", "");
            string settled = Save(s);
            int balance = int.Parse(Attr(settled, "emission_buffer"));
            Assert.Equal(sellAllFirst, balance < 0);
            float price = Prices(settled)[3];
            // A spare balance of 6 at price 10 earns 6 × 10 × 0.67 = 40.2, shown as 40, while an
            // overdraft of -5 at price 12 costs 60. The int cast truncates.
            float money = sellAllFirst ? -balance * price : balance * price * 0.67f;
            Assert.Contains("label  UI Root/MessageUI/Dialog/Info: " + message + (int)money + "\n", seen);
            if (sellAllFirst)
            {
                Assert.Equal(money, float.Parse(Attr(settled, "money_cost_carbon")), 2);
            }
            // After settlement the allowance is back at 24, four months remain and the chart
            // restarts with one node.
            Assert.Equal("24", Attr(settled, "current_carbon_count"));
            Assert.Contains("button UI Root/TurnUI/NextTurn\n", s.Look().Replace("\r", ""));

            s.Do("click ModeUI/Trade");
            Assert.Equal("24", Label(s, "MarketUI/Allowance"));
            Assert.Equal("4", Label(s, "MarketUI/MonthsLeft"));
            Assert.Equal(1, Nodes(s));
        }
    }

    [Fact]
    public void TradeShowsMonthsLeftAllowanceAndThePeriodsPriceChart()
    {
        using (Session s = new Session().ToNewGame())
        {
            s.Do("click ModeUI/Trade");
            Assert.Equal("4", Label(s, "MarketUI/MonthsLeft"));
            Assert.Equal("24", Label(s, "MarketUI/Allowance"));
            Assert.Equal("10.0", Label(s, "MarketUI/PriceLine/Price"));
            Assert.Equal(1, Nodes(s));

            s.Do("click ModeUI/Construct");
            s.NextTurn();
            s.NextTurn();
            s.Do("click ModeUI/Trade");
            string save = Save(s);
            Assert.Equal("2", Label(s, "MarketUI/MonthsLeft"));
            Assert.Equal(Attr(save, "current_carbon_count"), Label(s, "MarketUI/Allowance"));
            Assert.Equal(Prices(save)[2].ToString("F1"), Label(s, "MarketUI/PriceLine/Price"));
            // Two segments join the three nodes.
            Assert.Equal(3, Nodes(s));
            Assert.Equal(2, s.Look().Split('\n').Count(l => l.StartsWith("sprite UI Root/MarketUI/PriceLine/PriceSegment")));
        }
    }

    [Fact]
    public void BuyAndSellPickAQuantityAndMoveMoneyAndAllowanceAtThePrice()
    {
        using (Session s = new Session().ToNewGame())
        {
            s.Do("click ModeUI/Trade", "click BuyCarbon");
            // The picker opens at 1 unit, costing the opening price of 10.
            Assert.Equal("Carbon allowance: 1", Label(s, "MarketUI/OperationUI/Carbon"));
            Assert.Equal("Money: 10", Label(s, "MarketUI/OperationUI/Money"));
            Assert.Contains("button UI Root/ModeUI/Construct (disabled)", s.Look());
            s.Do("slide CarbonAmount 1");
            Assert.Equal("Carbon allowance: 300", Label(s, "MarketUI/OperationUI/Carbon"));
            // Halfway picks 151 of the 1 to 300 range, costing 151 × 10 = 1510.
            s.Do("slide CarbonAmount 0.5");
            Assert.Equal("Carbon allowance: 151", Label(s, "MarketUI/OperationUI/Carbon"));
            Assert.Equal("Money: 1510", Label(s, "MarketUI/OperationUI/Money"));
            s.Do("click ConfirmBuy");
            Assert.DoesNotContain("OperationUI", s.Look());
            // 24 + 151 = 175 allowance, and the starting money less 1510 leaves 1490.
            Assert.Equal("175", Label(s, "MarketUI/Allowance"));
            Assert.Equal("1490", Label(s, "InfoUI/Money"));
            Assert.Contains("button UI Root/ModeUI/Construct\n", s.Look().Replace("\r", ""));

            s.Do("click SellCarbon", "slide CarbonAmount 1");
            // Selling pays 0.67 of the price: 175 × 10 × 0.67 = 1172.5, shown as 1173.
            Assert.Equal("Money: 1173", Label(s, "MarketUI/OperationUI/Money"));
            s.Do("click CancelTrade");
            Assert.Equal("175", Label(s, "MarketUI/Allowance"));
            Assert.Equal("1490", Label(s, "InfoUI/Money"));

            s.Do("click SellCarbon", "slide CarbonAmount 1", "click ConfirmSell");
            Assert.Equal("0", Label(s, "MarketUI/Allowance"));
            Assert.Equal("2662", Label(s, "InfoUI/Money"));
            s.Do("click SellCarbon");
            // With nothing to sell, the panel shows a notice and no confirm button.
            Assert.Equal("You have no carbon allowance to sell.", Label(s, "MarketUI/OperationUI/Unavailable"));
            Assert.DoesNotContain("ConfirmSell", s.Look());
            s.Do("click CancelTrade");
            Assert.Equal("0", Label(s, "MarketUI/Allowance"));
        }
    }

    [Fact]
    public void BuyWithLessMoneyThanThePriceSaysSo()
    {
        // Money of 5 is under the price of 10, so not even one unit can be bought.
        using (Session s = new Session(1280, 720, "Game.m_money=5").ToNewGame())
        {
            s.Do("click ModeUI/Trade", "click BuyCarbon");
            Assert.Equal("You can't afford any carbon allowance.", Label(s, "MarketUI/OperationUI/Unavailable"));
            Assert.DoesNotContain("ConfirmBuy", s.Look());
            Assert.DoesNotContain("CarbonAmount", s.Look());
        }
    }

    [Fact]
    public void NormalMarketPriceFollowsTheStockpileOfTheTurnBefore()
    {
        using (Session s = new Session().ToNewGame())
        {
            for (int turn = 1; turn <= 3; turn++)
            {
                // The first turn assumes a stockpile of 100; later turns read the stockpile saved
                // by the turn before.
                float stockpile = turn == 1 ? 100f : float.Parse(Attr(Save(s), "carbon_stockpile"));
                s.NextTurn();
                // For 100 the price is 5 + 10 × e^-1 ≈ 8.679, and a stockpile of 0 gives 15; the
                // clamp keeps the result within 5 to 20. Precision 3 compares to three decimals.
                float expected = Math.Clamp(5f + 10f * MathF.Exp(-stockpile / 100f), 5f, 20f);
                Assert.Equal(expected, Prices(Save(s))[turn], 3);
            }
        }
    }

    [Fact]
    public void SimpleMarketWalksBetweenItsBounds()
    {
        using (Session s = new Session(1280, 720, "CarbonManager.m_marketType=Simple").ToNewGame())
        {
            for (int turn = 1; turn <= 3; turn++)
            {
                s.NextTurn();
            }
            string save = Save(s);
            float[] prices = Prices(save);
            // The opening price plus one per turn.
            Assert.Equal(4, prices.Length);
            Assert.All(prices, p => Assert.InRange(p, 5f, 20f));
            // At least two different prices show that the walk moved, and the Simple model saves
            // no stockpile.
            Assert.True(prices.Distinct().Count() > 1);
            Assert.DoesNotContain("carbon_stockpile", save);
        }
    }

    [Theory]
    [InlineData("CarbonManager.m_marketType=Normal")]
    [InlineData("CarbonManager.m_marketType=Simple")]
    public void CarbonStateIsSavedAndContinued(string market)
    {
        using (Session s = new Session(1280, 720, market).ToNewGame())
        {
            s.NextTurn();
            s.NextTurn();
            // Buys the picker's default single unit.
            s.Do("click ModeUI/Trade", "click BuyCarbon", "click ConfirmBuy", "click ModeUI/Construct");
            s.NextTurn();
            s.Do("click ModeUI/Trade");
            string allowance = Label(s, "MarketUI/Allowance");
            string price = Label(s, "MarketUI/PriceLine/Price");

            // Restart and Continue reload the save, so the labels must match after loading; three
            // turns in, one month is left and the chart has four nodes.
            s.Do("click ModeUI/Construct", "click MenuButton", "click MenuUI/Restart", "wait 1", "click Continue", "wait 6", "click ModeUI/Trade");
            Assert.Equal(allowance, Label(s, "MarketUI/Allowance"));
            Assert.Equal(price, Label(s, "MarketUI/PriceLine/Price"));
            Assert.Equal("1", Label(s, "MarketUI/MonthsLeft"));
            Assert.Equal(4, Nodes(s));

            s.Do("click ModeUI/Construct");
            s.NextTurn();
            string save = Save(s);
            // The fifth turn settles the period: the price history grows to five and the allowance
            // is back at 24.
            Assert.Equal("5", Attr(save, "current_turn_count"));
            Assert.Equal(5, Prices(save).Length);
            Assert.Equal("24", Attr(save, "current_carbon_count"));
        }
    }
}
