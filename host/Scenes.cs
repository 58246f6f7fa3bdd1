// The scenes Start, LoadingScene and Game, built in code as the engine would load them: the
// objects, their components, public values and the references between them. Unassigned public
// fields of the game's scripts are filled from one table of array sizes and values; what the jobs
// depend on (the rider, the rails, the camera, the buttons) is written out by hand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the named scene in code when the engine asks, recreating the components, references and
/// values the game's scripts read. Build clears the registry of single components, then Start,
/// LoadingScene or Game is made. For Game, the managers are created through Single, the rider,
/// camera rig, rail prefabs, shop rows and stage map are built by hand, and Fill then gives each
/// still-empty public or serialized field a registered single of its type, a table value, or new
/// objects and arrays sized from Sizes. Order matters: hand-set fields must exist before Fill so it
/// keeps them, Sizes entries must be added before the Fill that reads them, and Wire and MAKE run
/// only once every reference exists.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One count per land, indexed 0 to 5; it sizes the stage rail prefabs, city name arrays and
    /// map arrays, and the counts add up to 51.
    /// </summary>
    static readonly int[] StageCounts = { 12, 11, 6, 8, 4, 10 };
    /// <summary>
    /// Item counts per shop category, shared by Sizes and the hand-built shop rows so their arrays
    /// agree in length.
    /// </summary>
    const int Themes = 10, Hair = 23, Top = 16, Bottom = 16, Shoes = 15, Board = 15, Accessori = 14;

    /// <summary>Array sizes, by "Type.field", that fit the indices the code uses; others get 2.</summary>
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        ["GameManager.railPrefab"] = 23, ["GameManager.tutorialRailPrefab"] = 3,
        ["GameManager.gameMusic"] = Themes, ["GameManager.railColor"] = Themes, ["GameManager.lightColor"] = Themes,
        ["GameManager.middleColor"] = Themes, ["GameManager.backObject"] = Themes * 8,
        ["GameManager.starGaugeImage"] = 3, ["GameManager.starEffect"] = 3, ["GameManager.gameOverWindow"] = 3,
        ["GameManager.coinCollectEffect"] = 3, ["GameManager.halloweenPopUpContents"] = 5, ["GameManager.halloweenBuyMask"] = 5,
        ["GameManager.tutorlalWindow"] = 3, ["GameManager.pluseScoreSound"] = 8, ["GameManager.starSound"] = 3,
        ["GameManager.tryItPlayerSprite"] = 4, ["GameManager.tryItItemSprite"] = 20, ["GameManager.tryItItemImage"] = 5,
        ["GameManager.dailyRewardImage"] = 5, ["GameManager.todayReward"] = 5, ["GameManager.rewardCheck"] = 5,
        ["GameManager.dailyRewardSprite_0"] = 4, ["GameManager.dailyRewardSprite_1"] = 4, ["GameManager.dailyRewardSprite_2"] = 4,
        ["GameManager.dailyRewardSprite_3"] = 4, ["GameManager.dailyRewardSprite_4"] = 4,
        ["UIManager.blackMaskOffButton"] = 6, ["UIManager.popUpContents"] = 5, ["UIManager.black"] = 2,
        ["UIManager.mapBackButton"] = 6,
        ["LanguageManager.languageButton"] = 10, ["LanguageManager.languageButtonText"] = 10, ["LanguageManager.gameText"] = 120,
        ["LanguageManager.textSize"] = 120, ["LanguageManager.font"] = 10, ["LanguageManager.fontChangeText"] = 5,
        ["LanguageManager.fontChangeTextSize"] = 5, ["StartSceneManager.font"] = 10,
        ["InAppPurchaser.price"] = 9, ["CameraControl.back"] = 9,
        ["PlayerControl.hairSprite"] = Hair, ["PlayerControl.boardSprite"] = Board,
        ["PlayerControl.topSprite_0"] = Top, ["PlayerControl.topSprite_1"] = Top, ["PlayerControl.topSprite_2"] = Top,
        ["PlayerControl.topSprite_3"] = Top, ["PlayerControl.topSprite_4"] = Top,
        ["PlayerControl.bottomSprite_0"] = Bottom, ["PlayerControl.bottomSprite_1"] = Bottom,
        ["PlayerControl.bottomSprite_2"] = Shoes, ["PlayerControl.bottomSprite_3"] = Shoes,
        ["PlayerControl.shoesSprite_0"] = Shoes, ["PlayerControl.shoesSprite_1"] = Shoes,
        ["PlayerControl.playerSpriteRenderer"] = 13, ["PlayerControl.diePlayerSpriteRenderer"] = 13,
        ["PlayerControl.playerMaskSpriteRenderer"] = 13, ["PlayerControl.diePlayerMaskSpriteRenderer"] = 13,
        ["PlayerControl.playerPreviewSpriteRenderer"] = 13,
        ["ShopManager.hairImage"] = Hair, ["ShopManager.hairLock"] = Hair, ["ShopManager.hairPercentLabel"] = Hair,
        ["ShopManager.hairPercentImage"] = Hair, ["ShopManager.hairSprite"] = Hair,
        ["ShopManager.topImage"] = Top, ["ShopManager.topLock"] = Top, ["ShopManager.topPercentLabel"] = Top,
        ["ShopManager.topPercentImage"] = Top, ["ShopManager.topSprite"] = Top,
        ["ShopManager.bottomImage"] = Bottom, ["ShopManager.bottomLock"] = Bottom, ["ShopManager.bottomPercentLabel"] = Bottom,
        ["ShopManager.bottomPercentImage"] = Bottom, ["ShopManager.bottomSprite"] = Bottom,
        ["ShopManager.shoesImage"] = Shoes, ["ShopManager.shoesLock"] = Shoes, ["ShopManager.shoesPercentLabel"] = Shoes,
        ["ShopManager.shoesPercentImage"] = Shoes, ["ShopManager.shoesSprite"] = Shoes,
        ["ShopManager.boardImage"] = Board, ["ShopManager.boardLock"] = Board, ["ShopManager.boardPercentLabel"] = Board,
        ["ShopManager.boardPercentImage"] = Board, ["ShopManager.boardSprite"] = Board, ["ShopManager.boardEffect"] = Board,
        ["ShopManager.landEffect"] = Board, ["ShopManager.previewboardEffect"] = Board, ["ShopManager.previewLandEffect"] = Board,
        ["ShopManager.accessoriImage"] = Accessori, ["ShopManager.accessoriLock"] = Accessori,
        ["ShopManager.accessoriPercentLabel"] = Accessori, ["ShopManager.accessoriPercentImage"] = Accessori,
        ["ShopManager.accessoriSprite"] = Accessori, ["ShopManager.accessori"] = Accessori, ["ShopManager.accessoriPreview"] = Accessori,
        ["ShopManager.speedStar"] = 5, ["ShopManager.trickStar"] = 5, ["ShopManager.otherClothImage"] = 39,
        ["ShopManager.otherEquipmentImage"] = 39, ["ShopManager.adsRewardUpButton"] = 6, ["ShopManager.boxPriceLabel"] = 4,
        ["ShopManager.adsRewardCountLabel"] = 6, ["ShopManager.itemContents"] = 6, ["ShopManager.itemContentsCenter"] = 6,
        ["StageManager.cityBack"] = Themes * 8, ["StageManager.cityBackSpriteRenderer"] = Themes * 5,
        ["StageManager.landWindow"] = 6, ["StageManager.landMap"] = 6, ["StageManager.stageOnColor"] = 6,
        ["StageManager.stageOffColor"] = 6, ["StageManager.mapLocalPos"] = 6, ["StageManager.landGauge"] = 6,
        ["StageManager.mapClearStageNumLabel"] = 6, ["StageManager.starOn"] = 3, ["StageManager.starEffect"] = 3,
        ["StageManager.cityName"] = 1,
    };

    /// <summary>Public values, by "Type.field", as the scene holds them.</summary>
    static readonly Dictionary<string, object> Values = new Dictionary<string, object>
    {
        ["PlayerControl.speed"] = 20f, ["PlayerControl.maxSpeed"] = 12f, ["PlayerControl.landForce"] = 0f,
        ["PlayerControl.airSpeed"] = 0f, ["PlayerControl.airMaxSpeed"] = 12f, ["PlayerControl.rotateSpeed"] = 30f,
        ["PlayerControl.airRotateSpeed"] = 10f, ["PlayerControl.rotateMaxSpeed"] = 400,
        ["PlayerControl.speedStarValue"] = 0.5f, ["PlayerControl.speedStarRotateValue"] = 2f, ["PlayerControl.rotateStarValue"] = 5f,
        ["CameraControl.cameraSizeMinValue"] = 7f, ["CameraControl.cameraSizeMaxValue"] = 5f, ["CameraControl.cameraZoomOutValue"] = 5f,
        ["CameraControl._shakeScale"] = 1f, ["CameraControl._shakeAmount"] = 0.3f, ["CameraControl._decreaseFactor"] = 2f,
        ["GameManager.railColor"] = Palette(1f), ["GameManager.lightColor"] = Palette(0.8f), ["GameManager.middleColor"] = Palette(0.6f),
        ["GameManager.blackImageAlpha"] = new Color(0, 0, 0, 0.5f), ["GameManager.playerSpriteAlpha"] = new Color(0, 0, 0, 0.3f),
        ["GameManager.lightSpriteAlpha"] = new Color(0, 0, 0, 0.7f),
        ["ShopManager.grayColor"] = new Color(0.5f, 0.5f, 0.5f, 1),
        ["StageManager.stageOnColor"] = Palette(1f).Take(6).ToArray(), ["StageManager.stageOffColor"] = Palette(0.4f).Take(6).ToArray(),
        ["StageManager.starOffColor"] = new Color(0, 0, 0, 0.5f),
        ["TORVONO.FlurryManager.androidID"] = "YOUR_FLURRY_ANDROID_KEY", ["TORVONO.FlurryManager.iosID"] = "YOUR_FLURRY_IOS_KEY",
        ["AppsFlyerManager.androidID"] = "YOUR_APPSFLYER_DEV_KEY", ["AppsFlyerManager.iosID"] = "YOUR_APPSFLYER_DEV_KEY",
    };

    /// <summary>Objects the scene holds switched off until the code shows them.</summary>
    static readonly HashSet<string> Hidden = new HashSet<string>
    {
        "GameManager.dailyRewardWindow", "GameManager.tutorialWindow", "GameManager.halloweenPopUpWindow", "GameManager.todayReward",
        "GameManager.rewardCheck", "GameManager.starEffect", "GameManager.coinCollectEffect", "UIManager.quitWindow",
        "UIManager.popUpWindow", "UIManager.rateWindow", "UIManager.permissionWindow", "UIManager.touchMask",
        "UIManager.resumeTimeCount", "StageManager.mapWIndow", "StageManager.mapBack", "StageManager.landWindow",
        "StageManager.landMap", "StageManager.comingSoon", "StageManager.starOn", "StageManager.starEffect",
        "ShopManager.openItemWindow", "ShopManager.clothesOpenWindow", "ShopManager.equipmentsOpenWindow",
        "ShopManager.notEnoughCoinBox", "ShopManager.newLabel", "ShopManager.clothRoulette", "ShopManager.equipmentRoulette", "RouletteControl.ok",
        "PlayerColliderControl.coinEffect", "CameraControl.rayMask",
    };

    /// <summary>
    /// Themes colours with red rising and blue falling across the themes, green fixed at half, all
    /// scaled by light; with light 1, theme 0 is (0, 0.5, 1) and theme 5 is (0.5, 0.5, 0.5).
    /// </summary>
    static Color[] Palette(float light) =>
        Enumerable.Range(0, Themes).Select(i => new Color(light * i / Themes, light * 0.5f, light * (1 - (float)i / Themes), 1)).ToArray();

    /// <summary>
    /// One component per type for the scene being built; New hands these out for fields of that
    /// type, so every manager sees the same instance of every other. Cleared on each Build so a new
    /// scene makes its own.
    /// </summary>
    static readonly Dictionary<Type, Component> singles = new Dictionary<Type, Component>();

    /// <summary>
    /// Any name other than the three scenes throws.
    /// </summary>
    public static void Build(string name)
    {
        singles.Clear();
        if (name == "Start") BuildStart();
        else if (name == "LoadingScene") BuildLoading();
        else if (name == "Game") BuildGame();
        else throw new ArgumentException("no scene named " + name);
    }

    static void BuildStart()
    {
        var start = Single<StartSceneObject>();
        // Two logo objects, both inactive.
        start.logo = new[] { Off(new GameObject("Logo0")), Off(new GameObject("Logo1")) };
    }

    static void BuildLoading()
    {
        var manager = Single<StartSceneManager>();
        // progressBar is set after Fill, which has by then created its Image.
        Fill(manager);
        ((Image)Field(manager, "progressBar")).fillAmount = 0;
    }

    static void BuildGame()
    {
        var gm = Single<GameManager>();
        // Tagged so the game can find it by tag.
        gm.gameObject.tag = "GameManager";
        var ui = Single<UIManager>();
        var shop = Single<ShopManager>();
        var stage = Single<StageManager>();
        var language = Single<LanguageManager>();
        // Managers needing no hand-written setup, created now so Fill can give them to fields of
        // their types.
        foreach (var t in new[] { typeof(GooglePlayManager), typeof(InAppPurchaser), typeof(TORVONO.FlurryManager), typeof(AppsFlyerManager),
            typeof(HeyzapManager), typeof(GameCenterControl), typeof(PushManager), typeof(UniShare), typeof(NativeShareManager),
            typeof(PermissionRequest), typeof(MapControl), typeof(BlackMaskControl), typeof(RouletteControl) })
            Single(t);

        // The rider: its body, the parts that ride along, and the ragdoll shown on a crash.
        var pc = Single<PlayerControl>();
        GameObject player = pc.gameObject;
        player.tag = "Player";
        // The rider's own collider, 1 wide and 1.5 tall.
        player.AddComponent<Collider2D>().size = new Vector2(1, 1.5f);
        // The one body that PlayerColliderControl is also given and that GameHost holds level on a
        // rail.
        pc._rigidbody = player.AddComponent<Rigidbody2D>();
        gm.player = player;
        gm.startPos = new GameObject("StartPos").transform;
        gm.startPos.position = new Vector3(0, 0.5f, 0);
        pc._animator = Child<Animator>(player, "Rider");
        // Registered, so Single and Fill return this child rather than a new object; the Animator
        // above sits on the same "Rider" object because Child reuses it.
        Register(Child<PlayerAnimationControl>(player, "Rider"))._playerControl = pc;
        pc._rotateChecker = Register(Child<RotateChecker>(player, "RotateChecker"));
        // The rotate checker starts inactive.
        pc._rotateChecker.gameObject.SetActive(false);
        // Coll1 and Coll2 are found by name when the rotate checker is sent its triggers.
        Child<Collider2D>(player, "Coll1");
        Child<Collider2D>(player, "Coll2");
        // The crash detector gets its own collider.
        Register(Child<DieChecker>(player, "DieChecker")).gameObject.AddComponent<Collider2D>();
        var landChecker = Child<Collider2D>(player, "LandScoreChecker");
        landChecker.gameObject.layer = 16;
        landChecker.transform.localPosition = new Vector3(0, 3, 0);
        landChecker.size = new Vector2(0.6f, 0.6f);
        Register(Child<PlayerColliderControl>(player, "PlayerCollider"))._rigidbody = pc._rigidbody;
        // CameraPos is a child of CameraPosY, itself a child of the rider; each transform is
        // stored next to its animator.
        pc.cameraPos_y_Animator = Child<Animator>(player, "CameraPosY");
        pc.camerapos_y = pc.cameraPos_y_Animator.transform;
        pc.cameraPosAnimator = Child<Animator>(pc.camerapos_y.gameObject, "CameraPos");
        pc.cameraPos = pc.cameraPosAnimator.transform;
        // The crash ragdoll is inactive, with three part bodies; each part also gets a separate,
        // unparented pose transform named after it plus "Pose".
        pc.diePlayer = Off(new GameObject("DiePlayer"));
        pc.diePlayerRigidgody = Enumerable.Range(0, 3).Select(i => Child<Rigidbody2D>(pc.diePlayer, "DiePart" + i)).ToArray();
        pc.diePlayerBodys = pc.diePlayerRigidgody.Select(r => r.transform).ToArray();
        pc.diePlayerBodysTransform = pc.diePlayerBodys.Select(t => new GameObject(t.name + "Pose").transform).ToArray();

        // The camera rig, its parallax layers, the trailing rail maker and the coin destroyer.
        var camera = Single<CameraControl>();
        GameObject rig = camera.gameObject;
        // The rig holds the camera and its animator on one object.
        camera._camera = rig.AddComponent<Camera>();
        camera.cameraAnimator = rig.AddComponent<Animator>();
        // Registered so fields of that type receive this instance.
        Register(rig.AddComponent<CameraUpdate>())._cameraControl = camera;
        // The camera follows the nested CameraPos target and the rider's own transform.
        camera.playerPos = pc.cameraPos;
        camera.playerRealPos = player.transform;
        // Nine layers, set before Fill, so Fill finds the array filled and leaves it alone.
        camera.back = Enumerable.Range(0, 9).Select(i => Child<Transform>(rig, "Back" + i)).ToArray();
        var trailing = Child<Collider2D>(rig, "RailMaker");
        trailing.tag = "RailMaker";
        // 30 units behind the rig; it is sent to the leftmost rail piece by the "railmaker"
        // contact.
        trailing.transform.localPosition = new Vector3(-30, 0, 10);
        Child<Destroyer>(rig, "Destroyer").gameObject.AddComponent<Collider2D>();
        // A child of the rig, so the coin goal moves with the camera.
        gm.coinGoalPos = Child<Collider2D>(rig, "CoinCounter").transform;
        gm.coinGoalPos.gameObject.layer = 13;
        gm.coinGoalPos.localPosition = new Vector3(-12, 8, 10);
        var impact = new GameObject("ImpactLight");
        impact.AddComponent<Light>();
        impact.AddComponent<lightScript>();

        // The rail pieces and coins the editor bakes into pools.
        gm.railBox = new GameObject("RailBox").transform;
        gm.objectBox = new GameObject("ObjectBox").transform;
        gm.introCoinBox = new GameObject("IntroCoinBox").transform;
        // 23 plain pieces numbered by index; the three tutorial pieces get tutorial numbers 1 to
        // 3.
        gm.railPrefab = Enumerable.Range(0, 23).Select(i => RailPrefab("Rail_" + i, i, 0, false)).ToArray();
        gm.tutorialRailPrefab = Enumerable.Range(0, 3).Select(i => RailPrefab("TutorialRail_" + i, i, i + 1, false)).ToArray();
        // Fields stageRailPrefab_0 to _5 are set by name; land 2, for instance, gets six pieces,
        // StageRail_2_0 to StageRail_2_5, each with a flag, camera stop and goal.
        for (int land = 0; land < 6; land++)
            typeof(GameManager).GetField("stageRailPrefab_" + land).SetValue(gm,
                Enumerable.Range(0, StageCounts[land]).Select(i => RailPrefab($"StageRail_{land}_{i}", i, 0, true)).ToArray());
        // Inactive prefab with a trigger collider.
        gm.coinPrefab = Off(new GameObject("Coin") { layer = 11 });
        gm.coinPrefab.AddComponent<Collider2D>().isTrigger = true;
        gm.introCoinPrefab = Off(new GameObject("IntroCoin") { layer = 12 });
        // The intro coin's CoinControl gets its own body.
        gm.introCoinPrefab.AddComponent<CoinControl>()._rigidbody = gm.introCoinPrefab.AddComponent<Rigidbody2D>();

        // The shop: each select box sits inside its item row.
        int[] counts = { Hair, Top, Bottom, Shoes, Board, Accessori };
        // Indexes line up with counts: kinds[k] has counts[k] items.
        string[] kinds = { "hair", "top", "bottom", "shoes", "board", "accessori" };
        shop.itemContents = new RectTransform[6];
        shop.itemContentsCenter = new RectTransform[6];
        for (int k = 0; k < 6; k++)
        {
            shop.itemContents[k] = (RectTransform)new GameObject($"ShopManager.itemContents[{k}]").transform;
            shop.itemContentsCenter[k] = (RectTransform)new GameObject($"ShopManager.itemContentsCenter[{k}]").transform;
            var boxes = new Image[counts[k]];
            // Each select box is a child of its row, 150 apart, so box 3 sits at x = 450.
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i] = Child<Image>(shop.itemContents[k].gameObject, $"{kinds[k]}SelectBox[{i}]");
                boxes[i].transform.localPosition = new Vector3(150 * i, 0, 0);
            }
            // Sets the field named "<kind>SelectBox", e.g. hairSelectBox.
            typeof(ShopManager).GetField(kinds[k] + "SelectBox").SetValue(shop, boxes);
        }

        // The stage map: city names are labels the language table fills; each land window holds its back button.
        for (int land = 0; land < 6; land++)
        {
            // City name labels, one per stage of the land, later filled by the language table.
            typeof(StageManager).GetField("cityNameText_" + land).SetValue(stage, Make<Text>($"StageManager.cityNameText_{land}", StageCounts[land]));
            typeof(StageManager).GetField("cityName_" + land).SetValue(stage, new string[StageCounts[land]]);
            // Colour numbers cycle 0 to 7: land 0's twelve stages get 0..7, then 0..3.
            typeof(StageManager).GetField("cityColorNum_" + land).SetValue(stage, Enumerable.Range(0, StageCounts[land]).Select(i => i % 8).ToArray());
            // Two two-digit numbers per stage: stage 0 gives "0510", stage 3 gives "0816".
            typeof(StageManager).GetField("cityStarScore_" + land).SetValue(stage, Enumerable.Range(0, StageCounts[land]).Select(i => $"{5 + i:00}{10 + 2 * i:00}").ToArray());
            // Added before Fill(stage) reads Sizes, so these arrays get one slot per stage.
            foreach (var f in new[] { "cityFlag_", "stageButtonImage_", "mapFlagMask_", "mapCityLine_" })
                Sizes[$"StageManager.{f}{land}"] = StageCounts[land];
            // Three per stage: land 0 gets 36.
            Sizes[$"StageManager.mapStar_{land}"] = Sizes[$"StageManager.mapOutLine_{land}"] = StageCounts[land] * 3;
            Sizes["StageManager." + new[] { "europeBack", "asiaBack", "northAmericaBack", "southAmericaBack", "oceaniaBack", "africaBack" }[land]] = StageCounts[land];
        }
        // Filled ahead of the general pass, because landWindow must exist for the map back
        // buttons.
        Fill(stage);
        // A Button on each land window; set before UIManager is filled, so Fill keeps these.
        ui.mapBackButton = stage.landWindow.Select(w => w.AddComponent<Button>()).ToArray();
        var cityTexts = Enumerable.Range(0, 6).SelectMany(land => (Text[])typeof(StageManager).GetField("cityNameText_" + land).GetValue(stage));
        // The 51 city labels come first, then 69 plain labels, making 120, the size Sizes gives
        // textSize.
        language.gameText = cityTexts.Concat(Make<Text>("LanguageManager.gameText", 120 - 51)).ToArray();
        // Size 0 so Fill leaves empty arrays; both are replaced below once the per-kind labels
        // exist.
        Sizes["ShopManager.clothPercentLabel"] = Sizes["ShopManager.equipmentPercentLabel"] = 0;

        // Only the game's own scripts, not engine components such as Camera; the stage manager is
        // filled again, but its fields are already set.
        foreach (var c in singles.Values.Where(c => c.GetType().Assembly == typeof(GameManager).Assembly).ToList())
            Fill(c);
        // Cloth labels in row order hair, top, bottom, shoes: 23 + 16 + 16 + 15 = 70.
        shop.clothPercentLabel = shop.hairPercentLabel.Concat(shop.topPercentLabel).Concat(shop.bottomPercentLabel).Concat(shop.shoesPercentLabel).ToArray();
        // Board then accessori labels: 15 + 14 = 29.
        shop.equipmentPercentLabel = shop.boardPercentLabel.Concat(shop.accessoriPercentLabel).ToArray();
        // Each coin effect gets an EffectManager with half a second left.
        foreach (var effect in gm.coinCollectEffect.Concat(Single<PlayerColliderControl>().coinEffect))
            effect.AddComponent<EffectManager>()._leftTime = 0.5f;
        gm.musicManager.enabled = false;
        ui.buttonBox.anchoredPosition = new Vector2(-120, 0);

        // Wire needs the buttons Fill created, and MAKE runs last, when every reference is in
        // place.
        Wire(gm, ui, shop, stage);
        gm.MAKE();

        // Product id to price string, as the store would report.
        UnityPurchasing.Catalogue = new Dictionary<string, string>
        {
            ["skater_iap_01"] = "$0.99", ["skater_iap_02"] = "$4.99", ["skater_iap_03"] = "$9.99", ["skater_iap_04"] = "$19.99",
            ["skater_iap_05"] = "$2.99", ["skater_iap_06"] = "$2.99", ["skater_iap_07"] = "$2.99", ["skater_iap_08"] = "$2.99",
            ["skater_iap_09"] = "$2.99", ["skater_iap_10"] = "$2.99",
        };
        // Fourteen achievement ids, numbered 00 to 13.
        PlayGamesPlatform.AchievementIds = Enumerable.Range(0, 14).Select(i => $"YOUR_ACHIEVEMENT_ID_{i:00}").ToArray();
    }

    /// <summary>The listeners the scene's buttons hold.</summary>
    static void Wire(GameManager gm, UIManager ui, ShopManager shop, StageManager stage)
    {
        // Listeners are added in the given order and run in it, so Pause runs before the window
        // set changes.
        void On(Button b, params UnityEngine.Events.UnityAction[] calls)
        {
            foreach (var call in calls) b.onClick.AddListener(call);
        }
        // The window set number is captured and opened only when the button is clicked.
        UnityEngine.Events.UnityAction Window(int n) => () => ui.OpenWindowSet(n);
        UnityEngine.Events.UnityAction Hide(GameObject go) => () => go.SetActive(false);

        // Indexes fit the six-slot array Sizes gives blackMaskOffButton.
        On(ui.blackMaskOffButton[2], stage.StageStart);
        On(ui.blackMaskOffButton[3], stage.BackToMapOpen);
        On(ui.blackMaskOffButton[4], gm.Reset, gm.TutorialStart);
        On(ui.blackMaskOffButton[5], gm.TutorialEndStart);
        On(ui.pauseButton, ui.Pause, Window(2));
        On(ui.pauseWindowCloseButton, ui.TimeScaleReset, Window(1));
        On(ui.tutorialPauseButton, ui.Pause, Window(15));
        On(ui.tutorialPauseBackButton, ui.TimeScaleReset, Window(16));
        // Every game-over window moves out, then the game resets.
        On(ui.gameOverNextButton, () => { foreach (var w in gm.gameOverWindow) w.MoveOut(); }, gm.Reset);
        // Shared by the revive screen's next button and the no-revive button.
        UnityEngine.Events.UnityAction noRevive = () =>
        {
            gm.NoRevive();
            gm.gameOverWindow[2].MoveOut();
            gm.gameOverWindow[0].MoveIn();
            gm.gameOverWindow[1].MoveIn();
            ui.OpenWindowSet(3);
        };
        On(ui.reviveNextButton, noRevive);
        On(gm.noReviveButton, noRevive);
        On(ui.stageClearBackButton, stage.BackToMap);
        On(ui.halloweenPopUpButton, gm.halloweenWindowGaui.MoveIn, Window(23));
        On(ui.haloweenBackButton, gm.halloweenWindowGaui.MoveOut, Window(0));
        On(ui.haloweenPopUpBackButton, Hide(gm.halloweenPopUpWindow), Window(23));
        On(shop.shopButton, () => shop.WindowSet(2), Window(7));
        On(shop.openClothButton, () => shop.clothRoulette.gameObject.SetActive(true), shop.ClothGetSet);
        On(shop.openEquipmentButton, () => shop.equipmentRoulette.gameObject.SetActive(true), shop.EquipmentGetSet);
        On(shop.adsReardOpenBoxButton[0], () => shop.clothRoulette.gameObject.SetActive(true));
        On(shop.adsReardOpenBoxButton[1], () => shop.equipmentRoulette.gameObject.SetActive(true));
        // Shared by the box OK and back buttons: hides the open window, both roulettes and the OK
        // object, then opens window set 7.
        UnityEngine.Events.UnityAction closeBox = () =>
        {
            shop.openItemWindow.SetActive(false);
            shop.clothRoulette.gameObject.SetActive(false);
            shop.equipmentRoulette.gameObject.SetActive(false);
            Single<RouletteControl>().ok.SetActive(false);
            ui.OpenWindowSet(7);
        };
        On(ui.openBoxButton, shop.BoardRouletteStop);
        On(ui.boxOkButton, closeBox);
        On(ui.openItemWindowBackButton, closeBox);
        // Single returns the HeyzapManager created earlier, so the listener goes on that scene's
        // button.
        On(Single<HeyzapManager>().tryItButton, gm.TryIt, gm.tryItWindow.MoveOut, Window(1));
        On(ui.tryItBackButton, gm.tryItWindow.MoveOut, Window(1));

        // Every other back button hides its window and sets the window it came from.
        On(ui.optionBackButton, Window(0));
        On(ui.quitBackButton, Hide(ui.quitWindow), Window(0));
        On(ui.customizingBackButton, Window(0));
        On(ui.languageBackButton, Window(5));
        On(ui.mapCloseButton, () => ui.MapOpen(false), Window(0));
        // Each land's back button hides that land's window and map, then opens window set 11.
        for (int i = 0; i < 6; i++) On(ui.mapBackButton[i], Hide(stage.landWindow[i]), Hide(stage.landMap[i]), Window(11));
        On(ui.creditBackButton, Window(5));
        // Rate and permission windows return to whatever window was open before.
        On(ui.rateWindowBackButton, Hide(ui.rateWindow), ui.PreviousOpenWindowLoad);
        On(ui.dailyRewardOkButton, Hide(gm.dailyRewardWindow), Window(0));
        On(ui.permissionBackButton, Hide(ui.permissionWindow), ui.PreviousOpenWindowLoad);
    }

    /// <summary>A rail piece: its rail collider, its coin maker and, on a stage, the camera stop and the goal.</summary>
    static GameObject RailPrefab(string name, int railNum, int tutorialNum, bool stage)
    {
        // Inactive prefab tagged "Rail".
        var piece = Off(new GameObject(name) { tag = "Rail", layer = 10 });
        var collider = piece.AddComponent<Collider2D>();
        collider.size = new Vector2(24, 1);
        // Offset down by half its height, so the 24 by 1 box spans y from -1 to 0 and its top is
        // level with the piece's origin.
        collider.offset = new Vector2(0, -0.5f);
        var rail = piece.AddComponent<RailControl>();
        rail.railNum = railNum;
        rail.tutorialNum = tutorialNum;
        // One sprite renderer on the piece itself; the colour mask list is empty.
        rail.railSprite_0 = new[] { piece.AddComponent<SpriteRenderer>() };
        rail.colorMask = new SpriteRenderer[0];
        var maker = Child<Collider2D>(piece, "RailMaker");
        maker.tag = "RailMaker";
        // Found by name when the "railmaker" contact sends it to the rider.
        maker.transform.localPosition = new Vector3(-7.5f, 2.4f, 0);
        var coins = Child<CoinMaker>(piece, "CoinMaker");
        coins.transform.localPosition = new Vector3(4, 1.5f, 0);
        // The coin maker holds one sprite object.
        coins.sprite = new[] { Child<SpriteRenderer>(coins.gameObject, "CoinSprite").gameObject };
        // Only stage pieces get the flag at x = 10 and the CameraStopPos and Goal triggers that
        // the "camerastop" and "goal" contacts look up by name; Goal also gets an Animator.
        if (stage)
        {
            rail.flagPos = Child<Transform>(piece, "Flag");
            rail.flagPos.localPosition = new Vector3(10, 0, 0);
            foreach (var part in new[] { "CameraStopPos", "Goal" })
            {
                var c = Child<Collider2D>(piece, part);
                c.gameObject.layer = 18;
                c.isTrigger = true;
                if (part == "Goal") c.gameObject.AddComponent<Animator>();
            }
        }
        return piece;
    }

    /// <summary>
    /// Returns the same object so it can be switched off inline.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static T Register<T>(T c) where T : Component
    {
        // A later registration of the same type replaces the earlier one.
        singles[typeof(T)] = c;
        return c;
    }

    static T Single<T>() where T : Component => (T)Single(typeof(T));
    static Component Single(Type t)
    {
        // On first request, a new object named after the type gets the component.
        if (!singles.TryGetValue(t, out var c)) singles[t] = c = new GameObject(t.Name).AddComponent(t);
        return c;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        // An existing direct child with that name is reused, so two calls with "Rider" land on one
        // object.
        var existing = Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).FirstOrDefault(g => g.name == name);
        var go = existing ?? new GameObject(name);
        // Parented with worldPositionStays false, so local values set later are relative to the
        // parent.
        go.transform.SetParent(parent.transform, false);
        // An existing component of that type is returned rather than added twice.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// count separate, unparented objects named "name[i]", one component each.
    /// </summary>
    static T[] Make<T>(string name, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => new GameObject($"{name}[{i}]").AddComponent<T>()).ToArray();

    /// <summary>
    /// Reads an instance field by name, public or not.
    /// </summary>
    static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    /// <summary>Fills the component's unassigned public (and serialized) fields: the scene's single
    /// manager of that type, else new objects and arrays sized from the table, and the table's values.</summary>
    static void Fill(Component c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Private fields count only when marked SerializeField.
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            // The key uses the full type name, so namespaced types match keys such as
            // "TORVONO.FlurryManager.androidID".
            string key = (c.GetType().FullName) + "." + f.Name;
            // Table values win over anything already set and over Sizes: railColor takes its
            // palette, not a sized array.
            if (Values.TryGetValue(key, out var v)) { f.SetValue(c, v); continue; }
            object value = f.GetValue(c);
            if (f.FieldType.IsArray)
            {
                var array = (Array)value;
                // A null or empty array is replaced with one of the table's size, or 2; a
                // non-empty array keeps its length, e.g. CameraControl.back stays at 9.
                if (array == null || array.Length == 0)
                    f.SetValue(c, array = Array.CreateInstance(f.FieldType.GetElementType(), Sizes.TryGetValue(key, out int n) ? n : 2));
                // Only null slots are filled, each named "key[i]"; value-type elements are never
                // null, so they stay untouched.
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) == null) array.SetValue(New(f.FieldType.GetElementType(), $"{key}[{i}]"), i);
            }
            else if (value == null) f.SetValue(c, New(f.FieldType, key));
        }
    }

    static object New(Type t, string name)
    {
        // Strings become empty rather than new objects.
        if (t == typeof(string)) return "";
        // A registered single is returned as is, before the naming and hiding below.
        if (singles.TryGetValue(t, out var single)) return single;
        object made;
        if (t == typeof(GameObject)) made = new GameObject(name);
        else if (typeof(Component).IsAssignableFrom(t))
        {
            var go = new GameObject(name);
            // Transform and RectTransform use the new object's own transform instead of adding
            // one.
            made = t == typeof(Transform) || t == typeof(RectTransform) ? go.transform : go.AddComponent(t);
        }
        else if (typeof(UnityEngine.Object).IsAssignableFrom(t)) made = Activator.CreateInstance(t);
        else if (t.IsClass && t.GetCustomAttribute<SerializableAttribute>() != null) return Activator.CreateInstance(t);
        else return null;
        if (made is UnityEngine.Object o) o.name = name;
        GameObject obj = made as GameObject ?? (made as Component)?.gameObject;
        // The name loses its index before the lookup, so "GameManager.starEffect[1]" is hidden as
        // "GameManager.starEffect"; every GAui starts inactive.
        if (obj != null && (Hidden.Contains(name.Split('[')[0]) || made is GAui)) obj.SetActive(false);
        return made;
    }
}
