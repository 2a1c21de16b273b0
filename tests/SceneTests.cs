/*
 * Plays each minigame from home through scripted drags, keys and clicks. It reads the minigame's
 * components to check scores, prices, rewards and saved keys, and most tests end with a return to
 * the level scene. Two helpers act for a player: Bounce steers the bell dream's kitten toward
 * bells until a score is passed, and RunTrigger builds run-tutorial triggers as their scene would
 * place them. Static state such as SoapScript.count and Time.timeScale carries over between steps,
 * so the loops read it instead of counting their own actions.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void In_the_bath_soap_marks_drain_the_bar_and_rinsing_seventy_makes_the_kitten_shine_and_shake()
    {
        using (Play play = new Play())
        {
            // Setting the first task to using all the soap lets the bath show it as completed.
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.use_all_soap);
            play.Adopt().Do("click Panel_bot launch_bathroom", "wait 2");
            Assert.Equal("bathroom", Application.loadedLevelName);
            BathroomScript bath = Object.FindObjectOfType<BathroomScript>();
            WaterParticlesScript water = Object.FindObjectOfType<WaterParticlesScript>();
            while (SoapScript.count < 30) play.Do("drag soap kitten");
            while (SoapScript.count > 0) play.Do("drag shower soap_mark");
            // After thirty marks are soaped and rinsed, the water count reads 30, but the kitten
            // neither shines nor shakes yet.
            play.Do("wait 0.1");
            Assert.Equal(30, water.count);
            Assert.Equal(0, PlayerPrefs.GetInt("shine0"));
            Assert.False(water.kitten_animator.GetBool("shake"));

            while (SoapScript.count < 60) play.Do("drag soap kitten");
            // Sixty more marks bring the bar to 0.1 and complete the soap task before any rinsing.
            Assert.Equal(0.1f, bath.progressBarScript.value, 3);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));
            int fur = water.kittenStats.my_fur;
            while (SoapScript.count > 0) play.Do("drag shower soap_mark");
            // Once they are rinsed the total is 90: fur rises, shine0 and hf_3 are saved as 1 and
            // the shake animation starts.
            play.Do("wait 0.1");
            Assert.Equal(90, water.count);
            Assert.True(water.kittenStats.my_fur > fur);
            Assert.Equal(1, PlayerPrefs.GetInt("shine0"));
            Assert.True(water.kitten_animator.GetBool("shake"));
            Assert.Equal(1, PlayerPrefs.GetInt("hf_3"));

            // Escape leaves the bath and goes home.
            play.Do("key Escape", "wait 2");
            Assert.Equal("level", Application.loadedLevelName);
        }
    }

    [Fact]
    public void The_bath_tabs_switch_kittens_and_a_sleeping_kitten_is_hidden()
    {
        using (Play play = new Play())
        {
            // The second kitten is saved as asleep from now, so its tab shows the sleep icon and
            // selecting it leaves no kitten in the scene.
            PlayerPrefs.SetInt("sleep1", 1);
            PlayerPrefs.SetInt("startSleep1", Play.SecondsSince2000());
            play.TwoKittens().Start().Do("click Panel_bot launch_bathroom", "wait 2");
            BathroomPanelTopScript tabs = Object.FindObjectOfType<BathroomPanelTopScript>();
            Assert.Equal("icon_sleep", tabs.sprite_side[1].spriteName);
            play.Do("click Panel_kittens select_second_kitten");
            Assert.Null(GameObject.Find("kitten"));
            play.Do("click Panel_kittens select_first_kitten");
            Assert.True(GameObject.Find("kitten"));
            // Going back to the first tab brings the kitten back with customisation reference 0.
            Assert.Equal(0, tabs.kitten.GetComponent<KittenCustomizeScript>().reference);
        }
    }

    /// <summary>Steers the kitten with the arrow keys toward the nearest bell on its way until the score passes the given one.</summary>
    static void Bounce(Play play, int score)
    {
        // The kitten is looked up once, so the loop keeps steering the same object for all its
        // steps.
        Transform kitten = GameObject.Find("kitten").transform;
        BellPanelGameScript panel = UnityEngine.Object.FindObjectOfType<BellPanelGameScript>();
        // The loop takes at most 200 steps of 0.1 seconds, so a kitten that stops scoring ends it
        // after about twenty seconds of game time.
        for (int i = 0; i < 200 && panel.get_score() <= score; i++)
        {
            // The aim point is 0.8 units ahead in the direction the kitten is moving vertically,
            // so it targets the bell it will meet next rather than the one it just left.
            float ahead = kitten.position.y + 0.8f * System.Math.Sign(kitten.GetComponent<Rigidbody>().velocity.y);
            // Among active bells, the one with the height nearest that point is chosen.
            GameObject bell = Engine.All.Where(g => g.activeInHierarchy && g.GetComponent<BellScript>())
                .OrderBy(g => Mathf.Abs(g.transform.position.y - ahead)).First();
            float dx = bell.transform.position.x - kitten.position.x;
            // A gap over 0.2 holds the arrow toward the bell for a tenth of the gap, so a bell 3
            // units right holds RightArrow for 0.3. The invariant culture keeps a dot in that
            // number whatever the locale.
            if (Mathf.Abs(dx) > 0.2f) play.Do("key " + (dx > 0 ? "RightArrow " : "LeftArrow ") + (Mathf.Abs(dx) / 10f).ToString(CultureInfo.InvariantCulture));
            play.Do("wait 0.1");
        }
    }

    [Fact]
    public void In_the_bell_dream_bells_bounce_the_kitten_for_points_and_a_fall_pays_the_score_or_restarts_it()
    {
        using (Play play = new Play())
        {
            // The kitten is saved asleep before the restart because the dream is entered from the
            // sleep panel.
            play.Adopt().Host.Quit();
            PlayerPrefs.SetInt("sleep0", 1);
            PlayerPrefs.SetInt("startSleep0", Play.SecondsSince2000());
            play.Restart().Do("tap kitten", "wait 0.5", "click Panel_sleep dream", "wait 2");
            Assert.Equal("jump_snow", Application.loadedLevelName);
            // The first visit shows the snow tutorial, and the first bounce session saves it as
            // done.
            Assert.True(GameObject.Find("tutorial_snow"));

            play.Do("tap kitten");
            Bounce(play, 500);
            Assert.Equal(1, PlayerPrefs.GetInt("tuto_snow"));
            BellPanelGameScript panel = UnityEngine.Object.FindObjectOfType<BellPanelGameScript>();
            Assert.Equal(panel.get_score() + "", panel.score.text);
            int gold = play.Settings.gold;
            // The loop waits up to fifteen seconds, half a second at a time, for the kitten to
            // fall and the game panel to close.
            for (int i = 0; i < 30 && GameObject.Find("Panel_game"); i++) play.Do("wait 0.5");
            // The bells must then sit at height 83, and the payout is the score divided by 125 as
            // integers, so 630 points pay 5 gold.
            Assert.Equal(83f, Engine.All.First(g => g.name == "bells").transform.position.y);
            Assert.Equal(gold + panel.get_score() / 125, play.Settings.gold);

            // A retry costs two emeralds, taking 10 to 8, and no longer shows the tutorial. After
            // LeftArrow is held for 0.8, the kitten must be right of x 0.
            play.Do("click kitten reset_game", "wait 0.5", "tap kitten", "key LeftArrow 0.8");
            Assert.Equal(8, play.Settings.emerald);
            Assert.Equal("8", Play.Text("label_emerald"));
            Assert.Null(GameObject.Find("tutorial_snow"));
            Assert.True(GameObject.Find("kitten").transform.position.x > 0);
            // Left unsteered for eight seconds, the game must be back at score 0 with its label
            // reading 0 and the kitten at (0, -2, -3).
            play.Do("wait 8");
            Assert.Equal(0, UnityEngine.Object.FindObjectOfType<BellPanelGameScript>().get_score());
            Assert.Equal("0", UnityEngine.Object.FindObjectOfType<BellPanelGameScript>().score.text);
            Assert.Equal(new Vector3(0f, -2f, -3f), GameObject.Find("kitten").transform.position);

            // A row that has risen three times shows a bell fewer, whichever of its bells the kitten left.
            play.Do("tap kitten");
            // A run past 5000 points must raise at least one row's difficulty, and every row may
            // then show at most 8 minus its difficulty active bells.
            Bounce(play, 5000);
            BellGenerateBellScript[] rows = Engine.All.Select(g => g.GetComponent<BellGenerateBellScript>()).Where(r => r).ToArray();
            Assert.Contains(rows, r => r.difficulty > 0);
            Assert.All(rows, r => Assert.True(r.all_bell.Count(b => b.gameObject.activeSelf) <= 8 - r.difficulty));

            // With a single emerald, a retry opens the store instead.
            play.Settings.emerald = 1;
            play.Do("click kitten reset_game", "wait 0.5");
            Assert.True(Play.Open("Panel_InApp"));
            play.Do("key Escape", "wait 2");
            Assert.Equal("level", Application.loadedLevelName);
        }
    }

    [Fact]
    public void A_spin_costs_a_star_the_reels_stop_on_the_line_a_triple_pays_and_every_twelfth_spin_is_a_task()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.slots_machine_12);
            // Twelve stars pay for twelve spins, each given twenty seconds for the reels to stop.
            play.Adopt().Settings.star = 12;
            play.Do("click Panel_bot launch_slot_machine", "wait 2");
            Assert.Equal("slot_machine_level_new", Application.loadedLevelName);
            PanelGameCasinoScript machine = UnityEngine.Object.FindObjectOfType<PanelGameCasinoScript>();
            for (int spin = 1; spin <= 12; spin++)
            {
                int gold = play.Settings.gold, emerald = play.Settings.emerald, star = play.Settings.star;
                // Each reel owns two strips, allItems at 2*reel and 2*reel+1. A strip at y 66
                // reads as (66 + 66) / 66 = 2, the third symbol. A strip more than 0.1 of a slot
                // (6.6 units) from a whole slot, or outside 0 to 9, is dropped, and exactly one
                // strip per reel must remain.
                play.Do("click Panel_casino Start_game", "wait 20");
                // The symbol on the line is the strip's slot: one every 66 units from -66, in the order of the enum; a reel stops within a few units of it.
                PanelGameCasinoScript.items[] line = Enumerable.Range(0, 3).Select(reel => machine.allItems.Skip(2 * reel).Take(2)
                    .Select(strip => (strip.localPosition.y + 66) / 66).Where(slot => slot > -0.5f && slot < 9.5f && Mathf.Abs(slot - Mathf.RoundToInt(slot)) < 0.1f)
                    .Select(slot => (PanelGameCasinoScript.items)Mathf.RoundToInt(slot)).Single()).ToArray();
                // A spin counts as paid if gold or emeralds changed, or stars moved by anything
                // other than the one-star cost. Only three equal symbols may pay, and a gold_low
                // triple adds exactly 500 gold.
                bool paid = play.Settings.gold != gold || play.Settings.emerald != emerald || play.Settings.star != star - 1;
                Assert.Equal(line.Distinct().Count() == 1, paid);
                if (line[0] == PanelGameCasinoScript.items.gold_low && paid) Assert.Equal(gold + 500, play.Settings.gold);
                // The twelve-spin task completes on the twelfth spin and not before.
                Assert.Equal(spin == 12 ? 1 : 0, PlayerPrefs.GetInt("valided_task_1"));
            }
            Assert.Equal(play.Settings.star + "", Play.Text("label_star"));
            play.Settings.star = 0;
            // With no stars, a spin shows the buy panel instead.
            play.Do("click Panel_casino Start_game", "wait 0.5");
            Assert.True(machine.panel_buy.transform.localScale.x > 0);
            play.Do("key Escape", "wait 2");
            Assert.Equal("level", Application.loadedLevelName);
        }
    }

    [Fact]
    public void The_wheel_costs_five_stars_stops_on_the_drawn_slot_and_pays_it_once()
    {
        using (Play play = new Play())
        {
            play.Adopt().Settings.star = 10;
            play.Do("click Panel_bot launch_slot_machine", "wait 2");
            PanelFortunScript wheel = UnityEngine.Object.FindObjectOfType<PanelFortunScript>();
            int gold = play.Settings.gold, emerald = play.Settings.emerald;
            // A second Go while the wheel turns is not charged, so ten stars become five.
            play.Do("click Panel_wheel Go", "click Panel_wheel Go", "wait 7");
            Assert.Equal(5, play.Settings.star);
            // Each slot's angle and prize, in gold and emeralds.
            var prizes = new Dictionary<int, int[]> { { 295, new[] { 100, 0 } }, { 245, new[] { 0, 2 } }, { 205, new[] { 10, 0 } }, { 155, new[] { 0, 10 } },
                { 115, new[] { 10, 0 } }, { 65, new[] { 0, 25 } }, { 22, new[] { 500, 0 } }, { 335, new[] { 0, 100 } } };
            // The final z angle, rounded, must be one of the listed slots, and exactly that slot's
            // gold and emeralds must be paid.
            int[] prize = prizes[Mathf.RoundToInt(wheel.wheel.rotation.eulerAngles.z)];
            Assert.Equal(gold + prize[0], play.Settings.gold);
            Assert.Equal(emerald + prize[1], play.Settings.emerald);

            play.Settings.star = 4;
            play.Do("click Panel_wheel Go", "wait 0.5");
            Assert.True(wheel.noStarsTween.transform.localScale.x > 0);
            play.Settings.emerald = 15;
            // One Buy turns 15 emeralds into 50 stars, taking 4 to 54; the second Buy, with none
            // left, opens the store.
            play.Do("click Panel_wheel Buy", "click Panel_wheel Buy", "wait 0.5");
            Assert.Equal(54, play.Settings.star);
            Assert.Equal(0, play.Settings.emerald);
            Assert.True(Play.Open("Panel_InApp"));
            play.Do("click Panel_wheel go_back_home", "wait 2");
            Assert.Equal("level", Application.loadedLevelName);
        }
    }

    [Fact]
    public void The_item_shop_shows_an_items_power_and_price_locks_it_by_day_and_sells_it_for_its_currency()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.buy_kibble);
            play.Adopt().Do("click Panel_bot launch_shop_items", "wait 2");
            Assert.Equal("shop_items", Application.loadedLevelName);
            PanelShopItemScript shop = UnityEngine.Object.FindObjectOfType<PanelShopItemScript>();
            // Food item 7 shows "++", a 400 gold bonus and a price of 200, with the lock button up
            // and day 3 on its label.
            play.Do("click Panel_shop active_eat", "click Panel_shop select_item 7 false");
            Assert.Equal(new[] { "++", "+400", "200" }, new[] { shop.labelStat.text, shop.labelBonusGold.text, shop.labelPrice.text });
            Assert.True(shop.all_button[1].activeSelf);
            Assert.Equal(LanguageScript.get_string(0) + " 3", shop.label_day.text);

            play.Do("click Panel_shop select_item 17 false");
            Assert.True(shop.all_button[0].activeSelf);
            // Item 17 can be bought: 350 gold drops to 50, so it costs 300, the food count becomes
            // 4 and the kibble task completes.
            play.Settings.gold = 350;
            play.Do("click Panel_shop buy_item");
            Assert.Equal(50, play.Settings.gold);
            Assert.Equal(4, play.Settings.nbr_food);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));
            // A second purchase with 50 gold changes nothing and opens the gold store, not the
            // emerald store.
            play.Do("click Panel_shop select_item 17 false", "click Panel_shop buy_item", "wait 0.5");
            Assert.Equal(50, play.Settings.gold);
            Assert.Equal("50", Play.Text("label_gold"));
            Assert.True(Play.Open("Panel_InApp_gold"));
            Assert.False(Play.Open("Panel_InApp"));

            // Wool item 13 is paid in emeralds: 10 are too few, while 25 leave 5 and make it the
            // active wool with 200 units.
            play.Do("click Panel_shop active_wool", "click Panel_shop select_item 13 true", "click Panel_shop buy_item");
            Assert.Equal(10, play.Settings.emerald);
            play.Settings.emerald = 25;
            play.Do("click Panel_shop buy_item");
            Assert.Equal(5, play.Settings.emerald);
            Assert.Equal(13, play.Settings.get_item_active(GameSettingsScript.items.wool));
            Assert.Equal(200, play.Settings.nbr_wool);

            play.Do("key Escape", "wait 2");
            Assert.Equal("level", Application.loadedLevelName);
            // Back home, the bought food shows as item 3.
            Assert.True(UnityEngine.Object.FindObjectOfType<ActiveFoodItemScript>().all_items[3].activeSelf);
        }
    }

    [Fact]
    public void The_outfit_shop_sells_wears_and_unlocks_items_for_each_kitten_and_home_shows_them()
    {
        using (Play play = new Play())
        {
            // With two kittens and 250 gold, the first outfit at 200 leaves 50, shows as unlocked
            // and saves the first kitten's helmet as 0.
            play.TwoKittens().Start().Settings.gold = 250;
            play.Do("click Panel_bot launch_shop_new", "wait 2");
            Assert.Equal("shop_new", Application.loadedLevelName);
            PanelShopNewScript shop = UnityEngine.Object.FindObjectOfType<PanelShopNewScript>();
            Assert.Equal("200", shop.price_label.text);
            play.Do("click Panel_shop Buy false");
            Assert.Equal(50, play.Settings.gold);
            Assert.True(shop.unlocked.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("first_kitten_helmet"));

            play.Do("click Panel_shop Next_item");
            // The next item is locked until day 2, so buying fails. Unlocking costs 17 emeralds,
            // which 10 cannot cover, so the store opens; with 20 emeralds it leaves 3 and saves
            // helmet 1.
            Assert.Equal(LanguageScript.get_string(0) + " 2", shop.day_locked.text);
            play.Do("click Panel_shop Buy false", "click Panel_shop Buy_unlock", "wait 0.5");
            Assert.Equal("17", shop.priceUnlock.text);
            Assert.True(Play.Open("Panel_InApp"));
            play.Settings.emerald = 20;
            play.Do("click Panel_shop Buy_unlock");
            Assert.Equal(3, play.Settings.emerald);
            Assert.Equal(1, PlayerPrefs.GetInt("first_kitten_helmet"));

            // The second kitten owns nothing yet: a buy with 50 gold saves no key and opens the
            // gold panel.
            play.Do("click Panel_shop Select_second_kitten", "click Panel_shop Buy false", "wait 0.5");
            Assert.Equal(-1, PlayerPrefs.GetInt("second_kitten_helmet", -1));
            Assert.True(Play.Open("Panel_golds"));
            // Returning to the first item puts the first kitten's helmet back to 0, and home then
            // shows the first new item on that kitten.
            play.Do("click Panel_shop Select_first_kitten", "click Panel_shop Previous_item");
            Assert.Equal(0, PlayerPrefs.GetInt("first_kitten_helmet"));

            play.Do("click Panel_shop go_back_home", "wait 3");
            Assert.Equal("level", Application.loadedLevelName);
            Assert.True(GameSettingsScript.first_kitten.GetComponent<KittenCustomizeScript>().new_stuff[0].activeSelf);
        }
    }

    /// <summary>A trigger of the run dream's tutorial, placed as that scene would place it.</summary>
    static TutorialRunScript RunTrigger(float x, bool activate, bool last, GameObject decor, RunGroundScript ground)
    {
        // The object starts inactive and is activated only after every field is set, so the
        // trigger's start-up code already sees the arrow, the flags, the decor and the ground.
        GameObject go = new GameObject("tuto_run_trigger");
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<BoxCollider>().isTrigger = true;
        TutorialRunScript trigger = go.AddComponent<TutorialRunScript>();
        // An arrow already in the scene is reused, so the three triggers below share one; if none
        // exists, a new one is made.
        trigger.arrow = Engine.All.FirstOrDefault(g => g.name == "arrow") ?? new GameObject("arrow");
        trigger.activate = activate;
        trigger.last_one = last;
        trigger.tutorial_decor_tuto = decor;
        trigger.groundTutorial = ground;
        go.SetActive(true);
        return trigger;
    }

    [Fact]
    public void The_run_tutorial_triggers_slow_time_at_each_arrow_and_the_last_one_ends_the_tutorial_for_good()
    {
        using (Play play = new Play())
        {
            play.Start();
            GameObject decor = new GameObject("decor");
            RunGroundScript ground = new GameObject("run_ground").AddComponent<RunGroundScript>();
            RunTrigger(3f, true, false, decor, ground);
            RunTrigger(6f, false, false, decor, ground);
            RunTrigger(9f, false, true, decor, ground);
            // The runner is tagged kitten and has a rigidbody without gravity, so moving it onto a
            // trigger raises trigger events without it falling away.
            GameObject runner = new GameObject("runner") { tag = "kitten" };
            runner.AddComponent<BoxCollider>();
            runner.AddComponent<Rigidbody>().useGravity = false;

            runner.transform.position = new Vector3(3f, 0f, 0f);
            play.Do("wait 0.1");
            // The first trigger slows time to 0.1 and shows the arrow. The second restores full
            // speed, removes the arrow and keeps the ground in tutorial mode, and the last ends
            // that mode and destroys the decor.
            Assert.Equal(0.1f, Time.timeScale);
            Assert.True(GameObject.Find("arrow"));
            runner.transform.position = new Vector3(6f, 0f, 0f);
            play.Do("wait 0.1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("arrow"));
            Assert.True(ground.tutorial_area);
            runner.transform.position = new Vector3(9f, 0f, 0f);
            play.Do("wait 0.1");
            Assert.False(ground.tutorial_area);
            Assert.Null(GameObject.Find("decor"));

            // After a restart, a new last trigger hides its decor as soon as it is built, so the
            // finished tutorial stays finished.
            play.Restart();
            decor = new GameObject("decor");
            RunTrigger(9f, false, true, decor, new GameObject("run_ground").AddComponent<RunGroundScript>());
            Assert.False(decor.activeSelf);
        }
    }
}
