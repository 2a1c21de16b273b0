using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MoneyTests
{
    static bool Open(string panel) { return GameObject.Find(panel).transform.localScale.x > 0; }

    [Fact]
    public void A_gold_bundle_trades_emeralds_for_gold_and_too_few_emeralds_open_the_store()
    {
        using (Play play = new Play())
        {
            play.Adopt().Settings.emerald = 20;
            int gold = play.Settings.gold;
            play.Do("click Panel_golds Toggle_panel", "click Panel_golds buy_500");
            Assert.Equal(5, play.Settings.emerald);
            Assert.Equal(gold + 500, play.Settings.gold);
            Assert.Equal((gold + 500) + "", GameObject.Find("label_gold").GetComponent<UILabel>().text);

            play.Do("click Panel_golds buy_500", "wait 0.5");
            Assert.Equal(5, play.Settings.emerald);
            Assert.True(Open("Panel_InApp"));
            Assert.False(Open("Panel_golds"));
        }
    }

    [Fact]
    public void The_store_shows_its_prices_and_only_a_paid_purchase_adds_the_pack()
    {
        UnityPurchasing.Prices["100_emerald"] = "1,99 €";
        using (Play play = new Play())
        {
            play.Adopt().Do("click Panel_InApp Toggle");
            Assert.Equal("1,99 €", GameObject.Find("Panel_InApp").GetComponent<PanelInAppScript>().all_label[1].text);
            int emerald = play.Settings.emerald;
            play.Do("click Panel_InApp buy_100", "click Panel_InApp buy_promo");
            Assert.Equal(emerald, play.Settings.emerald);
            Assert.Contains("PURCHASE promo_200", play.Output.ToString());

            UnityPurchasing.MarkPaid("100_emerald");
            play.Do("click Panel_InApp buy_100");
            Assert.Equal(emerald + 120, play.Settings.emerald);
        }
        UnityPurchasing.Prices.Clear();
    }
}
