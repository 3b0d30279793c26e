// The "menu" scene: tap to begin; the main page and its panels (play, play with friends, customize, statistics,
// settings, servers); MenuMaster, MapsMaster, the connection tester, the customizer's items and GPGServices (it
// signs in and loads the saved game on the menu's start, then lives on).
using System;
using System.Collections.Generic;
using System.Linq;
using CyneVik.Ads;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Mode = GlobalData.Gamemode;

public static partial class Scenes
{
    /// <summary>
    /// These two arrays are read together by index, so entry i of MenuModeNames must belong to
    /// entry i of MenuModes; each has three entries.
    /// </summary>
    static readonly Mode[] MenuModes = { Mode.DEATHMATCH_, Mode.CAPTURE_THE_FLAG_, Mode.TEAM_DEATHMATCH_ };
    static readonly string[] MenuModeNames = { "Deathmatch", "CaptureTheFlag", "TeamDeathmatch" };

    static partial void AddMenu(Dictionary<string, Action> scenes)
    {
        scenes["menu"] = BuildMenu;
    }

    static void BuildMenu()
    {
        MenuCamera menuCam = MainCamera().gameObject.AddComponent<MenuCamera>();
        menuCam.mainTransform = Obj("MenuView").transform;
        menuCam.customTransform = Obj("CustomView").transform;
        menuCam.customTransform.position = new Vector3(2, 0, 5);
        Add<GPGServices>("GPGServices");
        Add<MenuMaster>("MenuMaster");
        // One MapSettings per map name, each listing only the mode MapMode gives that map.
        Add<MapsMaster>("MapsMaster").maps = MapNames.Select(n => new MapSettings { sceneName = n, gamemodes = new List<Mode> { MapMode(n) } }).ToList();
        Add<ConnectionTester>("ConnectionTester").serverIpAddress = "127.0.0.1";
        Add<LogoRemoover>("LogoRemoover").menu = true;
        Add<AdTest>("AdTest");

        BackGroundFX fx = Add<BackGroundFX>("BackGround");
        fx.backGroundPlanes = new[] { Add<MeshRenderer>("BackGroundPlane", fx.transform).gameObject };
        fx.sparksMaterial = new Material((Shader)null);
        Transform canvas = Add<Canvas>("Canvas").transform;
        DebugTools(canvas);
        // The menu starts inactive and is handed to the TapToBegin component on the text next to
        // it.
        GameObject menu = Obj("Menu", canvas, false);
        Txt("TapToBegin", canvas, "TAP TO BEGIN").gameObject.AddComponent<TapToBegin>().menu = menu;
        GameObject loading = Obj("Loading", canvas);
        ServersPanel servers = Add<ServersPanel>("ServersPanel", canvas);

        var sw = menu.AddComponent<MenuElementsPrioritySwitch>();
        sw.mainPage = Add<MainMenuVisualController>("MainPage", menu.transform);
        sw.otherPage = Add<MainMenuVisualController>("PlayPage", menu.transform, false);
        Transform main = sw.mainPage.transform, play = sw.otherPage.transform;
        // open and close are the shared moves between the main page and a side panel. open hides
        // the main page through DeActivate and shows the panel; close hides the panel and shows
        // the main page again.
        UnityAction<GameObject> open = panel => { sw.mainPage.DeActivate(); panel.SetActive(true); };
        UnityAction<GameObject> close = panel => { panel.SetActive(false); main.gameObject.SetActive(true); };

        // The play page: a map button for each mode, online and offline; a click fades the background.
        for (int i = 0; i < MenuModes.Length; i++)
            foreach (bool offline in new[] { false, true })
            {
                // There are two buttons per mode, for example DeathmatchOnline and
                // DeathmatchOffline, six in all. A click calls the button's own LoadMapDeathmatch,
                // then shows the loading screen and fades the background.
                MapButton mb = With<MapButton>(MenuModeNames[i] + (offline ? "Offline" : "Online"), play, c => () => { c.LoadMapDeathmatch(); loading.SetActive(true); fx.Fade(); });
                mb.gamemode = MenuModes[i];
                mb.offline = offline;
            }
        Back(Btn("PlayBackButton", play, sw.Switch));

        // The main page.
        Button playButton = Slide(Btn("PlayButton", main, sw.Switch));
        // This SinMove starts disabled, unlike the one on the name field below.
        playButton.gameObject.AddComponent<SinMove>().enabled = false;
        InputField nameField = Add<InputField>("NameField", main);
        nameField.textComponent = Txt("NameText", nameField.transform);
        var nameProp = nameField.gameObject.AddComponent<PlayerPrefsInputField>();
        nameProp.property = "PLAYER_NAME";
        // Ending an edit calls SetPrefs on the component whose property is PLAYER_NAME.
        nameField.onEndEdit.AddListener(nameProp.SetPrefs);
        nameField.gameObject.AddComponent<SinMove>();
        var mover = nameField.gameObject.AddComponent<TemporalMoveRemover>();
        mover.text = nameField.textComponent;
        mover.button = playButton.gameObject;
        Add<UIMoneyPanel>("MoneyPanel", main).moneyText = Txt("Money", main);
        Ranks();
        LevelAndRank(main);
        var premium = Add<UIPremiumPanel>("Premium", main);
        premium.timerText = Txt("PremiumTime", premium.transform);
        premium.UIElems = new Graphic[] { premium.timerText };
        var quick = Add<StatisticsQuickViewer>("QuickStats", main);
        // Of the two quick views only the first starts active.
        quick.objects = new[] { Obj("QuickStats0", quick.transform), Obj("QuickStats1", quick.transform, false) };
        quick.cover = Add<Image>("QuickStatsCover", quick.transform);
        servers.curServerNameText = Txt("CurrentServer", main);
        servers.curServerImage = Add<Image>("CurrentServerFlag", main);
        With<TutorialButton>("TutorialButton", main, c => c.OnClick);
        With<AchievementsButton>("AchievementsButton", main, c => c.OnClick);
        With<LeaderboardsButton>("LeaderboardsButton", main, c => c.OnClick);
        With<SaveButton>("SaveButton", main, c => c.OnClick);
        With<QuitButton>("QuitButton", main, c => c.Quit);
        var rate = With<RateusButton>("RateUsButton", main, c => c.OnClick);
        rate.gameObject.AddComponent<Image>();
        rate.link = "market://details?id=com.example.arena";
        // The fade's maximum alpha and speed are both 1.
        rate.maxAlpha = rate.speed = 1;

        // Play with friends: the room name popup, then the mode popup.
        GameObject friends = Obj("FriendsPanel", menu.transform, false);
        var pwf = friends.AddComponent<UIPanelPlayWithFriends>();
        // Opening the friends panel also shows the room-name popup, the first of its two steps.
        Slide(Btn("FriendsButton", main, () => { open(friends); pwf.roomNamePopup.SetActive(true); }));
        var namePopup = Add<MainMenuVisualController>("RoomNamePopup", friends.transform);
        pwf.roomNamePopup = namePopup.gameObject;
        pwf.roomNameInput = Add<InputField>("RoomNameInput", namePopup.transform);
        pwf.roomNameInput.text = "INPUT ROOM NAME";
        pwf.findRoomButton = Slide(Btn("FindRoomButton", namePopup.transform, pwf.FindPrivateRoom));
        pwf.closeButton = Back(Btn("FriendsBackButton", namePopup.transform, () => close(friends)));
        pwf.createButton = Slide(Btn("CreateRoomButton", namePopup.transform, pwf.CreateButtonClick));
        // The CREATE label and the status text both get a FlashingText tied to the create button.
        Flashing(Txt("CreateRoomLabel", pwf.createButton.transform, "CREATE"), pwf.createButton);
        pwf.statusText = Flashing(Txt("FriendsStatus", namePopup.transform), pwf.createButton);
        var modePopup = Add<MainMenuVisualController>("ModePopup", friends.transform, false);
        pwf.chooseGamemodePopup = modePopup.gameObject;
        pwf.playersCountText = Txt("PlayersCount", modePopup.transform);
        var counter = pwf.playersCountText.gameObject.AddComponent<PlayersCountChanger>();
        // The counter steps the players count by one, up or down.
        Btn("MorePlayersButton", modePopup.transform, () => counter.ChangePlayersCount(1));
        Btn("FewerPlayersButton", modePopup.transform, () => counter.ChangePlayersCount(-1));
        for (int i = 0; i < MenuModes.Length; i++)
        {
            // Each mode button gets the friends panel and the mode popup it sits on.
            var pb = With<PWFMapButton>("Friends" + MenuModeNames[i], modePopup.transform, c => c.LoadMapDeathmatch);
            pb.gamemode = MenuModes[i];
            pb.pwfPanel = pwf;
            pb.mmvc = modePopup;
        }
        // Going back from the mode popup shows the room-name popup again, not the main page.
        Back(Btn("ModeBackButton", modePopup.transform, () => { modePopup.DeActivate(); namePopup.gameObject.SetActive(true); }));
        // The panel's background and texts fade in the first time it opens.
        var fade = friends.AddComponent<StartPanelVisualController>();
        (fade.bgImage, fade.text1) = (friends.AddComponent<Image>(), Txt("FriendsText", friends.transform));
        (fade.statusText, fade.playersCountText) = (pwf.statusText, pwf.playersCountText);

        // Customize: the items live on the Customizer (hidden until the menu shows), the buttons on this panel.
        GameObject custom = Obj("CustomizePanel", menu.transform, false);
        // The customizer sits at the scene's root, outside the menu. MenuActivation on the menu
        // and the loading screen's LoadingScreen are both given a reference to it.
        var customizer = Add<Customizer>("Customizer");
        // Heads start at price 150 and bodies at 200; ShopItems turns each base price into three
        // items.
        customizer.heads = ShopItems(customizer.transform, GlobalData.BuyItems.HEAD, "Head", 150);
        customizer.bodies = ShopItems(customizer.transform, GlobalData.BuyItems.BODY, "Body", 200);
        customizer.buyHeadButton = BuyButton("BuyHeadButton", custom.transform);
        customizer.buyBodyButton = BuyButton("BuyBodyButton", custom.transform);
        loading.AddComponent<LoadingScreen>().customizer = customizer.gameObject;
        menu.AddComponent<MenuActivation>().customizer = customizer.transform;
        // Entering customize also moves the camera to the custom view and switches the
        // customizer's view on; the back button switches both back.
        Slide(Btn("CustomizeButton", main, () => { open(custom); menuCam.SwitchToCustomView(); Customizer.instance.SwitchView(true); }));
        Btn("NextHeadButton", custom.transform, () => Customizer.instance.ChangeHead(1));
        Btn("PrevHeadButton", custom.transform, () => Customizer.instance.ChangeHead(-1));
        Btn("NextBodyButton", custom.transform, () => Customizer.instance.ChangeBody(1));
        Btn("PrevBodyButton", custom.transform, () => Customizer.instance.ChangeBody(-1));
        // One swipe area for heads and one for bodies, each with a CustomRotator of that type.
        foreach (var type in new[] { CustomRotator.RotatorTypes.HEAD, CustomRotator.RotatorTypes.BODY })
            Add<NonDrawingGraphic>(type == CustomRotator.RotatorTypes.HEAD ? "HeadSwipe" : "BodySwipe", custom.transform).gameObject.AddComponent<CustomRotator>().type = type;
        Back(Btn("CustomizeBackButton", custom.transform, () => { close(custom); menuCam.SwitchToMenuView(); Customizer.instance.SwitchView(false); }));

        // Statistics: each opening shows the next panel.
        GameObject stats = Obj("StatsPanel", menu.transform, false);
        var carousel = stats.AddComponent<UICarousel>();
        // The carousel's order is frags, shots and money, then the three modes, then one panel per
        // weapon in enum order.
        carousel.objs = new List<GameObject> { FragsStats(stats.transform), ShotsStats(stats.transform), MoneyStats(stats.transform) };
        for (int i = 0; i < MenuModes.Length; i++) carousel.objs.Add(ModeStats(stats.transform, MenuModes[i], MenuModeNames[i]));
        foreach (GlobalData.WeaponsNames w in Enum.GetValues(typeof(GlobalData.WeaponsNames))) carousel.objs.Add(WeaponStats(stats.transform, w));
        Slide(Btn("StatsButton", main, () => open(stats)));
        Back(Btn("StatsBackButton", stats.transform, () => close(stats)));

        // Settings: volume sliders.
        GameObject settings = Obj("SettingsPanel", menu.transform, false);
        foreach (var type in new[] { ChangeVolumeSlider.Types.MUSIC, ChangeVolumeSlider.Types.SFX })
        {
            Slider slider = Add<Slider>(type == ChangeVolumeSlider.Types.MUSIC ? "MusicSlider" : "SfxSlider", settings.transform);
            // The sliders run from 0 to 100. The listener ignores the new value and calls
            // ChangeVolume with no argument.
            slider.maxValue = 100;
            var volume = slider.gameObject.AddComponent<ChangeVolumeSlider>();
            volume.type = type;
            slider.onValueChanged.AddListener(v => volume.ChangeVolume());
        }
        Slide(Btn("SettingsButton", main, () => open(settings)));
        Back(Btn("SettingsBackButton", settings.transform, () => close(settings)));

        // Servers: RUSSIA is this machine's server; the others are cloud regions.
        GameObject serverList = Obj("ServerList", menu.transform, false);
        // Each tuple holds a country name, a server address, a hosting option and a region. Only
        // the first entry is self-hosted with an address; the cloud entries have no address and
        // differ by region.
        servers.buttons = new[] { ("RUSSIA", "127.0.0.1", ServerSettings.HostingOption.SelfHosted, CloudRegionCode.eu),
                                  ("EUROPE", null, ServerSettings.HostingOption.PhotonCloud, CloudRegionCode.eu),
                                  ("USA", null, ServerSettings.HostingOption.PhotonCloud, CloudRegionCode.us) }
            .Select(s =>
            {
                var sb = With<ServerButton>("Server" + s.Item1, serverList.transform, c => c.OnClick);
                sb.server = new GameServer { countryName = s.Item1, flagSprite = new Sprite(), serverAddress = s.Item2, hostType = s.Item3, region = s.Item4 };
                sb.nameText = Txt("Server" + s.Item1 + "Name", sb.transform);
                sb.flagImage = Add<Image>("Server" + s.Item1 + "Flag", sb.transform);
                return sb;
            }).ToArray();
        Slide(Btn("ServersButton", main, () => open(serverList)));
        Back(Btn("ServersBackButton", serverList.transform, () => close(serverList)));
    }

    /// <summary>A menu button that slides in sideways.</summary>
    static Button Slide(Button b)
    {
        b.gameObject.AddComponent<UiStarterSlide>().xAxis = true;
        return b;
    }

    /// <summary>A back button: sliding, and clicked by the Escape key.</summary>
    static Button Back(Button b)
    {
        Slide(b).gameObject.AddComponent<ClickByEscapeKey>();
        return b;
    }

    /// <summary>A sliding button with a component of the type, whose click calls the method chosen.</summary>
    static T With<T>(string name, Transform parent, Func<T, UnityAction> click) where T : Component
    {
        // The button is made with no handler; the listener is added after AddComponent because the
        // handler is a method of the new component.
        Button b = Slide(Btn(name, parent, null));
        T c = b.gameObject.AddComponent<T>();
        b.onClick.AddListener(click(c));
        return c;
    }

    static Text Flashing(Text t, Button button)
    {
        t.gameObject.AddComponent<FlashingText>().button = button;
        return t;
    }

    /// <summary>Three items of the kind: a free one, one for the price with a day of premium, one for three times it with three days.</summary>
    static BuyItem[] ShopItems(Transform parent, GlobalData.BuyItems kind, string name, int price)
    {
        // Price and premium days grow with the square of i. For heads at 150 the three items cost
        // 0, 150 and 600 with 0, 1 and 4 premium days; for bodies at 200 they cost 0, 200 and 800.
        return Enumerable.Range(0, 3).Select(i =>
        {
            BuyItem item = Add<BuyItem>(name + i, parent);
            // The ids are "0", "1" and "2", matching the order of the array.
            item.id = i.ToString();
            item.item = kind;
            item.price = price * i * i;
            item.premiumTime = i * i;
            return item;
        }).ToArray();
    }

    static BuyItemButton BuyButton(string name, Transform parent)
    {
        BuyItemButton b = Add<BuyItemButton>(name, parent);
        // The Button goes on the same object as the BuyItemButton, and its click calls BuyItem.
        b.button = b.gameObject.AddComponent<Button>();
        b.button.onClick.AddListener(b.BuyItem);
        b.priceText = Txt(name + "Price", b.transform);
        b.premText = Txt(name + "Premium", b.transform);
        return b;
    }

    static GameObject FragsStats(Transform parent)
    {
        var p = Add<FragsStatsPanel>("FragsStats", parent, false);
        p.iconImage = Add<Image>("FragsIcon", p.transform);
        p.fragsText = Txt("Frags", p.transform);
        p.deathesText = Txt("Deaths", p.transform);
        p.utilityTitleText = Txt("UtilityTitle", p.transform, "K/D");
        p.utilityText = Txt("Utility", p.transform);
        return p.gameObject;
    }

    static GameObject ShotsStats(Transform parent)
    {
        var p = Add<ShotsStatsPanel>("ShotsStats", parent, false);
        p.iconImage = Add<Image>("ShotsIcon", p.transform);
        p.shotsText = Txt("Shots", p.transform);
        p.hitsText = Txt("Hits", p.transform);
        p.accuracyText = Txt("Accuracy", p.transform);
        return p.gameObject;
    }

    static GameObject MoneyStats(Transform parent)
    {
        var p = Add<MoneyStatsPanel>("MoneyStats", parent, false);
        p.iconImage = Add<Image>("MoneyIcon", p.transform);
        p.moneyReceivedText = Txt("MoneyReceived", p.transform);
        p.moneySpentText = Txt("MoneySpent", p.transform);
        p.profitText = Txt("Profit", p.transform);
        return p.gameObject;
    }

    /// <summary>A panel of one weapon's statistics; the weapon it reads is an inactive placeholder of that weapon.</summary>
    static GameObject WeaponStats(Transform parent, GlobalData.WeaponsNames weapon)
    {
        string name = weapon.ToString();
        var p = Add<WeaponStatsPanel>(name + "Stats", parent, false);
        // Created inactive under the panel, so it stays inactive when the panel is activated.
        p.weapon = Add<Weapon>(name + "Weapon", p.transform, false);
        p.weapon.weaponName = weapon;
        p.weapon.sprite = new Sprite();
        p.weapon.flameColor = Color.yellow;
        p.weaponImage = Add<Image>(name + "Icon", p.transform);
        p.titleText = Txt(name + "Title", p.transform);
        p.shotsText = Txt(name + "Shots", p.transform);
        p.hitsText = Txt(name + "Hits", p.transform);
        p.accuracyText = Txt(name + "Accuracy", p.transform);
        p.fragsText = Txt(name + "Frags", p.transform);
        p.deathsText = Txt(name + "Deaths", p.transform);
        return p.gameObject;
    }

    /// <summary>The player's level bar (which pays the rewards of the levels reached since the last visit) and rank.</summary>
    static void LevelAndRank(Transform parent)
    {
        var level = Add<UILevelPanel>("LevelPanel", parent);
        level.levelText = Txt("Level", level.transform);
        level.levelProgressText = Txt("LevelProgress", level.transform);
        level.slider = Add<Slider>("LevelBar", level.transform);
        // The level panel's animation timing and scale values.
        level.animationSpeed = 0.3f;
        level.delay = 0.5f;
        level.scaleSpeed = 5;
        level.maxScale = 0.1f;
        var rank = Add<UIRankPanel>("RankPanel", parent);
        rank.epauletImg = Add<Image>("Epaulet", rank.transform);
        rank.rankText = Txt("Rank", rank.transform);
    }

    static GameObject ModeStats(Transform parent, Mode mode, string name)
    {
        // The panel starts inactive like the other carousel entries and reads the given mode.
        var p = Add<GamemodeStatsPanel>(name + "Stats", parent, false);
        p.gamemodeName = mode;
        p.gamemodeImage = Add<Image>(name + "Icon", p.transform);
        p.titleText = Txt(name + "Title", p.transform);
        p.winText = Txt(name + "Wins", p.transform);
        p.loseText = Txt(name + "Losses", p.transform);
        p.winrateText = Txt(name + "Winrate", p.transform);
        return p.gameObject;
    }
}
