// The game's scenes, built in code: what the missing scene files would hold. Each scene holds the
// real scripts of src/, linked as a scene links them, with the names, tags and layers the scripts
// use. Art is a blank placeholder: AutoFill gives every serialized field that a builder leaves
// empty a blank widget, object, clip or material, or links it to the scene's script of that type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CompleteProject;
using UnityEngine;

/// <summary>
/// Build is handed to the engine by Host as its scene builder. Add, Box and Tagged are extension
/// methods, which C# allows only in a static class like this one. The array lengths and
/// DefaultLength below apply only to array fields that AutoFill fills because the builder left them
/// null.
/// </summary>
public static class Scenes
{
    /// <summary>The build's scene list: "level" is index 1, the index the ads manager reads as home.</summary>
    public static readonly string[] Names = { "menu", "level", "bathroom", "jump_snow", "slot_machine_level_new", "shop_new", "shop_items", "shop", "shop_kitten" };

    /// <summary>Array lengths that matter; any other array field gets DefaultLength entries.</summary>
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        { "all_stars", 3 }, { "all_sprite_stars", 3 }, { "all_particles", 3 }, { "all_day", 41 },
        { "all_lookat", 2 }, { "button_action", 2 }, { "othersPanel", 1 }, { "all_hf", 4 }, { "rewards", 4 }, { "reference_go", 24 },
    };
    /// <summary>
    /// ShopNew also sizes its price and day tables with this value, so changing it changes those
    /// tables as well as every filled array.
    /// </summary>
    const int DefaultLength = 12;

    /// <summary>
    /// Returns false only for a name it does not know. Known scenes return true, and the two shop
    /// names that hold no scripts return true without building anything.
    /// </summary>
    public static bool Build(string scene)
    {
        switch (scene)
        {
            case "level": Level(); break;
            case "bathroom": Bathroom(); break;
            case "jump_snow": JumpSnow(); break;
            case "slot_machine_level_new": SlotMachine(); break;
            case "shop_new": ShopNew(); break;
            case "shop_items": ShopItems(); break;
            case "shop":
            case "shop_kitten":
                // Returning here skips AutoFill, which has nothing to fill since no object was
                // built.
                Debug.Log("scene " + scene + " holds none of the game's scripts: loaded empty");
                return true;
            default:
                Debug.LogError("no scene " + scene);
                return false;
        }
        // AutoFill must run after the builder. Every field a builder sets is non-null by then and
        // is kept, so only the fields left empty get blanks or links.
        AutoFill();
        return true;
    }

    // ---- building blocks ----

    static GameObject Go(string name, GameObject parent = null, Vector3 position = default(Vector3), bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, and position is the world position, so children
        // are given world coordinates, not offsets from the parent.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = position;
        // Objects built inactive, such as the laser or the tutorial kittens, stay in the scene but
        // are skipped by Host.Find, which looks only at active objects.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The set callback runs right after AddComponent and before anything else sees the component.
    /// Builders use it to fill fields, which AutoFill then treats as already set.
    /// </summary>
    static T Add<T>(this GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    /// <summary>
    /// The size is in the object's local units. The layer is set on the object itself, not on the
    /// collider.
    /// </summary>
    static GameObject Box(this GameObject go, Vector3 size, int layer = 0, bool trigger = false)
    {
        go.layer = layer;
        go.Add<BoxCollider>(b => { b.size = size; b.isTrigger = trigger; });
        return go;
    }

    /// <summary>
    /// Returns the same object, so Go(...).Box(...).Tagged(...) chains.
    /// </summary>
    static GameObject Tagged(this GameObject go, string tag) { go.tag = tag; return go; }

    /// <summary>A panel opened and closed by a scale tween on itself: closed (scale 0) at start.</summary>
    static GameObject Panel(string name, GameObject parent)
    {
        GameObject go = Go(name, parent);
        // The tween starts disabled and the scale at zero, so the panel is closed until a script
        // plays the tween.
        go.Add<TweenScale>(t => t.enabled = false);
        go.transform.localScale = Vector3.zero;
        return go;
    }

    /// <summary>
    /// Callers keep and use the object that is returned, not the one they passed in.
    /// </summary>
    static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

    static GameSettingsScript Settings()
    {
        GameObject go = Go("_GameSettings");
        return go.Add<GameSettingsScript>(s =>
        {
            // Item powers 1..3 for references 0..23, cycling through each category.
            s.powerItems = Enumerable.Range(0, 24).Select(i => 1 + i % 3).ToArray();
            // Three blank materials set here are non-null, so AutoFill leaves this array at three
            // entries instead of DefaultLength.
            s.cat_body_material = new[] { new Material(), new Material(), new Material() };
        });
    }

    static Camera MainCamera(Vector3 position, Vector3 euler)
    {
        // The "MainCamera" tag is what Camera.main looks for, and Host maps touches to the screen
        // through Camera.main.
        GameObject go = Go("Main Camera", null, position).Tagged("MainCamera");
        go.transform.rotation = Quaternion.Euler(euler);
        return go.Add<Camera>();
    }

    static GameObject Label(string name, GameObject parent, string text = "")
    {
        GameObject go = Go(name, parent);
        // The text defaults to an empty string; "type" and "show" in Host read and write this
        // label's text.
        go.Add<UILabel>(l => l.text = text);
        return go;
    }

    // ---- auto-fill of the fields a scene sets ----

    static readonly Type[] createdScripts = { typeof(StarsScript), typeof(LookAtScript), typeof(OneHFScript), typeof(ProgressBarScript), typeof(ClockScript), typeof(CountStarsScript) };
    /// <summary>
    /// Fields of these types are never linked to an instance found in the scene and stay empty
    /// unless a builder sets them.
    /// </summary>
    static readonly Type[] neverLinked = { typeof(KittenControllerScript), typeof(KittenStatsScript) };

    static void AutoFill()
    {
        // Each behaviour is processed at most once. Blank adds new children with new components,
        // which may have empty fields of their own, so passes repeat until one finds no new
        // behaviour to fill.
        HashSet<Component> done = new HashSet<Component>();
        for (bool more = true; more;)
        {
            more = false;
            // ToList takes a snapshot, because Blank adds objects to Engine.Built while this loop
            // runs.
            foreach (MonoBehaviour b in Engine.Built.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
            {
                // done.Add is called before the assembly test, so a behaviour is recorded even
                // when skipped. Only the game's own scripts and UI tweeners get their fields
                // filled.
                if (!done.Add(b) || b.GetType().Assembly != typeof(GameSettingsScript).Assembly && !(b is UITweener)) continue;
                // Any behaviour processed in this pass may have created children, so another pass
                // is needed.
                more = true;
                // Only public instance fields are filled; non-public fields keep their defaults.
                foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    // A field holding a UnityEngine.Object that tests false counts as empty and is
                    // filled. A value-type field is never null when boxed, so plain ints, floats,
                    // colours and vectors are always skipped here.
                    if (f.IsInitOnly || f.Name.StartsWith("prefab") || f.GetValue(b) != null && !(f.GetValue(b) is UnityEngine.Object o && !o)) continue;
                    object value;
                    if (f.FieldType.IsArray)
                    {
                        Type e = f.FieldType.GetElementType();
                        // For example, all_day gets 41 entries and an array field missing from the
                        // table gets 12.
                        int n = lengths.TryGetValue(f.Name, out int l) ? l : DefaultLength;
                        Array a = Array.CreateInstance(e, n);
                        // Entries are named after the field plus their index, so all_stars gets
                        // children named StarsScript.all_stars0 to StarsScript.all_stars2.
                        for (int i = 0; i < n; i++) a.SetValue(Blank(b, f.Name + i, e, true), i);
                        value = a;
                    }
                    else value = Blank(b, f.Name, f.FieldType, false);
                    // Null means Blank has nothing for that type, and the field keeps its value.
                    // Arrays are always set, though single entries may be null.
                    if (value != null) f.SetValue(b, value);
                }
            }
        }
    }

    static object Blank(MonoBehaviour owner, string name, Type type, bool inArray)
    {
        // The child name is the owner's type name and the field name, used only when a child is
        // created.
        string childName = owner.GetType().Name + "." + name;
        // A string field gets its own name, so a field named x holds "x".
        if (type == typeof(string)) return name;
        // Colour comes before the value-type case because default(Color) has zero alpha and would
        // be invisible.
        if (type == typeof(Color)) return Color.white;
        // Reached only for array entries, since single value-type fields were skipped by AutoFill.
        // Each entry gets the type's zero value.
        if (type.IsValueType) return Activator.CreateInstance(type);
        if (type == typeof(Material) || type == typeof(AudioClip)) return Activator.CreateInstance(type);
        // GameObject fields get an inactive child, while Transform fields get an active one.
        if (type == typeof(GameObject)) return Child(owner, childName, false);
        if (type == typeof(Transform)) return Child(owner, childName, true).transform;
        if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Transform).Assembly || typeof(UIWidget).IsAssignableFrom(type)
            || type == typeof(UISlider) || type == typeof(UIButton) || typeof(UITweener).IsAssignableFrom(type) || createdScripts.Contains(type))
        {
            // Outside an array, a game-assembly type that qualified through the UI-kit tests
            // rather than createdScripts returns null here, so the field stays empty and is never
            // linked.
            if (!inArray && !createdScripts.Contains(type) && type.Assembly == typeof(GameSettingsScript).Assembly) return null;
            GameObject go = Child(owner, childName, true);
            // The type is known only at run time, so the generic AddComponent is built and invoked
            // by reflection.
            Component c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            // Like Panel, a created scale tween starts closed and disabled.
            if (c is TweenScale) go.transform.localScale = Vector3.zero;
            if (c is UITweener t) t.enabled = false;
            return c;
        }
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && !neverLinked.Contains(type))
            return Engine.Built.Select(g => g.GetComponent(type)).FirstOrDefault(c => c);
        return null;
    }

    static GameObject Child(MonoBehaviour owner, string name, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = owner.transform;
        // The local position is zeroed after parenting, so the child sits exactly at its owner.
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        // Children made for a prefab's fields become prefabs too, so they go with their owner.
        if (owner.gameObject.isPrefab) Engine.MakePrefab(go);
        return go;
    }

    // ---- the scenes ----

    /// <summary>Home: the room, the kittens, the five games and every panel.</summary>
    static void Level()
    {
        GameSettingsScript settings = Settings();
        Camera camera = MainCamera(new Vector3(4f, 3.5f, -16f), new Vector3(15f, 0f, 0f));
        // Follow is switched off at start, and this bool is kept because AutoFill never touches
        // value fields.
        camera.gameObject.Add<CameraFollowScript>(c => c.follow = false);
        camera.gameObject.Add<HandleTouchScript>();
        camera.gameObject.Add<PinchZoomScript>();
        // The floor and the table share layer 8, and both floors in this scene are tagged
        // "ground".
        Go("floor", null, new Vector3(4f, -1.5f, 3f)).Box(new Vector3(40f, 1f, 30f), 8).Tagged("ground");
        // A thin trigger plane, 0.01 thick, on layer 13 that nothing stands on.
        Go("throw_plane", null, new Vector3(2.8f, -0.7f, 2f)).Box(new Vector3(40f, 0.01f, 30f), 13, true);
        Go("dust_litter", null, new Vector3(11.3f, -0.9f, 7.7f)).Add<ParticleSystem>();
        Go("_Sound").Add<CheckSoundScript>();
        // The ad unit string is set by hand; otherwise AutoFill would fill in the field's own
        // name.
        Go("Ads_manager_google").Add<AdsManagerScript>(a => a.AdUnitID_Interstitial_Android = "interstitial-home");
        Go("_Notifications").Add<NotificationScript>();
        Go("_ValidInApp").Add<ValidInAppScript>();
        Go("_Purchaser").Add<Purchaser>();

        GameObject uiRoot = Go("UI Root");
        uiRoot.Add<PanelManagerScript>();
        GameObject top = Go("Panel_top", uiRoot);
        Label("label_gold", top);
        Label("label_emerald", top);
        Label("label_star", top);

        // Tasks: a panel of the interface, so DontDestroyOnLoad leaves it to the scene, with the objects it finds by name.
        GameObject tasks = Go("_Tasks", uiRoot);
        GameObject taskPanel = Panel("Panel_task", tasks);
        Go("arrow_show_task", tasks);
        Label("notif_label", Go("notif_red", tasks));
        // Three objects named anim_gold_1 to anim_gold_3, each with its own script.
        for (int i = 1; i <= 3; i++) Go("anim_gold_" + i, tasks).Add<GoldJumpTaskScript>();
        GameObject note = Prefab(Go("task_note"));
        note.Add<TaskElementScript>();
        // prefab_task is set here, because AutoFill never fills fields whose names start with
        // "prefab".
        tasks.Add<TaskScript>(t => { t.tweenScale = taskPanel.GetComponent<TweenScale>(); t.prefab_task = note; t.panel_task = Go("notes", taskPanel); });

        GameObject inApp = Panel("Panel_InApp", uiRoot);
        inApp.Add<PanelInAppScript>();
        GameObject golds = Panel("Panel_golds", uiRoot);
        golds.Add<PanelGoldsScript>();
        GameObject noMoney = Panel("Panel_no_money", uiRoot);
        noMoney.Add<PanelNoMoneyScript>(p => p.tweenScaleInApp = inApp.GetComponent<TweenScale>());
        GameObject quit = Panel("Panel_quit", uiRoot);
        quit.Add<PanelCloseScript>();
        // The lambda runs inside Add, after Go has created Panel_lock, so the scene's Find can
        // already see it.
        Panel("Panel_lock", uiRoot).Add<PanelLockScript>(p => p.tweenScale = Find("Panel_lock").GetComponent<TweenScale>());
        GameObject potion = Panel("Panel_potion", uiRoot);
        potion.Add<PanelPotionScript>();
        GameObject sleep = Panel("Panel_sleep", uiRoot);
        sleep.Add<FadingScript>();
        sleep.Add<PanelSleepScript>(p => p.tweenScale = sleep.GetComponent<TweenScale>());
        GameObject newDay = Panel("Panel_new_day", uiRoot);
        newDay.Add<PanelNewDayScript>();
        GameObject map = Go("Panel_map", uiRoot);
        // The map starts fully transparent, and its disabled alpha tween runs from 0 to 1 once
        // enabled.
        map.Add<UISprite>(w => w.alpha = 0f);
        map.Add<TweenAlpha>(t => { t.enabled = false; t.from = 0f; t.to = 1f; });
        map.Add<PanelMapDayScript>();
        GameObject day = Go("Panel_day", uiRoot);
        day.Add<PanelDayScript>(p =>
        {
            // Panel_day gets its scale tween here rather than through Panel, so its scale stays at
            // one.
            p.tweenScale = day.Add<TweenScale>(t => t.enabled = false);
            // The three buttons get the day values 3, 10 and 2 from this builder.
            p.griffoir_activate = Go("button_griffoir", day).Add<ButtonActivateScript>(b => b.allow_day = 3);
            p.mirror_activate = Go("button_mirror", day).Add<ButtonActivateScript>(b => b.allow_day = 10);
            p.laser_activate = Go("button_laser", day).Add<ButtonActivateScript>(b => b.allow_day = 2);
        });
        GameObject settingsPanel = Panel("Panel_settings", uiRoot);
        settingsPanel.Add<PanelSettingsScript>(p => p.tweenScale = settingsPanel.GetComponent<TweenScale>());
        GameObject promo = Panel("Panel_promo", uiRoot);
        promo.Add<PanelFightKubScript>();
        GameObject hf = Panel("Panel_achievements", uiRoot);
        hf.Add<PanelButtonScript>();
        GameObject hfRows = Go("rows", hf);
        hf.Add<HFScript>(h =>
        {
            h.rewards = new[] { 5, 3, 10, 3 };
            // The four rows are built under "rows" with references 0 to 3. OneHFScript is in
            // createdScripts, but this array is non-null, so AutoFill keeps it.
            h.all_hf = Enumerable.Range(0, 4).Select(i => Go("hf_" + i, hfRows).Add<OneHFScript>(o => o.reference = i)).ToArray();
            // The back-link is set after the array exists. Without it, AutoFill would link the
            // first HFScript in the scene.
            foreach (OneHFScript o in h.all_hf) o.hfScript = h;
        });
        GameObject screen = Panel("Panel_screen", uiRoot);
        screen.Add<PanelScreenScript>();
        GameObject video = Panel("Panel_video", uiRoot);
        video.Add<VungleScript>();
        GameObject empty = Panel("Panel_empty", uiRoot);
        Go("video_screen", null, new Vector3(-3f, 1f, 9f)).Box(new Vector3(2f, 1.5f, 0.2f), 31);
        GameObject gold = Go("Panel_gold", uiRoot);
        gold.Add<PanelGoldScript>();
        Go("bag_of_gold", gold).Add<BagOfGoldScript>();
        Go("notif_dream", uiRoot).Add<NotifDreamScript>();
        Go("emerald_gifts").Add<EmeraldGiftScript>(e =>
        {
            e.prefab_gift = Prefab(Go("emerald_gift").Box(new Vector3(0.5f, 0.5f, 0.5f), 11));
            e.prefab_gift.Add<EmeraldGiftScript>();
        });
        // Fourteen panels' scale tweens in this order. Panel_info, Panel_map and Panel_day are not
        // in the list.
        uiRoot.GetComponent<PanelManagerScript>().allTween = new[] { inApp, golds, noMoney, quit, Find("Panel_lock"), potion, sleep, newDay, settingsPanel, promo, hf, taskPanel, video, empty }
            .Select(g => g.GetComponent<TweenScale>()).ToArray();

        // The active items shown in the room.
        Go("active_food").Add<ActiveFoodItemScript>();
        // Find("active_poop") works inside the lambda because Go has already created the object
        // before Add runs.
        Go("active_poop").Add<ActivePoopScript>(a => a.litiere_renderer = Go("litter", Find("active_poop")).Add<Renderer>());
        // An empty array is kept as it is, whereas a null one would get DefaultLength blank
        // objects.
        Go("active_wool").Add<ActiveWoolScript>(a => a.all_items = new GameObject[0]);

        // The bottom panel and its games.
        GameObject bot = Go("Panel_bot", uiRoot);
        bot.Add<TweenPosition>(t => t.enabled = false);
        bot.Add<FadingScript>();
        GameObject progress = Go("all_button_progress", bot);
        progress.Add<PanelInfoScript>(p =>
        {
            p.tweenScale = Panel("Panel_info", uiRoot).GetComponent<TweenScale>();
            p.color_state = new[] { Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.red };
            // A ping-pong tween that scales the info button from 1 to 1.2 and back once enabled.
            p.buttonScale = Go("button_info", progress).Add<TweenScale>(t => { t.enabled = false; t.style = UITweener.Style.PingPong; t.from = Vector3.one; t.to = Vector3.one * 1.2f; });
        });
        Go("laser", null, new Vector3(4f, -0.95f, 0f), false).Add<LaserScript>();
        Go("table", null, new Vector3(12.6f, 2.5f, -11.6f)).Box(new Vector3(6f, 0.4f, 3f), 8);
        GameObject bowl = Go("bowl", null, new Vector3(12.61f, 3f, -11.58f)).Box(new Vector3(1.2f, 0.6f, 1.2f), 0, true);
        // The collider centre is lowered by 0.2, so its middle sits at y 2.8. Host's ScreenPoint
        // aims taps at that point.
        bowl.GetComponent<BoxCollider>().center = new Vector3(0f, -0.2f, 0f);
        // The bowl's script starts disabled.
        bowl.Add<BowlScript>(b => b.enabled = false);
        bot.Add<PanelBotScript>(p =>
        {
            p.all_progress = progress;
            p.tweenScalePanelInApp = inApp.GetComponent<TweenScale>();
            p.tweenScalePanelInAppGold = golds.GetComponent<TweenScale>();
            p.tweenPanelClose = quit.GetComponent<TweenScale>();
            p.tweenScaleEmpty = empty.GetComponent<TweenScale>();
            p.labelEmpty = Label("label_empty", empty).GetComponent<UILabel>();
        });

        // The kibble is a kinematic prefab on layer 14, placed on the table side of the room.
        GameObject kibble = Prefab(Go("kibble", null, new Vector3(12.6f, 2.9f, -14.5f)).Box(new Vector3(0.2f, 0.2f, 0.2f), 14));
        kibble.Add<Rigidbody>(r => r.isKinematic = true);
        kibble.Add<CroquetteScript>();
        Go("MiniGames").Add<FoodGameScript>(f =>
        {
            f.cameraPos = camera.transform;
            // The bowl was built earlier in this method, so Find succeeds. Built later, First
            // would throw.
            f.bowlPos = Find("bowl").transform;
            f.prefabCroquette = kibble;
            f.panel_top = top;
        });
        Go("Poop_game").Add<PoopGameScript>(p => p.panel_top = top);
        Go("Griffoir_game").Add<GriffoirGameScript>(p => p.panel_top = top);
        // The pin prefab is on layer 0 with the "quille" tag, and its rigidbody is not kinematic.
        GameObject target = Prefab(Go("quille").Box(new Vector3(0.3f, 0.6f, 0.3f)).Tagged("quille"));
        target.Add<Rigidbody>();
        target.Add<QuilleScript>();
        Go("Laser_game", null, new Vector3(0f, -0.15f, 0f)).Add<LaserGameScript>(l => { l.prefab_quille = target; l.panel_top = top; });
        GameObject ball = Prefab(Go("wool_ball", null, new Vector3(2.8f, -0.71f, -1.03f)).Box(new Vector3(0.3f, 0.3f, 0.3f), 12));
        ball.Add<Rigidbody>(r => { r.isKinematic = true; r.mass = 5f; });
        // From and to both equal the ball's start position.
        ball.Add<TweenPosition>(t => { t.enabled = false; t.from = t.to = new Vector3(2.8f, -0.71f, -1.03f); });
        ball.Add<BallScript>();
        GameObject wool = Go("Wool_game");
        // The wool ground starts inactive, is tagged "ground" and is much wider than the room
        // floor.
        GameObject ground = Go("wool_ground", wool, new Vector3(4f, -1.2f, 6f), false).Box(new Vector3(60f, 0.4f, 60f)).Tagged("ground");
        GameObject[] levels = Enumerable.Range(0, 3).Select(i => WoolLevel(wool, i)).ToArray();
        wool.Add<WoolGameScript>(w => { w.prefab_wool = ball; w.ground = ground; w.all_level = levels; w.panel_top = top; });

        // The tutorial with its three candidates, and the kitten maker.
        GameObject tutorial = Go("_Tutorial", uiRoot);
        GameObject[] candidates = Enumerable.Range(1, 3).Select(i =>
        {
            // The candidates for i = 1 to 3 stand at x = 3.5, 6 and 8.5. They are inactive, on
            // layer 18 and tagged "kitten".
            GameObject c = Go("kitten_tuto_00" + i, null, new Vector3(1f + 2.5f * i, -0.945f, 2f), false).Box(new Vector3(0.8f, 0.8f, 0.8f), 18).Tagged("kitten");
            Go("head", c, c.transform.position + new Vector3(0f, 0.4f, 0.3f));
            c.Add<KittenCustomizeScript>(k => k.body_renderer = c.Add<Renderer>());
            c.Add<KittenStatsScript>();
            return c;
        }).ToArray();
        tutorial.Add<TutorialScript>(t =>
        {
            t.all_kitten = candidates;
            // GetChild(0) relies on "head" being the first child created under each candidate.
            t.head_kitten = candidates.Select(c => c.transform.GetChild(0).gameObject).ToArray();
            // One panel, matching the length the table gives othersPanel.
            t.othersPanel = new[] { top };
        });
        GameObject kitten = KittenPrefab(camera);
        // The same kitten prefab fills all three slots.
        Go("_GenerateKitten", null, new Vector3(4f, -0.945f, 3f)).Add<GenerateKittenScript>(g => g.prefab_kitten = new[] { kitten, kitten, kitten });
    }

    static GameObject WoolLevel(GameObject wool, int index)
    {
        GameObject level = Go("wool_level_" + index, wool, new Vector3(2.8f, -0.75f, 4f), false);
        Go("shelf", level, new Vector3(2.8f, -0.95f, 4f)).Box(new Vector3(1.6f, 0.1f, 0.4f));
        // Level i gets 2 + i tins, so 2, 3 and 4. Offsets are 0.3 apart starting at -0.3, giving x
        // = 2.5, 2.8, 3.1 and 3.4 around the level's 2.8.
        for (int i = 0; i < 2 + index; i++)
        {
            GameObject tin = Go("tin_" + i, level, level.transform.position + new Vector3(0.3f * i - 0.3f, 0f, 0f)).Box(new Vector3(0.2f, 0.3f, 0.2f));
            tin.Add<Renderer>();
            tin.Add<Rigidbody>(r => { r.isKinematic = true; r.mass = 20f; });
            tin.Add<AudioSource>();
            tin.Add<TinCanScript>();
        }
        level.Add<LevelWoolScript>();
        // Passing true includes inactive children, which is needed because the level itself is
        // built inactive.
        foreach (TinCanScript tin in level.GetComponentsInChildren<TinCanScript>(true)) tin.levelWoolscript = level.GetComponent<LevelWoolScript>();
        return level;
    }

    /// <summary>The kitten prefab: controller, needs, outfit, eyes, emote and the high-five paw.</summary>
    static GameObject KittenPrefab(Camera camera)
    {
        GameObject kitten = Go("kitten").Tagged("kitten");
        kitten.Add<CharacterController>();
        // The Animator reports a 4 second length for play_with_mirror.
        kitten.Add<Animator>(a => a.clipLengths["play_with_mirror"] = 4f);
        kitten.Add<AudioSource>();
        // The call area is on layer 30, the body on layer 9 and the paw on layer 10. The paw
        // starts inactive.
        GameObject call = Go("kitten_call", kitten).Box(new Vector3(1f, 1f, 1f), 30);
        Go("kitten_body", kitten).Box(new Vector3(0.8f, 0.6f, 0.8f), 9);
        GameObject head = Go("head_kitten", kitten, new Vector3(0f, 0.4f, 0.3f));
        GameObject paw = Go("paw", kitten, new Vector3(0f, 0.3f, 0.6f), false).Box(new Vector3(0.4f, 0.4f, 0.2f), 10);
        kitten.Add<KittenStatsScript>();
        kitten.Add<KittenCustomizeScript>(k => k.body_renderer = kitten.Add<Renderer>());
        // Two eye targets, matching the length the table gives all_lookat.
        kitten.Add<MoveHeadKittenScript>(m => m.all_lookat = new[] { Go("eye_left", head).Add<LookAtScript>(), Go("eye_right", head).Add<LookAtScript>() });
        kitten.Add<KittenEmoteScript>();
        KittenControllerScript controller = kitten.Add<KittenControllerScript>(k =>
        {
            k.kittenCallTransform = call.transform;
            k.head_kitten = head.transform;
            // master_transform holds a plain position here, not a Transform.
            k.master_transform = new Vector3(4f, -0.945f, -3f);
            k.nameHash = new[] { "kitten", "sleep", "run" };
        });
        kitten.Add<HighFiveScript>(h => { h.paw = paw; h.kitten = controller; });
        // The controller exists before the HighFiveScript, so the two-way link is completed
        // afterwards.
        controller.highFiveScript = kitten.GetComponent<HighFiveScript>();
        // The kitten becomes a prefab only after all its parts and links are in place.
        return Prefab(kitten);
    }

    /// <summary>
    /// Unlike Host.Find, this matches objects that are inactive, ignores "(Clone)" names and throws
    /// when no built object has the name.
    /// </summary>
    static GameObject Find(string name) { return Engine.Built.First(g => g.name == name); }

    /// <summary>Bath: the kitten to wash, the soap, the shower and the marks.</summary>
    static void Bathroom()
    {
        Settings();
        MainCamera(new Vector3(0f, 1.5f, -10f), new Vector3(10f, 0f, 0f));
        Go("floor", null, new Vector3(0f, -1f, -7f)).Box(new Vector3(20f, 0.2f, 20f), 8);
        GameObject ui = UiRoot();
        Go("Panel_top", ui).Add<FadingScript>();
        Go("emerald_gifts").Add<EmeraldGiftScript>(e =>
        {
            e.prefab_gift = Prefab(Go("emerald_gift").Box(new Vector3(0.5f, 0.5f, 0.5f), 11));
            e.prefab_gift.Add<EmeraldGiftScript>();
        });
        // The bath kitten uses layer 9, the same as the home kitten's body.
        GameObject kitten = Go("kitten", null, new Vector3(0f, 0f, -7.5f)).Box(new Vector3(1.2f, 1f, 1f), 9).Tagged("kitten");
        kitten.Add<Animator>();
        KittenCustomizeScript custo = kitten.Add<KittenCustomizeScript>(k => k.body_renderer = kitten.Add<Renderer>());
        KittenStatsScript stats = kitten.Add<KittenStatsScript>();
        // Soap marks are a prefab on layer 15, the soap is on 16 and the shower on 17.
        GameObject mark = Prefab(Go("soap_mark").Box(new Vector3(0.1f, 0.1f, 0.1f), 15));
        mark.Add<SoapScript>();
        Go("soap", null, new Vector3(-2f, -0.8f, -8f)).Box(new Vector3(0.5f, 0.3f, 0.5f), 16);
        Go("shower", null, new Vector3(2f, -0.8f, -8f)).Box(new Vector3(0.5f, 0.3f, 0.5f), 17);
        GameObject water = Go("water_particles");
        // Reach is set to 2.5 on the water particles.
        water.Add<ParticleSystem>(p => p.reach = 2.5f);
        WaterParticlesScript waterScript = water.Add<WaterParticlesScript>(w => { w.kitten_animator = kitten.GetComponent<Animator>(); w.kitten_custo = custo; w.kittenStats = stats; });
        Go("_Bathroom").Add<BathroomScript>(b =>
        {
            b.prefab_soap = mark;
            b.soap_3d = Find("soap").transform;
            b.water_3d = Find("shower").transform;
            b.water_particles = water.GetComponent<ParticleSystem>();
            b.water_script = waterScript;
            // Panel_top was built earlier in this method, which Find needs.
            b.fadingScript = Find("Panel_top").GetComponent<FadingScript>();
        });
        Go("Panel_kittens", ui).Add<BathroomPanelTopScript>(p => p.kitten = kitten);
    }

    /// <summary>The bell dream: the kitten jumping from bell to bell, in the plane z = -3 where a restart puts it.</summary>
    static void JumpSnow()
    {
        Settings();
        Camera camera = MainCamera(new Vector3(0f, 2f, -12f), Vector3.zero);
        Go("explode").Add<ParticleSystem>();
        GameObject ui = UiRoot();
        Panel("Panel_InApp", ui).Add<PanelInAppScript>();
        GameObject game = Go("Panel_game", ui);
        game.Add<BellPanelGameScript>(b => b.tutorial_snow = Go("tutorial_snow", game));
        GameObject score = Go("Panel_score", ui);
        score.Add<TweenPosition>(t => t.enabled = false);
        score.Add<PanelScoreScript>();
        // The solid ground's top is at y -2.3, and the trigger "loose" just above it spans -2.4 to
        // -2.0.
        Go("ground", null, new Vector3(0f, -2.8f, -3f)).Box(new Vector3(20f, 1f, 4f)).Tagged("ground");
        Go("loose", null, new Vector3(0f, -2.2f, -3f)).Box(new Vector3(20f, 0.4f, 4f), 0, true);
        GameObject bell = Prefab(Go("bell").Box(new Vector3(0.6f, 0.6f, 0.6f), 0, true).Tagged("bell"));
        bell.Add<BellScript>();
        // Eight rows of bells, 10 apart: a row passed moves 80 up, above the others.
        BellGenerateBellScript[] rows = Enumerable.Range(0, 8).Select(i => Go("bells", null, new Vector3(0f, 3f + 10f * i, -3f)).Box(new Vector3(16f, 0.2f, 4f), 0, true)
            .Add<BellGenerateBellScript>(b => { b.prefab_bell = bell; b.first_one = i == 0; })).ToArray();
        GameObject kitten = Go("kitten", null, new Vector3(0f, -2f, -3f)).Box(new Vector3(0.6f, 0.6f, 0.6f)).Tagged("kitten");
        kitten.Add<Rigidbody>();
        kitten.Add<Animator>();
        kitten.Add<KittenCustomizeScript>(k => k.body_renderer = kitten.Add<Renderer>());
        kitten.Add<FadingScript>();
        kitten.Add<BellGameScript>(b => { b.fadingScript = kitten.GetComponent<FadingScript>(); b.myCamera = camera.transform; b.firstBellGenerate = rows[0]; });
        // The two side triggers sit at x ±7.5 and are 40 tall around y 5, so they span -15 to 25.
        Go("teleport_left", null, new Vector3(-7.5f, 5f, -3f)).Box(new Vector3(0.2f, 40f, 4f), 0, true).Add<BellTeleportScript>();
        Go("teleport_right", null, new Vector3(7.5f, 5f, -3f)).Box(new Vector3(0.2f, 40f, 4f), 0, true).Add<BellTeleportScript>();
    }

    /// <summary>The slot machine and the wheel.</summary>
    static void SlotMachine()
    {
        Settings();
        MainCamera(new Vector3(0f, 0f, -10f), Vector3.zero);
        GameObject ui = UiRoot();
        Panel("Panel_InApp", ui).Add<PanelInAppScript>();
        GameObject casino = Go("Panel_casino", ui);
        casino.Add<FadingScript>();
        casino.Add<PanelGameCasinoScript>();
        GameObject wheel = Go("Panel_wheel", ui);
        wheel.Add<FadingScript>();
        // The wheel's script is given the FadingScript on its own panel.
        wheel.Add<PanelFortunScript>(p => p.fadingScript = wheel.GetComponent<FadingScript>());
    }

    /// <summary>The outfit shop, with the kitten model to dress.</summary>
    static void ShopNew()
    {
        GameObject kitten = Go("kitten").Tagged("kitten");
        KittenCustomizeScript custo = kitten.Add<KittenCustomizeScript>(k => k.body_renderer = kitten.Add<Renderer>());
        GameObject shop = Shop();
        // Item i of each category costs 200 gold per rank and comes on day i + 1.
        int[] prices = Enumerable.Range(1, DefaultLength).Select(i => 200 * i).ToArray(), days = Enumerable.Range(1, DefaultLength).ToArray();
        shop.Add<PanelShopNewScript>(p =>
        {
            p.kittenCusto = custo;
            p.fadingScript = shop.GetComponent<FadingScript>();
            // One array instance is shared by all five categories, so a change through one field
            // shows in all five.
            p.price_helmets = p.price_jewels = p.price_necks = p.price_glasses = p.price_eyes = prices;
            p.day_helmets = p.day_jewels = p.day_necks = p.day_glasses = p.day_eyes = days;
        });
    }

    /// <summary>The shop of toys, food and litter.</summary>
    static void ShopItems()
    {
        GameObject shop = Shop();
        // References 0..23 (toys, food, litter by category); the top item of each category costs 20 emeralds, the others 100 gold per power.
        shop.Add<PanelShopItemScript>(p =>
        {
            p.fadingScript = shop.GetComponent<FadingScript>();
            // Shop() has already built Panel_InApp_gold, so this lookup depends on that order.
            p.panelInappGold = Find("Panel_InApp_gold").GetComponent<PanelInAppScript>();
            // For example, reference 9 costs 20, reference 4 costs 200 and reference 5 costs 300.
            p.priceItems = Enumerable.Range(0, 24).Select(i => new[] { 9, 13, 16, 23 }.Contains(i) ? 20 : 100 * (1 + i % 3)).ToArray();
        });
    }

    /// <summary>What both shops hold: settings, camera, the two buying panels and the shop's panel.</summary>
    static GameObject Shop()
    {
        // The caller adds its own shop script to the returned panel, which already has its
        // FadingScript.
        Settings();
        MainCamera(new Vector3(0f, 1f, -5f), Vector3.zero);
        GameObject ui = UiRoot();
        Panel("Panel_InApp", ui).Add<PanelInAppScript>();
        Panel("Panel_InApp_gold", ui).Add<PanelInAppScript>();
        Panel("Panel_golds", ui).Add<PanelGoldsScript>();
        GameObject shop = Go("Panel_shop", ui);
        shop.Add<FadingScript>();
        return shop;
    }

    /// <summary>The interface of the scenes other than home: the panel manager and the balances.</summary>
    static GameObject UiRoot()
    {
        GameObject ui = Go("UI Root");
        // An empty array keeps AutoFill from filling twelve blank tweens into it.
        ui.Add<PanelManagerScript>(p => p.allTween = new TweenScale[0]);
        // The three balance labels sit directly under UI Root, with no Panel_top as at home.
        foreach (string balance in new[] { "label_gold", "label_emerald", "label_star" }) Label(balance, ui);
        return ui;
    }
}
