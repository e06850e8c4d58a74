// The scene files' part: builds the menu (0) and the race (1) in code, as Unity loads them from the scene
// files, and fills every serialized field that the scripts read. Art is a blank placeholder: a Text label at most.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The order added is the build index: Menu is 0 and Race is 1, as LoadScene(0) in the host and
    /// MenuManager.btnStart expect. Clear stops a second Register from adding duplicates.
    /// </summary>
    public static void Register()
    {
        SceneManager.buildScenes.Clear();
        SceneManager.buildScenes.Add(Menu);
        SceneManager.buildScenes.Add(Race);
    }

    /// A named object, under parent when one is given, with a Text label when one is given.
    static GameObject Obj(string name, GameObject parent = null, string label = null, bool active = true)
    {
        // Creating the object adds it to Engine.objects, so everything built here is part of the
        // loaded scene.
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        // An empty label still adds a Text, which GetComponent<Text>() below relies on; null adds
        // none.
        if (label != null) g.AddComponent<Text>().text = label;
        // The flag is set after the label, so LoadPending skips waking the behaviours of an
        // inactive object.
        g.SetActive(active);
        return g;
    }

    static GameObject At(this GameObject g, float x, float y, float z = 0)
    {
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// Fills a serialized field, a private one too, as Unity's serializer does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Calls make with indexes 0 to count-1; a count of 0 gives an empty array.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    static void Menu()
    {
        var shopObject = Obj("Shop", label: "Shop");
        var shop = shopObject.AddComponent<ShopManager>();
        // Every child hangs under the Shop object, and the default label "" gives each one an
        // empty Text.
        GameObject Child(string name, string label = "", bool active = true) => Obj(name, shopObject, label, active);
        GameObject WithImage(GameObject g) { g.AddComponent<Image>(); return g; }
        shop.moneyText = Child("Money").GetComponent<Text>();
        // Seven animals, the same count as gc.dogs in the race, which PlayerController indexes
        // with the same selectedanimal value.
        shop.HelicopterPictures = Many(7, i => Child("Animal" + i, "Animal " + i));
        // Bars and caps get an Image and no Text, so "screen" prints them only as fill lines. The
        // five entries match the five Ability parameters built in Race.
        shop.Bars = Many(5, i => WithImage(Child("Bar" + i, null)).GetComponent<Image>());
        shop.BarsMaxAvailable = Many(5, i => WithImage(Child("Cap" + i, null)).GetComponent<Image>());
        shop.UpgradeButtons = Many(5, i => Child("Upgrade" + i, "Upgrade"));
        shop.Maxupdates = Many(5, i =>
        {
            // The Max object has no Text itself; its child MaxiText holds the empty label.
            var max = Child("Max" + i, null);
            Obj("Max" + i + "Text", max, "");
            return max;
        });
        shop.UpgradeCostTexts = Many(5, i => Child("Price" + i).GetComponent<Text>());
        shop.BuyButton = Child("Buy", "Buy");
        shop.noMoney = Child("NoMoney", "Not enough money", false);
        shop.HelicopterCostText = Child("Cost").GetComponent<Text>();
        shop.PreviousHelicopterButton = Child("Previous", "<");
        shop.NextHelicopterButton = Child("Next", ">");
        // Four skins, matching MatCost, MatSelected and the four race materials.
        shop.MatButtons = Many(4, i => WithImage(Child("Skin" + i, "Skin " + i)));
        shop.MatCost = new[] { 0, 100, 200, 300 };
        shop.MatSelected = new int[4];
        // Named Lock1 to Lock3, since i starts at 0.
        shop.Locks = Many(3, i => Child("Lock" + (i + 1), "Locked"));
        // An empty array, so a loop over red finds nothing rather than null.
        shop.red = new GameObject[0];
        // trases is private, so it is filled through Set. Each of the three tracks has a lock and
        // three stars, and OpenStar shows the first count of them.
        Set(shop, "trases", Many(3, i =>
        {
            var trase = Child("Trase" + i, "Track " + i).AddComponent<TrasesMenu>();
            trase.lockImage = Obj("Trase" + i + "Lock", trase.gameObject, "Locked");
            trase.stars = Many(3, s => Obj("Trase" + i + "Star" + s, trase.gameObject, "*"));
            return trase;
        }));

        Obj("Menu").AddComponent<MenuManager>();
        Obj("Cheats").AddComponent<NotFinalVersionAddMoney>();
        // Buttons Play, Settings and Quit stand at x 100, 400 and 700, y 50.
        Obj("Resizer").AddComponent<Resizer>().btn = Many(3, i => Obj(new[] { "Play", "Settings", "Quit" }[i], label: "Button").At(100 + 300 * i, 50));
        // The settings window starts inactive; ShowHide and the consent script both hold this same
        // object.
        var consentWindow = Obj("ConsentSettings", label: "Consent settings", active: false);
        var showHide = Obj("ShowHide").AddComponent<MivoNor.ShowHide>();
        showHide.menu = new[] { consentWindow };
        showHide.btn1 = Obj("ShowHideOk", label: "OK");
        showHide.btn2 = Obj("ShowHideBack", label: "Back");
        Obj("Huq").AddComponent<Huq>();
        var consent = Obj("Consent").AddComponent<Luminati>();
        // These fields are private and are filled as the serializer would.
        Set(consent, "settingsWindow", consentWindow);
        Set(consent, "activeIndicator", Obj("ConsentOn", label: "Sharing on", active: false));
        Set(consent, "tosLink", "terms.html");
    }

    /// <summary>
    /// levelByTable is true only when a table is given.
    /// </summary>
    static Ability.Posib Param(int number, string name, int baseValue, int persentAdd, int[] table = null) => new Ability.Posib
    {
        numberPeremInShop = number, name = name, baseValue = baseValue, persentAdd = persentAdd,
        valuePerLevelPersent = table, levelByTable = table != null
    };

    static void Race()
    {
        Obj("Ability").AddComponent<Ability>().abilitys = new[]
        {
            Param(0, "speed", 10, 10), Param(1, "acceleration", 8, 0, Many(16, l => 100 + 10 * l)),
            Param(2, "stamina", 100, 5), Param(3, "jump", 5, 5), Param(4, "angular speed", 120, 5)
        };
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.WinWindow = Obj("WinWindow", label: "You win", active: false);
        gm.LoseWindow = Obj("LoseWindow", label: "You lose", active: false);
        var gc = Obj("GeneralController").AddComponent<GeneralController>();

        var player = Obj("Player");
        // WP.OnTriggerEnter counts only a collider tagged Player, and the Collider lets "trigger"
        // pass one.
        player.tag = "Player";
        player.AddComponent<Collider>();
        var pc = player.AddComponent<PlayerController>();
        pc.NMA = player.AddComponent<NavMeshAgent>();
        gc.bots = Many(3, i =>
        {
            var bot = Obj("Bot" + i);
            bot.AddComponent<Collider>();
            bot.AddComponent<Rigidbody>();
            var controller = bot.AddComponent<BotController>();
            controller.NMA = bot.AddComponent<NavMeshAgent>();
            controller.GC = gc;
            return controller;
        });

        gc.canStartGame = true;
        gc.CountText = Obj("Count", label: "");
        gc.Count = gc.CountText.GetComponent<Text>();
        gc.GoText = Obj("GO", label: "GO", active: false);
        gc.GeneralTime = Obj("Time", label: "").GetComponent<Text>();
        gc.Lap = Obj("Lap", label: "").GetComponent<Text>();
        gc.Gallop = new[] { Obj("Gallop") };
        gc.GM = gm;

        // The inactive parent keeps the animal and food templates out of Find, FindObjectOfType
        // and "screen", and their scripts stay asleep. Instantiate copies activeSelf and gives no
        // parent, so a copy is live.
        var prefabs = Obj("Prefabs", active: false);
        var skins = Many(4, i => new Material { name = "Skin" + i });
        gc.dogs = Many(7, i =>
        {
            var animal = Obj("Animal" + i, prefabs);
            animal.AddComponent<Animator>();
            // All animals share the four materials and start on skin 0.
            animal.AddComponent<SkinnedMeshRenderer>().material = skins[0];
            var skin = animal.AddComponent<SkinChanging>();
            skin.materialplaces = new[] { animal };
            skin.materials = skins;
            return animal;
        });
        Set(gc, "food", Many(2, i =>
        {
            var food = Obj("Food" + i, prefabs);
            // Food 0 holds SpeedUp and food 1 SpeedDown. The tag equals the name, so scripts can
            // tell them apart with CompareTag.
            var pickup = Obj(i == 0 ? "SpeedUp" : "SpeedDown", food);
            pickup.tag = pickup.name;
            pickup.AddComponent<Collider>();
            return food;
        }));
        Set(gc, "tracks", Many(2, Track));
    }

    /// Track t: 4 start points, 3 waypoints in a ring (the last is the finish), 2 food points and two barriers.
    static Track Track(int t)
    {
        string n = "T" + t;
        var track = Obj("Track" + t).AddComponent<Track>();
        GameObject Part(string name, float x, float z, GameObject parent = null, string tag = null)
        {
            // The default parent is the track. z is shifted by 1000 per track, so track 1's parts
            // lie 1000 further along.
            var g = Obj(name, parent ?? track.gameObject).At(x, 0, z + 1000 * t);
            // A tagged part gets a Collider, so a "trigger" command can pass it.
            if (tag != null)
            {
                g.tag = tag;
                g.AddComponent<Collider>();
            }
            return g;
        }
        // Start points at x 0, 2, 4 and 6, z 0.
        track.startPosition = Many(4, i => Part(n + "Start" + i, 2 * i, 0).transform);
        // Waypoints at z 100, 200 and 300, each tagged FirstBot.
        var wps = Many(3, w => Part(n + "WP" + w, 0, 100 * (w + 1), tag: "FirstBot").AddComponent<WP>());
        for (int w = 0; w < 3; w++)
        {
            // A ring: 0 leads to 1, 1 to 2 and 2 back to 0.
            wps[w].NextWp = wps[(w + 1) % 3].gameObject;
            // Four lane points at x 0, 2, 4 and 6, level with their waypoint and parented to it.
            wps[w].childPosition = Many(4, i => Part(n + "WP" + w + "Lane" + i, 2 * i, 100 * (w + 1), wps[w].gameObject).transform);
        }
        track.startWPoint = wps[0].gameObject;
        track.finishWPoint = wps[2].gameObject;
        track.foodParrent = Part(n + "Food", 0, 0).transform;
        // Food points at (0, 50) and (2, 150), under the food parent.
        track.foodPosition = Many(2, i => Part(n + "FoodPoint" + i, 2 * i, 50 + 100 * i, track.foodParrent.gameObject).transform);
        // Barriers at z 150 and 250, between the waypoints.
        Part(n + "Down", 0, 150, tag: "DownBarrier");
        Part(n + "Up", 0, 250, tag: "UpBarrier");
        // Two, the number of waypoints ahead of finishWPoint in this ring.
        track.totalCheckPoint = 2;
        return track;
    }
}
