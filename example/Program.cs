// The example does the engine's part for one short session: it builds the objects each scene would hold,
// runs frames on the engine stand-in, and calls the handlers in the order a player's taps and drags would.
using System;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.HouseAds.Api;
using WelbeVel.LoadingScreen.Impl;

static class Program
{
    /// <summary>
    /// Burger fills this field when the Burger scene loads. Main and Serve read it afterwards, so
    /// they only work once that scene has loaded.
    /// </summary>
    static BurgerLevel level;
    /// <summary>
    /// Serve reads these two-element arrays by seat index: 0 is the left customer, 1 the right.
    /// </summary>
    static GameObject[] popups, coins;

    static void Say(string line) => Console.WriteLine("== " + line);

    /// <summary>
    /// The position is set after SetParent, so x and y are world coordinates even under a parent.
    /// The z of 100 is the same depth that getMousePosition passes to ScreenToWorldPoint. The
    /// requested active state is applied last, after the Image is added.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.AddComponent<Image>();
        go.transform.position = new Vector3(x, y, 100);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The object is built active and given a child holding a ParticleSystem, so PlayRewardParticle
    /// has one to find. The requested active state is applied only after the child is attached.
    /// </summary>
    static GameObject Fx(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, true, x, y);
        new GameObject("Fx").AddComponent<ParticleSystem>().transform.SetParent(go.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each copy gets its index as a suffix, so Objs("Lock", 6, ...) makes Lock0 to Lock5.
    /// </summary>
    static GameObject[] Objs(string name, int n, GameObject parent = null, bool active = true) =>
        Enumerable.Range(0, n).Select(i => Obj(name + i, parent, active)).ToArray();

    static Sprite Spr(string name)
    {
        // Sprite.Create defaults to 100 pixels per unit, so this 100 by 100 sprite is one unit
        // square, with its pivot at the centre.
        var s = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static Sprite[] Sprs(string name, int n) => Enumerable.Range(0, n).Select(i => Spr(name + i)).ToArray();

    /// <summary>
    /// 22050 mono samples at 44100 Hz make a half-second clip.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);

    /// <summary>
    /// Labels get a Text and no Image, so the Image-based helpers do not apply to them.
    /// </summary>
    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    static void Main()
    {
        Engine.SetScenes("Home", "Menu", "Burger");
        // A fixed seed makes any choice drawn from UnityEngine.Random repeat the same way on every
        // run.
        UnityEngine.Random.InitState(6);
        // The persistent objects must exist before any scene code runs, because SettingsManager
        // finds the AudioManager by its tag on first use.
        Persistent();
        // The handler is subscribed before the first load, so each later scene gets its objects
        // built as soon as it arrives. Home is built directly below instead.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Say("scene loaded: " + scene.name);
            if (scene.name == "Menu") Menu();
            if (scene.name == "Burger") Burger();
        };

        var home = Home();
        Engine.Run(1.5f);
        Say("home title scale " + home.transform.localScale.x + ", bobbing at y " + home.transform.position.y.ToString("F2"));

        Say("tap Play: the menu loads behind the loading screen, with an interstitial");
        GameObject.Find("Play").GetComponent<SwitchScene>().LoadLevelWithLoadingScreenAndAd("Menu");
        Engine.Run(3f);
        Say("hits sent to analytics: " + string.Join(", ", GoogleAnalyticsV4.instance.Hits));

        Say("tap the burger shop");
        // Menu set levelNames to hold only "Burger", at index 0.
        GameObject.Find("Menu").GetComponent<MenuManager>().LoadLevel(0);
        Engine.Run(0.5f);
        Say("active scene: " + SceneManager.GetActiveScene().name);

        // CheckLevels reads this string one character per level, and '1' marks an open level.
        Say("levels open: " + PlayerPrefs.GetString("Burger"));
        level.targetMngr.startLevel(0);
        Say("level 1 target: " + level.TargetTxt.text);
        // Seven customers are served back to back. Each Serve call waits for the next order to
        // appear.
        for (int served = 0; served < 7; served++) Serve();
        // The long run lets the level play out until the level-complete panel can show.
        Engine.Run(65f);
        Say("level complete shown: " + level.LevelComplete.activeSelf + ", coins " + level.Coins_Txt2.text);
        Engine.Run(0.5f);
        // This read comes after the completion, so any change from the first reading shows the
        // next level opening.
        Say("levels open: " + PlayerPrefs.GetString("Burger"));
        Say(Engine.Exceptions.Count == 0 ? "session ended cleanly" : Engine.Exceptions.Count + " script exceptions");
    }

    /// <summary>The objects that live through every scene: sound, settings panel, ads and the loading screen.</summary>
    static void Persistent()
    {
        // SettingsManager looks up the AudioManager with FindGameObjectWithTag("Player"), so no
        // other object may carry that tag.
        var am = new GameObject("AudioManager") { tag = "Player" };
        var audio = am.AddComponent<AudioManager>();
        // Every source sits on the same GameObject, and each gets its own clip named after its
        // role.
        AudioSource Src(string n) { var s = am.AddComponent<AudioSource>(); s.clip = Clip(n); return s; }
        audio.bgmSrc = Src("bgm"); audio.btnClickSrc = Src("click"); audio.settingClickSrc = Src("setting");
        audio.revealSrc = Src("reveal"); audio.dropSrc = Src("drop"); audio.fireSrc = Src("fire");
        audio.levelFinishSrc = Src("finish"); audio.particleSrc1 = Src("p1"); audio.particleSrc2 = Src("p2");
        audio.specialSrc1 = Src("s1"); audio.specialSrc2 = Src("s2");
        audio.BGMClips = new[] { Clip("home"), Clip("shop") };
        audio.clips = Enumerable.Range(0, 8).Select(i => Clip("clip" + i)).ToArray();
        audio.particleClips = Enumerable.Range(0, 8).Select(i => Clip("particle" + i)).ToArray();
        var panel = new GameObject("SettingPanel");
        panel.AddComponent<SettingsManager>();
        // Only the settings panel is kept across loads here. CG_MediationHandler calls
        // DontDestroyOnLoad on itself in its Awake.
        UnityEngine.Object.DontDestroyOnLoad(panel);
        // CG_MediationHandler requests a rewarded video and an interstitial in Awake, so both
        // requests go out as soon as it is added.
        new GameObject("Ads").AddComponent<CG_MediationHandler>().gameObject.AddComponent<VideoAdHandler>();
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
    }

    static GameObject Home()
    {
        // The title starts at y 3. Main later reports its scale and y after 1.5 s of frames.
        var title = Obj("Title", null, true, 0, 3);
        new GameObject("Home").AddComponent<HomeManager>().Title = title;
        new GameObject("Play").AddComponent<SwitchScene>();
        return title;
    }

    static void Menu()
    {
        new GameObject("Menu").AddComponent<MenuManager>().levelNames = new[] { "Burger" };
    }

    /// <summary>The burger shop: level select, two seats for customers, grill, burger plates and toppings.</summary>
    static void Burger()
    {
        var lvl = new GameObject("Burger").AddComponent<BurgerLevel>();
        level = lvl;
        var pop = new GameObject("LevelPop");
        var tm = pop.AddComponent<TargetManager>();
        tm.levelMode = "Burger";
        // Both groups are parented under the level popup, so hiding the popup also hides the locks
        // and buttons.
        tm.lockP = new GameObject("Locks");
        tm.btnP = new GameObject("Buttons");
        tm.lockP.transform.SetParent(pop.transform);
        tm.btnP.transform.SetParent(pop.transform);
        Objs("Lock", 6, tm.lockP);
        Objs("Level", 6, tm.btnP);
        // This persistent listener makes tm.InitLevel call lvl.PreSetGameFunctions when the event
        // is invoked.
        UnityEventTools.AddPersistentListener(tm.InitLevel, lvl.PreSetGameFunctions);
        lvl.targetMngr = tm;
        lvl.LevelPop = pop;
        lvl.TopPanel = new GameObject("TopPanel");
        lvl.LevelComplete = Obj("LevelComplete", null, false);
        lvl.hand = Obj("Hand");
        lvl.coinTxt = Label("Coins");
        new GameObject("Fx").AddComponent<ParticleSystem>().transform.SetParent(lvl.coinTxt.transform);
        lvl.TargetTxt = Label("Target"); lvl.LvlTxt = Label("Level");
        lvl.Score_Txt2 = Label("Score2"); lvl.Level_Txt2 = Label("Level2"); lvl.Coins_Txt2 = Label("Coins2");

        lvl.characters = new GameObject[2]; lvl.CharStartPos = new GameObject[2]; lvl.CharEndPos = new GameObject[2];
        lvl.charPopup = popups = new GameObject[2]; lvl.popBar = new GameObject[2]; lvl.tableCoin = coins = new GameObject[2];
        lvl.CharEye = new EyeBlinkControl[2];
        for (int n = 0; n < 2; n++)
        {
            // Seat 0 is at x -6 and seat 1 at x 6. A customer starts at x*3, which is -18 or 18,
            // and stops at the counter at -6 or 6.
            float x = n == 0 ? -6 : 6;
            lvl.characters[n] = Fx("Customer" + n, null, true, x * 3, 6);
            lvl.CharStartPos[n] = Obj("Door" + n, null, true, x * 3, 6);
            lvl.CharEndPos[n] = Obj("Counter" + n, null, true, x, 6);
            lvl.CharEye[n] = Obj("Eyes", lvl.characters[n]).AddComponent<EyeBlinkControl>();
            popups[n] = new GameObject("Order" + n);
            popups[n].SetActive(false);
            // Each order popup holds five Slots groups of six Slot objects, thirty slots in all.
            for (int k = 0; k < 5; k++)
            {
                var slots = new GameObject("Slots" + k);
                slots.transform.SetParent(popups[n].transform);
                Objs("Slot", 6, slots);
            }
            lvl.popBar[n] = Obj("Patience" + n);
            // The coin starts hidden above the seat's counter, at (x, 3).
            coins[n] = Obj("TableCoin" + n, null, false, x, 3);
            // EnableDrag reads a CanvasGroup without adding one, so the coin needs it in place
            // beforehand.
            coins[n].AddComponent<CanvasGroup>();
            var coin = coins[n].AddComponent<CoinDragControl>();
            coin.endPos = lvl.coinTxt.gameObject;
            coin.coinTxt = lvl.coinTxt;
            // When the coin raises updateTarget, the event calls lvl.updateTarget.
            UnityEventTools.AddPersistentListener(coin.updateTarget, lvl.updateTarget);
        }

        lvl.cookHit = Obj("Grill", null, true, 0, -4);
        lvl.Dustbin = Obj("Dustbin", null, true, 8, -4);
        lvl.Bar = Objs("CookBar", 2);
        lvl.Loader = Objs("Loader", 2, null, false);
        lvl.FreshMeat = Objs("RawPatty", 2, null, false);
        lvl.CookedMeat = Objs("CookedPatty", 2, null, false);
        // The cooked patties start on the grill and get the CanvasGroup that EnableDrag needs.
        foreach (var meat in lvl.CookedMeat) { meat.transform.position = lvl.cookHit.transform.position; meat.AddComponent<CanvasGroup>(); }
        lvl.BurgerHit = new GameObject[2]; lvl.bunTop = new GameObject[2]; lvl.SauceTopping = new GameObject[2];
        for (int n = 0; n < 2; n++)
        {
            // x = 4n - 2 puts the plates at -2 and 2, with each bun top two units below its plate.
            lvl.BurgerHit[n] = Obj(n + "-1-Burger", null, true, 4 * n - 2, 0);
            lvl.bunTop[n] = Obj(n + "-0-Bun", null, true, 4 * n - 2, -2);
            lvl.SauceTopping[n] = Fx("Sauce" + n, lvl.BurgerHit[n], false);
        }
        lvl.Topping1 = Enumerable.Range(0, 6).Select(i => Fx("Layer" + i, lvl.BurgerHit[0])).ToArray();
        lvl.Topping2 = Enumerable.Range(0, 6).Select(i => Fx("Layer" + i, lvl.BurgerHit[1])).ToArray();
        // Eight trays, 0-Tray to 7-Tray, are laid out at x 0 to 7 along y -8.
        lvl.ToppingsBtn = Enumerable.Range(0, 8).Select(i => Obj(i + "-Tray", null, true, i, -8)).ToArray();
        lvl.RunObj = new GameObject[8];
        lvl.DragDummySprite = new Sprite[8];
        lvl.ToppingSpr = Sprs("Topping", 8); lvl.popToppingSpr = Sprs("OrderIcon", 8); lvl.charSpr = Sprs("Customer", 4);
        lvl.freshMeatSpr = Sprs("Raw", 2); lvl.CookedMeatSpr = Sprs("Cooked", 2); lvl.bunSpr = Spr("Bun");
    }

    static void Drag(GameObject obj, GameObject target, Action<GameObject> begin, Action on, Action end)
    {
        // The drag begins at the object's current place. The pointer then moves to the target
        // before the on-drag and end-drag handlers run.
        begin(obj);
        Engine.SetPointer(target.transform.position);
        on();
        end();
    }

    /// <summary>Waits for a customer's order, makes the burger (patty cooked on the grill, toppings, bun,
    /// sauce), hands it over and taps the coin the customer leaves.</summary>
    static void Serve()
    {
        // Serve waits at most 1000 frames for either order popup to appear, and carries on anyway
        // if none does.
        for (int i = 0; i < 1000 && !popups[0].activeSelf && !popups[1].activeSelf; i++) Engine.Frame();
        // The chosen seat is 0 if its order is showing and seat 1's is not, or if its patience
        // bar's x scale is at least seat 1's. For example, bars of 0.4 and 0.7 pick seat 1, and
        // ties go to seat 0.
        int seat = popups[0].activeSelf && (!popups[1].activeSelf
            || level.popBar[0].transform.localScale.x >= level.popBar[1].transform.localScale.x) ? 0 : 1;
        var order = seat == 0 ? level.Order1 : level.Order2;
        Say("customer " + seat + " orders items " + string.Join(" ", order));
        var lvl = level;
        // Every burger is built on plate 0, whichever seat ordered it.
        var burger = lvl.BurgerHit[0];
        // The order's second-to-last item goes onto the grill, and 5.1 s of frames pass before the
        // cooked patty is moved to the plate.
        Drag(lvl.ToppingsBtn[order[^2]], lvl.cookHit, lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems);
        Engine.Run(5.1f);
        Drag(lvl.CookedMeat[0], burger, lvl.beginMeatDrag, lvl.onDragItems, lvl.EndMeatDrag);
        // All items except the last two go onto the plate. The bun top follows, then the final
        // item.
        foreach (int t in order.Take(order.Length - 2))
            Drag(lvl.ToppingsBtn[t], burger, lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems);
        Drag(lvl.bunTop[0], burger, lvl.beginMeatDrag, lvl.onDragItems, lvl.EndBunTopDrag);
        Drag(lvl.ToppingsBtn[order[^1]], burger, lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems);
        // The finished burger is dropped on the chosen customer, whose seat's coin is then tapped.
        Drag(burger, lvl.characters[seat], lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag);
        coins[seat].GetComponent<CoinDragControl>().AnimCoin();
        Engine.Run(0.7f);
        Say("served; coins " + PlayerPrefs.GetInt("CoinCount") + ", toward target " + lvl.target + " of " + lvl.TargetTxt.text);
    }
}
