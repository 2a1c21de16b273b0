/*
 * Checks the currencies against the stubbed store and ad services. Prices and paid flags are set
 * on UnityPurchasing, ad fill and results on InterstitialAd and Advertisement. Every ad shown is
 * read back from the output lines that start with "AD ".
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using GoogleMobileAds.Api;
using System.Linq;
using Xunit;

public class MoneyTests
{
    [Fact]
    public void A_gold_bundle_trades_emeralds_for_gold_and_too_few_emeralds_open_the_store()
    {
        using (Play play = new Play())
        {
            // With 20 emeralds, one gold bundle leaves 5, so it costs 15; a second try with 5
            // changes nothing and swaps the gold panel for the store.
            play.Adopt().Settings.emerald = 20;
            int gold = play.Settings.gold;
            play.Do("click Panel_golds Toggle_panel", "click Panel_golds buy_500");
            Assert.Equal(5, play.Settings.emerald);
            Assert.Equal(gold + 500, play.Settings.gold);
            Assert.Equal((gold + 500) + "", Play.Text("label_gold"));

            play.Do("click Panel_golds buy_500", "wait 0.5");
            Assert.Equal(5, play.Settings.emerald);
            Assert.True(Play.Open("Panel_InApp"));
            Assert.False(Play.Open("Panel_golds"));
        }
    }

    [Fact]
    public void The_store_shows_its_prices_and_only_a_paid_purchase_adds_the_pack()
    {
        // The price set here must appear on the store's second label, and it is cleared afterwards
        // so that other tests see no price.
        UnityPurchasing.Prices["100_emerald"] = "1,99 €";
        using (Play play = new Play())
        {
            play.Adopt().Do("click Panel_InApp Toggle");
            Assert.Equal("1,99 €", GameObject.Find("Panel_InApp").GetComponent<PanelInAppScript>().all_label[1].text);
            int emerald = play.Settings.emerald;
            // Before the packs are marked paid, clicks add nothing and the promo is only logged.
            play.Do("click Panel_InApp buy_100", "click Panel_InApp buy_promo");
            Assert.Equal(emerald, play.Settings.emerald);
            Assert.Contains("PURCHASE promo_200", play.Output.ToString());

            UnityPurchasing.MarkPaid("100_emerald");
            UnityPurchasing.MarkPaid("promo_200");
            play.Do("click Panel_InApp buy_100", "click Panel_InApp buy_promo");
            // Once both are paid, the two packs together add 320 emeralds.
            Assert.Equal(emerald + 320, play.Settings.emerald);
        }
        UnityPurchasing.Prices.Clear();
    }

    static int Ads(Play play) { return play.Output.ToString().Split('\n').Count(l => l.StartsWith("AD ")); }

    [Fact]
    public void Back_home_an_ad_shows_only_when_one_is_ready_and_the_cooldown_allows()
    {
        using (Play play = new Play())
        {
            // Fill is on only while adopting, so the first return home shows nothing; after 25
            // more seconds an interstitial shows.
            InterstitialAd.Fill = true;
            play.Adopt();
            InterstitialAd.Fill = false;
            play.Do("load level", "wait 1");
            Assert.Equal(0, Ads(play));
            play.Do("wait 25", "load level", "wait 1");
            Assert.Contains("AD interstitial interstitial-home", play.Output.ToString());

            Advertisement.Ready["video"] = ShowResult.Finished;
            // Sixty seconds later a ready video is still held back and the count stays at one;
            // after another 120 seconds it plays.
            play.Do("wait 60", "load level", "wait 1");
            Assert.Equal(1, Ads(play));
            play.Do("wait 120", "load level", "wait 1");
            Assert.Contains("AD video Finished", play.Output.ToString());
        }
    }

    [Fact]
    public void The_rewarded_video_pays_two_emeralds_only_when_watched_to_the_end()
    {
        using (Play play = new Play())
        {
            int emerald = play.Adopt().Do("tap video_screen", "wait 0.5").Settings.emerald;
            Assert.True(Play.Open("Panel_video"));
            // Skipped, failed and finished results each show an ad, and only the finished one pays
            // its two emeralds. A fourth click adds neither an ad nor emeralds.
            foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed, ShowResult.Finished })
            {
                Advertisement.Ready["rewardedVideo"] = result;
                play.Do("click Panel_video play_ads", "wait 0.6");
            }
            play.Do("click Panel_video play_ads");
            Assert.Equal(emerald + 2, play.Settings.emerald);
            Assert.Equal(3, Ads(play));
        }
    }
}
