/*
 * Builds each scene as a tree of placeholder GameObjects and fills in the script fields a scene
 * file would hold, picking the garage builder or the track builder by index. Small helpers make an
 * object under a parent with an active flag, add one component to it, or add a numbered run of
 * them. Wire records in Host.wired which tap names press which button, and Build empties that
 * table first. Garage links the menus, cars, upgrade packages, colours and store to one shared
 * PlayerPref. Track builds the driving HUD and gives PlayMaster car prefabs and the same package
 * table the garage uses.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static CarUpgrade;

/// <summary>
/// The game's scenes, built in code as the editor's scene files would hold them: 0 the garage menu,
/// 1 to 8 a drift track. Art is left out; every object is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Four colours shared by all three cars; the four-entry lock and price arrays in Garage line
    /// up with them by index, so colour 0 is the unlocked one that costs 0, and colours 1 to 3 cost
    /// 500, 1000 and 1500.
    /// </summary>
    static readonly Color[] palette = { new Color(1, 1, 1), new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 0, 0) };

    public static void Build(int index)
    {
        // Emptied before building, so no tap name can still reach a button of the scene that came
        // before.
        Host.wired.Clear();
        // Index 0 is the garage; any other index, even one outside 1 to 8, goes to Track, which
        // uses the number only for the gunduz flag.
        if (index == 0) Garage();
        else Track(index);
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // The object is parented before its active flag is set; a null parent leaves it at the
        // scene root.
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    static void Wire(Button button, params string[] taps)
    {
        // Each tap name maps to one button, and giving a name again replaces the earlier button;
        // one button can take several names, as the upgrade button does.
        foreach (var tap in taps) Host.wired[tap] = button;
    }

    /// <summary>
    /// Names get the index appended, so Many&lt;Button&gt;("Map", panel, 8) gives Map0 to Map7 in
    /// array order.
    /// </summary>
    static T[] Many<T>(string name, Transform parent, int count) where T : Component, new() =>
        Enumerable.Range(0, count).Select(i => Add<T>(name + i, parent)).ToArray();

    /// <summary>Three cars, each with its five packages: [0] top speed, [1] power, [2] torque, [3] weight.</summary>
    static UpgradePackage[] Packages() => Enumerable.Range(0, 3).Select(c => new UpgradePackage
    {
        Stock = Stats(c, 0), Turbo = Stats(c, 1), Racing = Stats(c, 2), Drift = Stats(c, 3), Ultimate = Stats(c, 4),
        Lock = new[] { false, true, true, true, true },
        price = new[] { 0, 2000, 4000, 6000, 10000 },
    }).ToArray();

    /// <summary>
    /// Each package step adds 15 top speed, 40 power and 10 torque and takes off 30 weight, on top
    /// of a base that rises with the car index; car 1 Turbo gives 235, 390, 100, 1270. The values
    /// depend on the indices alone, so Garage and Track get equal tables from Packages.
    /// </summary>
    static int[] Stats(int car, int package) =>
        new[] { 200 + 20 * car + 15 * package, 300 + 50 * car + 40 * package, 80 + 10 * car + 10 * package, 1200 + 100 * car - 30 * package };

    static void Garage()
    {
        Obj("EventSystem");
        var canvas = Obj("Canvas").transform;
        // Of the panels made here only MainMenu starts active; the others, and the spec panel
        // inside MainMenu, stay hidden until a script shows them.
        var main = Obj("MainMenu", canvas).transform;
        var purchase = Obj("Purchase", canvas, false).transform;
        var upgradePanel = Obj("Upgrade", canvas, false).transform;
        var mapPanel = Obj("MapSelect", canvas, false).transform;
        var carSelect = Obj("CarSelect", canvas, false);
        var settings = Obj("Settings", canvas, false);
        var control = Obj("Settings_control", canvas, false).transform;
        var spec = Obj("MainMenuSpec", main, false).transform;

        var manager = Obj("GameManager");
        var pref = manager.AddComponent<PlayerPref>();
        pref.Cash = new[] { Add<Text>("Cash", main), Add<Text>("Cash", purchase) };
        pref.Gold = new[] { Add<Text>("Gold", main), Add<Text>("Gold", purchase) };
        var iap = manager.AddComponent<IAPManager>();
        // Product IDs and amounts are parallel arrays: cash_10000 at index 0 pairs with 10000,
        // cash_50000 with 50000.
        iap.Cash = new[] { "cash_10000", "cash_50000" };
        iap.CashInt = new[] { 10000, 50000 };
        iap.Gold = new[] { "gold_100", "gold_500" };
        iap.GoldInt = new[] { 100, 500 };
        var maps = manager.AddComponent<MapSelectMenu>();
        // Map 0 alone starts open: it is the only one unlocked, without a lock overlay and with an
        // interactable button.
        maps.lockedMap = Enumerable.Range(0, 8).Select(i => i > 0).ToArray();
        maps.lockedObj = Enumerable.Range(0, 8).Select(i => Obj("MapLock" + i, mapPanel, i > 0)).ToArray();
        maps.mapButton = Many<Button>("Map", mapPanel, 8);
        for (int i = 1; i < 8; i++) maps.mapButton[i].interactable = false;
        // The buttons are indexed 0 to 7 but their tap names carry 1 to 8, the same range as the
        // track scenes.
        for (int i = 0; i < 8; i++) Wire(maps.mapButton[i], "MapSelectMenu.PlayMap " + (i + 1));
        maps.loadingScreen = Obj("LoadingScreen", canvas, false);
        maps.slide = Add<Slider>("LoadingSlider", maps.loadingScreen.transform);

        var orbit = Add<MyCameraOrbit>("CameraOrbit");
        orbit.Camera = Obj("Main Camera").transform;
        var com = Obj("Com");
        orbit.target = com.transform;
        orbit.pinchSpeed = 1;

        var menu = Add<MenuControl>("MenuControl");
        menu.CameraOrbit = orbit.gameObject;
        menu.MainMenu = main.gameObject;
        menu.Settings = settings;
        menu.Settings_graphic = Obj("Settings_graphic", canvas, false);
        menu.Settings_sound = Obj("Settings_sound", canvas, false);
        menu.Settings_control = control.gameObject;
        menu.Upgrade = upgradePanel.gameObject;
        menu.MapSelect = mapPanel.gameObject;
        menu.CarSelect = carSelect;

        var garage = Obj("Garage");
        var cars = Enumerable.Range(0, 3).Select(c => Obj("Car" + c, garage.transform, false)).ToArray();
        // The three cars start inactive as children of Garage, 10 units apart along x: at 0, 10
        // and 20.
        for (int c = 0; c < 3; c++) cars[c].transform.localPosition = new Vector3(10 * c, 0, 0);
        var buy = garage.AddComponent<CarSelectAndBuy>();
        buy.Car = cars;
        // Car 0 is owned from the start; each locked car has a price in one list only, car 1 at
        // 5000 in CarCoinPrice and car 2 at 200 in CarMoneyPrice.
        buy.CarLock = new[] { false, true, true };
        buy.CarCoinPrice = new[] { 0, 5000, 0 };
        buy.CarMoneyPrice = new[] { 0, 0, 200 };
        buy.Lock = Obj("Lock", main, false);
        buy.Com = com;
        buy.CameraOrbit = orbit.gameObject;
        buy.LockText = Add<Text>("LockText", main);
        buy.LockYetersiz = Add<Text>("LockYetersiz", main);
        buy.carText = Add<Text>("CarText", main);
        buy.play = Add<Button>("Play", main);
        buy.upgrade = Add<Button>("UpgradeButton", main);
        buy.custom = Add<Button>("CustomButton", main);
        Wire(buy.play, "MenuControl.OpenMapSelect");
        Wire(buy.upgrade, "MenuControl.OpenUpgrade", "CarUpgrade.UpEnterBut");
        Wire(buy.custom, "Customization.OpenCustomization");
        buy.CarSelectMenu = carSelect;
        buy.MainMenu = main.gameObject;
        buy.MainMenuSpec = spec.gameObject;
        buy.playerpref = pref;

        var up = garage.AddComponent<CarUpgrade>();
        up.playerpref = pref;
        up.car = Packages();
        up.LockObj = Obj("PackageLock", upgradePanel, false);
        up.priceText = Add<Text>("Price", upgradePanel);
        up.YetersizText = Add<Text>("Yetersiz", upgradePanel);
        up.packageName = Add<Text>("PackageName", upgradePanel);
        up.package = Many<Toggle>("Package", upgradePanel, 5);
        // Stock is selected before any listener is attached, so this first selection calls none of
        // the package handlers.
        up.package[0].isOn = true;
        // The handlers follow the toggle order, which is also the order of the package fields in
        // Packages, so toggle 2 calls Racing.
        var handlers = new UnityAction<bool>[] { up.Stock, up.Turbo, up.Racing, up.Drift, up.Ultimate };
        for (int i = 0; i < 5; i++) up.package[i].onValueChanged.AddListener(handlers[i]);
        var stat = new[] { "TopSpeed", "Power", "Torque", "Weight" };
        // Each of the four stats gets a text and a slider in the upgrade panel and again in the
        // main-menu spec panel; t and s are reused for the spec set, and every tuple follows the
        // order of stat.
        var t = stat.Select(n => Add<Text>(n, upgradePanel)).ToArray();
        var s = stat.Select(n => Add<Slider>(n + "Slider", upgradePanel)).ToArray();
        (up.topSpeed, up.power, up.torque, up.weight) = (t[0], t[1], t[2], t[3]);
        (up.topSpeedS, up.powerS, up.torqueS, up.weightS) = (s[0], s[1], s[2], s[3]);
        t = stat.Select(n => Add<Text>(n, spec)).ToArray();
        s = stat.Select(n => Add<Slider>(n + "Slider", spec)).ToArray();
        (up.MaintopSpeed, up.Mainpower, up.Maintorque, up.Mainweight) = (t[0], t[1], t[2], t[3]);
        (up.MaintopSpeedS, up.MainpowerS, up.MaintorqueS, up.MainweightS) = (s[0], s[1], s[2], s[3]);

        var list = carSelect.AddComponent<CarSelectMenu>();
        list.cars = Obj("CarList", carSelect.transform);
        list.cars.AddComponent<RectTransform>();

        var custom = Add<Customization>("Customization");
        var cm = Obj("CustomizationMenu", canvas, false).transform;
        custom.CustomizationMenu = cm.gameObject;
        custom.MainMenu = main.gameObject;
        custom.carTgl = Add<Toggle>("CarTab", cm);
        custom.carTgl.isOn = true;
        custom.wheelTgl = Add<Toggle>("WheelTab", cm);
        custom.smokeTgl = Add<Toggle>("SmokeTab", cm);
        custom.CarColorPanel = Obj("CarColorPanel", cm, false);
        custom.WheelColorPanel = Obj("WheelColorPanel", cm, false);
        custom.SmokeColorPanel = Obj("SmokeColorPanel", cm, false);
        custom.CarBuyBtn = Obj("CarBuy", cm, false);
        custom.WheelBuyBtn = Obj("WheelBuy", cm, false);
        custom.SmokeBuyBtn = Obj("SmokeBuy", cm, false);
        custom.CoinText = new[] { Add<Text>("ColorPrice", cm) };
        custom.yetersiz = new[] { Add<Text>("ColorYetersiz", cm) };
        custom.CarColor = Enumerable.Range(0, 3).Select(c => new Material { name = "Body" + c }).ToArray();
        custom.WheelColor = Enumerable.Range(0, 3).Select(c => new Material { name = "Wheel" + c }).ToArray();
        custom.color = palette;
        var locked = new[] { false, true, true, true };
        var prices = new[] { 0, 500, 1000, 1500 };
        custom.colorLock = Enumerable.Range(0, 3).Select(c =>
        {
            var l = Add<ColorLock>("ColorLock" + c);
            l.carID = c;
            (l.CarLock, l.WheelLock, l.SmokeLock) = ((bool[])locked.Clone(), (bool[])locked.Clone(), (bool[])locked.Clone());
            (l.CarPrice, l.WheelPrice, l.SmokePrice) = (prices, prices, prices);
            return l;
        }).ToArray();
        custom.wheelSmokeSys = Add<ParticleSystem>("WheelSmoke");
        custom.wheelSmokeLeftSys = Add<ParticleSystem>("WheelSmokeLeft");
        custom.wheelSmokeRightSys = Add<ParticleSystem>("WheelSmokeRight");
        // These transforms belong to the two particle systems created just above.
        custom.wheelSmokeLeft = custom.wheelSmokeLeftSys.transform;
        custom.wheelSmokeRight = custom.wheelSmokeRightSys.transform;
        // Wheel makes one left and one right child per car, so WheelLeft[c] and WheelRight[c]
        // belong to car c.
        custom.WheelLeft = cars.Select(c => Wheel("WheelLeft", c, -1)).ToArray();
        custom.WheelRight = cars.Select(c => Wheel("WheelRight", c, 1)).ToArray();

        var tabs = Add<CashGoldSwitch>("CashGoldSwitch");
        tabs.Purchsase = purchase.gameObject;
        tabs.Menu = main.gameObject;
        tabs.CashObj = Obj("CashPanel", purchase);
        // Inside the still-hidden purchase panel, the cash panel starts shown and the gold panel
        // hidden.
        tabs.GoldObj = Obj("GoldPanel", purchase, false);
        tabs.CashTog = Add<Toggle>("CashTab", purchase);
        tabs.GoldTog = Add<Toggle>("GoldTab", purchase);

        var controls = Add<ControlSettings>("ControlSettings");
        controls.controlT = new[] { Add<Toggle>("Tilt", control), Add<Toggle>("Buttons", control), Add<Toggle>("Wheel", control) };
        controls.Sensitivity = Add<Slider>("Sensitivity", control);

        // Only the garage's ADSManager is given the PlayerPref; the one built in Track gets none.
        Add<ADSManager>("ADSManager").pref = pref;
        Add<GPGSManager>("GPGSManager");
        Add<AudioMixers>("AudioMixers").mixer = new AudioMixerGroup { name = "Master" };
    }

    static Transform Wheel(string name, GameObject car, float x)
    {
        var wheel = Obj(name, car.transform).transform;
        // x is -1 for the left wheel and 1 for the right, and z 1.3 places both forward of the
        // car's origin.
        wheel.localPosition = new Vector3(x, 0, 1.3f);
        return wheel;
    }

    static GameObject CarPrefab(int c)
    {
        var car = new GameObject("Car" + c) { tag = "Player" };
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>();
        // Engine.Prefab takes the car out of Engine.objects, the list the player loop sends Awake,
        // Start and Update through, so the template itself gets none of those messages.
        return Engine.Prefab(car);
    }

    static void Track(int index)
    {
        var events = Obj("EventSystem");
        var hud = Obj("Canvas").transform;
        var start = Obj("StartPoint");
        start.tag = "StartPoint";
        start.transform.position = new Vector3(0, 0, 50);

        var manager = Obj("GameManager");
        var play = manager.AddComponent<PlayMaster>();
        // Car c here matches car c in Packages and in the garage's car lists.
        play.car = Enumerable.Range(0, 3).Select(CarPrefab).ToArray();
        play.UpCar = Packages();
        // Tracks 1 to 4 get gunduz true; tracks 5 to 8 get false.
        play.gunduz = index <= 4;
        var drift = manager.AddComponent<DriftCountAndTime>();
        // The drift readout starts hidden with its point and multiplier texts inside it, while the
        // top count and time texts sit directly on the HUD.
        drift.driftUIObj = Obj("DriftUI", hud, false);
        drift.pointText = Add<Text>("Points", drift.driftUIObj.transform);
        drift.multipleText = Add<Text>("Multiple", drift.driftUIObj.transform);
        drift.topCount = Add<Text>("TDP", hud);
        drift.timeText = Add<Text>("Time", hud);
        var cool = manager.AddComponent<CoolDown>();
        cool.PauseBtn = Obj("PauseBtn", hud, false);
        cool.coolDownText = Add<Text>("CoolDown", hud);
        cool.EventSys = events;

        var finish = Add<finishPoint>("Finish");
        var panel = Obj("FinishPanel", hud, false).transform;
        // The finish panel starts hidden with WatchAdd and all the result texts inside it.
        finish.FinishPanel = panel.gameObject;
        finish.x2obj = Obj("WatchAdd", panel);
        finish.TotalDriftTime = Add<Text>("TotalDriftTime", panel);
        finish.TotalTime = Add<Text>("TotalTime", panel);
        finish.MaxMultiple = Add<Text>("MaxMultiple", panel);
        finish.TotalDriftPoint = Add<Text>("TotalDriftPoint", panel);
        finish.OneTimeMax = Add<Text>("OneTimeMax", panel);
        finish.EarnedCash = Add<Text>("EarnedCash", panel);
        finish.EarnedGold = Add<Text>("EarnedGold", panel);

        Add<InGameADS>("InGameADS");
        Add<ADSManager>("ADSManager");
        Add<GPGSManager>("GPGSManager");
        Add<MiniMap>("MiniMap").transform.position = new Vector3(0, 100, 0);

        var debris = Add<TimedObjectDestructor>("Debris");
        // The destructor's two settings are written by name through Host.SetMember, not assigned
        // as fields: m_TimeOut 5 and m_DetachChildren true, with Cone as its one child.
        Host.SetMember(debris, "m_TimeOut", 5f);
        Host.SetMember(debris, "m_DetachChildren", true);
        Obj("Cone", debris.transform);
    }
}
