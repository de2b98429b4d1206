/*
 * Registers one builder for each scene name and builds that scene's objects when it is loaded. The
 * builders rely on SceneBuilder's statically imported helpers (Make, Child, Fill, FillAll,
 * SetField and the layer constants) to create named objects, add components and store them in the
 * fields of the game's scripts. Some objects are created through Make with a false flag, and
 * others are kept in fields. Listeners are added only after the fields they use have been set.
 * Each menu and match builder ends with FillAll, after every object of the scene exists.
 */
using System.Collections.Generic;
using Anima2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using static SceneBuilder;

/// <summary>
/// The engine's part: builds the objects of each scene that the code loads by name, with the names,
/// tags, layers, children, fields and listeners that the scene would hold. No game rule lives here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register keys its builders by these strings, so changing one changes the name a scene must
    /// be loaded by.
    /// </summary>
    public const string Logo = "KrakenLogo";
    public const string Menu = "MainMenu";
    public const string Match = "KungFutbol";

    /// <summary>
    /// CharacterRender pairs each entry with the layer at the same index. Head gets HeadLayer, both
    /// arms get ArmsLayer and both legs get LegsLayer, so a new part needs a layer entry as well.
    /// </summary>
    public static readonly string[] RenderParts = { "Head", "Body", "ArmL", "ArmR", "LegL", "LegR" };

    public static void Register()
    {
        // This only records the builders. A builder runs when its scene is loaded, and
        // Program.Start loads Logo next.
        EngineHost.RegisterScene(Logo, BuildLogo);
        EngineHost.RegisterScene(Menu, BuildMenu);
        EngineHost.RegisterScene(Match, BuildMatch);
    }

    private static void BuildLogo()
    {
        Make("SentencesReader").AddComponent<SentencesReader>();
    }

    private static void BuildMenu()
    {
        // The screens are saved hidden but the game modes; each is woken when it is first opened.
        MainMenuManager menu = Make("MainMenuManager").AddComponent<MainMenuManager>();
        GameObject canvas = Make("Canvas");

        menu.gameModesGroup = Child<CanvasGroup>("GameModes", canvas);
        menu.shopGroup = Child<CanvasGroup>("Shop", canvas, false);
        menu.customGroup = Child<CanvasGroup>("Custom", canvas, false);
        menu.rouletteGroup = Child<CanvasGroup>("Roulette", canvas, false);
        menu.rewardsGroup = Child<CanvasGroup>("Rewards", canvas, false);
        menu.tournGroup = Child<CanvasGroup>("Tournament", canvas, false);
        menu.rouletteRewardsGroup = Child<CanvasGroup>("RouletteRewards", canvas, false);
        menu.optionsGroup = Child<CanvasGroup>("Options", canvas, false);
        menu.howToGroup = Child<CanvasGroup>("HowTo", canvas, false);
        menu.gameGroup = Child<CanvasGroup>("Game", canvas, false);
        menu.loadingGroup = Child<CanvasGroup>("LoadingGroup", canvas, false);

        GameObject modes = menu.gameModesGroup.gameObject;
        menu.btnArcadeMode = Child<Button>("btnArcadeMode", modes);
        menu.btnTournMode = Child<Button>("btnTournMode", modes);
        menu.alertTournMode = Make("alertTournMode", modes, false);
        // There are six arcade categories and three tournament categories. Each has three table
        // buttons, numbered from 1. For example, arcade category 2, table 3 is btnArcade_2_3.
        menu.catArcadeObject = Categories(canvas, "CategoriesArcade", "Arcade", 6);
        menu.catTournObject = Categories(canvas, "CategoriesTournament", "Tournament", 3);

        GameObject bottom = Make("BottomBar", canvas);
        menu.btnGame = Child<Button>("btnGame", bottom, true);
        menu.btnShop = Child<Button>("btnShop", bottom);
        menu.btnCustom = Child<Button>("btnCustom", bottom);
        menu.btnRoulette = Child<Button>("btnRoulette", bottom);
        menu.bottomFrame = Make("bottomFrame", bottom);
        // The four bottom buttons sit 2 units apart, from x -3 to x 3, in the order Game, Shop,
        // Custom, Roulette.
        menu.btnGame.transform.localPosition = new Vector3(-3f, 0f);
        menu.btnShop.transform.localPosition = new Vector3(-1f, 0f);
        menu.btnCustom.transform.localPosition = new Vector3(1f, 0f);
        menu.btnRoulette.transform.localPosition = new Vector3(3f, 0f);
        menu.btnCloseOptions = Child<Button>("btnCloseOptions", menu.optionsGroup.gameObject);

        GameObject custom = menu.customGroup.gameObject;
        // Shifting 1 by the layer index gives a mask with only that layer's bit set. These are the
        // layers that CharacterRender gives the render parts.
        menu.headLayer = 1 << HeadLayer;
        menu.bodyLayer = 1 << BodyLayer;
        menu.armsLayer = 1 << ArmsLayer;
        menu.legsLayer = 1 << LegsLayer;
        menu.btnHead = Child<Button>("btnHead", custom);
        menu.btnBody = Child<Button>("btnBody", custom);
        menu.btnArms = Child<Button>("btnArms", custom);
        menu.btnLegs = Child<Button>("btnLegs", custom);
        menu.btnFullParts = Child<Button>("btnFullParts", custom);
        menu.customFrame = Make("customFrame", custom, false);
        menu.customLabel = Child<Text>("customLabel", custom);

        GameObject top = Make("TopBar", canvas);
        PlayerDataUI playerData = top.AddComponent<PlayerDataUI>();
        // Each call makes a group named after the counter and fills the matching label through the
        // out argument. For example, SC gives SCGroup with a child text SCAmount.
        playerData.scGroup = Counter(top, "SC", out playerData.scAmount);
        playerData.hcGroup = Counter(top, "HC", out playerData.hcAmount);
        playerData.trophiesGroup = Counter(top, "Trophies", out playerData.trophiesAmount);
        playerData.ticketsGroup = Counter(top, "Tickets", out playerData.ticketsAmount);
        foreach (string fx in new[] { "fxSoftCoinsIn", "fxSoftCoinsOut", "fxHardCoinsIn", "fxHardCoinsOut", "fxTrophiesIn", "fxTrophiesOut" })
        {
            // The field is found by name, so each effect object's name must match a PlayerDataUI
            // field.
            SetField(playerData, fx, Make(fx, top, false));
        }
        menu.btnOptions = Child<Button>("btnOptions", top);

        GameObject setup = Make("GameSetupManager");
        GameSetupManager setupManager = setup.AddComponent<GameSetupManager>();
        setupManager.gameEntryPanel = Make("GameEntryPanel", canvas, false);
        Fill(setupManager, setupManager.gameEntryPanel);

        menu.rewardsGroup.gameObject.AddComponent<Rewards>();
        menu.rouletteRewardsGroup.gameObject.AddComponent<RouletteRewards>();

        BuildRoulette(menu);

        GameObject shop = menu.shopGroup.gameObject;
        shop.AddComponent<ShopManager>();
        shop.AddComponent<ScrollRectSnapping>();
        UpgradeManager upgrades = shop.AddComponent<UpgradeManager>();
        foreach (string bar in new[] { "powerProgress", "powerProgressNext", "speedProgress", "speedProgressNext", "jumpProgress", "jumpProgressNext" })
        {
            ProgressBar pb = Child<ProgressBar>(bar, shop);
            // Each progress bar gets its own AudioSource with a 2 second clip. It is then stored
            // in the UpgradeManager field that has the bar's name.
            pb.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "upgrade", length = 2f };
            SetField(upgrades, bar, pb);
        }

        SelectorPartsManager selector = custom.AddComponent<SelectorPartsManager>();
        // Four character buttons, btnChar_0 to btnChar_3, go into the Custom screen.
        selector.btnChars = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            selector.btnChars[i] = Child<Button>("btnChar_" + i, custom);
        }

        // The render has no parent. PlayerSprites and RenderShop both point at this same object.
        GameObject render = CharacterRender("CharacterRender", null);
        render.AddComponent<PlayerSprites>().charRender = render;
        RenderShop renderShop = render.AddComponent<RenderShop>();
        renderShop.charRender = render;
        renderShop.toColor = new Color(0.3f, 0.3f, 0.3f, 1f);

        BuildTournament(menu);

        OptionsManager options = Make("OptionsManager").AddComponent<OptionsManager>();
        options.musicSlider = Child<Slider>("musicSlider", menu.optionsGroup.gameObject);
        options.fxSlider = Child<Slider>("fxSlider", menu.optionsGroup.gameObject);

        BuildMessages();
        BuildLoading();
        BuildTutorial();

        Make("BetaTest").AddComponent<BetaTest>();
        Make("IconPreview").AddComponent<IconPreview>().icons = new[] { new Sprite { name = "icon_preview" } };

        // FillAll runs last, after every object of the menu exists.
        FillAll();
    }

    private static GameObject Categories(GameObject canvas, string name, string mode, int count)
    {
        GameObject screen = Make(name, canvas, false);
        // Each categories screen gets its own CanvasGroup, even though the screen itself is not a
        // field of a CanvasGroup type.
        screen.AddComponent<CanvasGroup>();
        for (int c = 0; c < count; c++)
        {
            CategorySelector selector = Child<CategorySelector>("Category" + mode + "_" + c, screen);
            selector.category = c;
            selector.btnTables = new Button[3];
            for (int t = 0; t < 3; t++)
            {
                selector.btnTables[t] = Child<Button>("btn" + mode + "_" + c + "_" + (t + 1), selector.gameObject);
            }
        }
        return screen;
    }

    private static GameObject Counter(GameObject top, string name, out Text label)
    {
        GameObject group = Make(name + "Group", top);
        group.AddComponent<RectTransform>();
        // The out label is a child of the group, not of the top bar.
        label = Child<Text>(name + "Amount", group);
        return group;
    }

    /// <summary>A character render: one SpriteMeshInstance a part, each on its part's layer.</summary>
    private static GameObject CharacterRender(string name, GameObject parent)
    {
        GameObject render = Make(name, parent);
        // The six entries line up with RenderParts, as noted there.
        int[] layers = { HeadLayer, BodyLayer, ArmsLayer, ArmsLayer, LegsLayer, LegsLayer };
        for (int i = 0; i < RenderParts.Length; i++)
        {
            GameObject part = Make(RenderParts[i], render);
            part.layer = layers[i];
            part.AddComponent<SpriteMeshInstance>();
        }
        return render;
    }

    private static void BuildRoulette(MainMenuManager menu)
    {
        GameObject screen = menu.rouletteGroup.gameObject;

        // The wheel is rendered apart from the canvas and its screen controller stays active.
        GameObject world = Make("RouletteWorld");
        world.AddComponent<RouletteManager>();
        Roulette roulette = Make("RouletteWheel", world).AddComponent<Roulette>();
        // The rigidbody is kinematic, so physics does not move the wheel by itself.
        roulette.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        roulette.regularRouletteTrf = Make("Prizes", roulette.gameObject).transform;
        // There are eight prize labels under Prizes and eight Tope colliders directly under the
        // wheel.
        for (int i = 0; i < 8; i++)
        {
            Child<TextMesh>("Prize_" + i, roulette.regularRouletteTrf.gameObject);
            Child<Collider>("Tope_" + i, roulette.gameObject);
        }
        // Only the left prize display is flagged; the right one keeps the default.
        Child<RoulettePrizes>("PrizeLeft", world).isLeft = true;
        Child<RoulettePrizes>("PrizeRight", world);

        RouletteLights lights = Make("RouletteLights", world).AddComponent<RouletteLights>();
        lights.onLightsGroup = Make("OnLights", lights.gameObject);
        lights.offLightsGroup = Make("OffLights", lights.gameObject);
        // Each of the eight lights has an on sprite and an off sprite, held in two separate
        // groups.
        for (int i = 0; i < 8; i++)
        {
            Child<SpriteRenderer>("OnLight_" + i, lights.onLightsGroup);
            Child<SpriteRenderer>("OffLight_" + i, lights.offLightsGroup);
        }
        RouletteSounds sounds = Make("RouletteSounds", world).AddComponent<RouletteSounds>();
        sounds.gameObject.AddComponent<AudioSource>();

        GameObject controller = Make("RouletteScreen");
        RouletteUI ui = controller.AddComponent<RouletteUI>();
        ui.ticketsClock = controller.AddComponent<ClockManager>();
        // One purchase costs 25 HC and gives 3 tickets, and RoulettePurchasesManager below also
        // gets 3.
        ui.hcTicketsPrice = 25;
        ui.buyTicketsAmount = 3;
        ui.ticketsOptionsGroup = Child<CanvasGroup>("TicketsOptions", screen, false);
        GameObject options = ui.ticketsOptionsGroup.gameObject;
        ui.btnBuy = Child<Button>("btnBuy", options);
        ui.btnBuyLabel = Child<Text>("btnBuyLabel", options);
        ui.btnFreeTicket = Child<Button>("btnFreeTicket", options);
        ui.nextFreeTicketInfo = Child<Text>("nextFreeTicketInfo", options);
        Fill(ui, screen);

        // The bottom bar's roulette button opens the roulette panel.
        menu.btnRoulette.onClick.AddListener(ui.ShowPanel);
        AudioClip tick = new AudioClip { name = "tick", length = 0.1f };
        // No line here assigns btnSpin. This listener comes after Fill(ui, screen) above, so that
        // order must be kept. Each spin passes a 0.1 s tick clip to BeginOfTry.
        ui.btnSpin.onClick.AddListener(delegate { sounds.BeginOfTry(tick); });

        RoulettePurchasesManager purchases = screen.AddComponent<RoulettePurchasesManager>();
        purchases.ticketsAmount = 3;
        purchases.roulettePurchasesLocker = Make("RoulettePurchasesLocker", screen, false);
        // The locker is made hidden and then filled.
        Fill(purchases, purchases.roulettePurchasesLocker);
    }

    private static void BuildTournament(MainMenuManager menu)
    {
        GameObject screen = menu.tournGroup.gameObject;
        screen.AddComponent<TournamentManager>();
        TournamentAnimations animations = screen.AddComponent<TournamentAnimations>();
        TournamentCharacters characters = screen.AddComponent<TournamentCharacters>();

        GameObject renders = Make("TournamentRenders");
        // The bracket shrinks from eight characters to four and then two. Each of the eight
        // renders is drawn into a RawImage in round 1 through a texture that carries the render's
        // name.
        characters.charRenders = new GameObject[8];
        GameObject round1 = Round(screen, "Round1");
        for (int i = 0; i < 8; i++)
        {
            characters.charRenders[i] = CharacterRender("TournamentRender_" + i, renders);
            RawImage image = Child<RawImage>("TournamentChar_" + i, round1);
            image.texture = new Texture { name = "TournamentRender_" + i };
            animations.charsObjects.Add(image.gameObject);
        }
        GameObject round2 = Round(screen, "Round2");
        for (int i = 0; i < 4; i++)
        {
            animations.trfRoundTwo.Add(Child<RawImage>("RoundTwo_" + i, round2, false));
        }
        GameObject round3 = Round(screen, "Round3");
        for (int i = 0; i < 2; i++)
        {
            animations.trfRoundThree.Add(Child<RawImage>("RoundThree_" + i, round3, false));
        }
    }

    private static GameObject Round(GameObject screen, string name)
    {
        GameObject round = Make(name, screen);
        // All three rounds share the tween id CurrentMatch.
        round.AddComponent<DOTweenAnimation>().id = "CurrentMatch";
        return round;
    }

    private static void BuildMessages()
    {
        MessagesUI messages = Make("Messages").AddComponent<MessagesUI>();
        messages.messagesOnlyExitFrame = Make("MessagesOnlyExit", messages.gameObject, false);
        messages.titleLabel = Child<Text>("titleLabel", messages.messagesOnlyExitFrame);
        messages.infoLabel = Child<Text>("infoLabel", messages.messagesOnlyExitFrame);
        Button exit = Child<Button>("btnExitMessage", messages.messagesOnlyExitFrame);
        // The exit button hides only the exit-only frame.
        exit.onClick.AddListener(delegate { messages.messagesOnlyExitFrame.SetActive(false); });

        messages.messagesWithButtonsFrame = Make("MessagesWithButtons", messages.gameObject, false);
        Fill(messages, messages.messagesWithButtonsFrame);
        // As with btnSpin, btnCancel is set by no line here, so this listener must stay after the
        // Fill call above.
        messages.btnCancel.onClick.AddListener(delegate { messages.messagesWithButtonsFrame.SetActive(false); });
    }

    private static void BuildLoading()
    {
        GameObject loading = Make("LoadingController");
        loading.AddComponent<RectTransform>();
        loading.AddComponent<LoadingController>();
        // The Loading group is made as a hidden child of the controller.
        Child<CanvasGroup>("Loading", loading, false);
    }

    /// <summary>
    /// The tutorial is returned so that BuildMatch can give it to the game manager. The menu
    /// builder ignores the return value.
    /// </summary>
    private static TutorialManager BuildTutorial()
    {
        TutorialManager tutorial = Make("Tutorial").AddComponent<TutorialManager>();
        tutorial.dialogueObject = Child<CanvasGroup>("TutorialDialogue", tutorial.gameObject, false);
        Fill(tutorial, tutorial.dialogueObject.gameObject);
        return tutorial;
    }

    private static void BuildMatch()
    {
        // CheckSceneOrder is the first object made in the match scene.
        Make("CheckSceneOrder").AddComponent<CheckSceneOrder>();
        TutorialManager tutorial = BuildTutorial();

        GameManagerKF manager = Make("GameManager").AddComponent<GameManagerKF>();
        manager.gameObject.AddComponent<AudioSource>();
        manager.tutManager = tutorial;
        manager.confettiFX = Make("Confetti").transform;
        for (int i = 0; i < 3; i++)
        {
            // The three confetti objects start hidden under the Confetti transform.
            Make("Confetti_" + i, manager.confettiFX.gameObject, false);
        }
        // The goals mirror each other at x -8 and x 8, at the same height the characters start at.
        Make("GoalPlayer", null, true, -8f, 1.36f);
        Make("GoalCpu", null, true, 8f, 1.36f);

        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        ui.gameObject.AddComponent<AudioSource>();
        ui.loadingGroup = Child<CanvasGroup>("MatchLoading", ui.gameObject, false);
        ui.pauseGroup = Child<CanvasGroup>("PausePanel", ui.gameObject, false);
        ui.btnResume = Child<Button>("btnResume", ui.pauseGroup.gameObject);
        ui.btnExit = Child<Button>("btnExit", ui.pauseGroup.gameObject);
        ui.goalMessage = Make("goalMessage", ui.gameObject, false);
        ui.btnJump = Child<Button>("btnJump", ui.gameObject);
        ui.btnJump.gameObject.AddComponent<Image>();

        GameObject ground = Make("Ground", null, true, 0f, 0.36f);
        ground.tag = "Limits";
        // The Limits tag and the ground layer mark this as the floor, and the ground mask built in
        // Character points at the same layer.
        ground.layer = GroundLayer;
        // The box is 40 wide, so with no offset it spans x -20 to 20 and covers the goal zones at
        // x -18 and 18.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 0.5f);

        Shadow("ShadowPlayerOne");
        Shadow("ShadowPlayerTwo");
        // Each shadow's name is also its tag.
        Shadow("ShadowBall");
        Character("Player", "Player", -8f, false);
        // The CPU is tagged Player2 and starts at x 8, mirroring the player at x -8.
        Character("Cpu", "Player2", 8f, true);

        GameObject ball = Make("Ball", null, true, 0f, 3.4f);
        ball.tag = "Ball";
        ball.layer = BallLayer;
        Child<SpriteRenderer>("BallEffect", ball);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<TrailRenderer>();
        ball.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        // The hit effect is a hidden top-level object, not a child of the ball, so it does not
        // follow the ball.
        ball.AddComponent<BallKF>().fx = Make("BallHitFx", null, false);

        GoalZone("GoalZonePlayer1", "GoalPlayer1", -18f);
        GoalZone("GoalZonePlayer2", "GoalPlayer2", 18f);
        // HaveToJump sits at (6, 3) with a box collider.
        Make("HaveToJump", null, true, 6f, 3f).AddComponent<HaveToJump>().gameObject.AddComponent<BoxCollider2D>();

        GoalKeeper left = Make("GoalKeeperLeft", null, true, -17f, 2f).AddComponent<GoalKeeper>();
        GoalKeeper right = Make("GoalKeeperRight", null, true, 17f, 2f).AddComponent<GoalKeeper>();
        foreach (GoalKeeper keeper in new[] { left, right })
        {
            keeper.lowerPosition = 1f;
            keeper.higherPosition = 4f;
            // Both keepers move between 1 and 4. Their speeds have opposite signs: +2 on the left
            // and -2 on the right.
            keeper.speed = keeper == left ? 2f : -2f;
        }

        GameObject camera = Make("MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>();

        AmbientCrowd crowd = Make("Crowd").AddComponent<AmbientCrowd>();
        crowd.gmkf = manager;
        crowd.goalAudioSource = Child<AudioSource>("CrowdGoal", crowd.gameObject);
        // The goal clip is 2 s long, and each of the three random crowd sources gets its own 3 s
        // clip.
        crowd.goalAudioSource.clip = new AudioClip { name = "goal", length = 2f };
        crowd.rndSources = new AudioSource[3];
        for (int i = 0; i < 3; i++)
        {
            crowd.rndSources[i] = Child<AudioSource>("CrowdSound_" + i, crowd.gameObject);
            crowd.rndSources[i].clip = new AudioClip { name = "crowd_" + i, length = 3f };
        }

        OtherElementsManager others = Make("OtherElements").AddComponent<OtherElementsManager>();
        others.tornadoFxObject = Child<ParticleSystem>("Tornado", others.gameObject).gameObject;
        others.tornadoEffector = Child<AreaEffector2D>("TornadoEffector", others.gameObject, false).gameObject;
        // The tornado effector starts hidden with a force magnitude of 20.
        others.tornadoEffector.GetComponent<AreaEffector2D>().forceMagnitude = 20f;
        others.stoppers = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            others.stoppers[i] = Make("Stopper_" + i, others.gameObject, false);
        }

        WeatherFXManager weather = Make("Weather").AddComponent<WeatherFXManager>();
        // The effect probability is 50, and the three weather objects start hidden.
        weather.fxProbability = 50;
        weather.weatherObjects = new[] { Make("Rain", weather.gameObject, false), Make("Snow", weather.gameObject, false), Make("Fog", weather.gameObject, false) };

        MagicEvent magic = Make("Crossbar", null, true, 18f, 4f).AddComponent<MagicEvent>();
        magic.gameObject.AddComponent<BoxCollider2D>();
        GameObject crossbarFx = Make("CrossbarFx", null, false);
        foreach (string handler in new[] { "OnEnableThis", "OnDisableThis", "OnAwakeThis", "OnStartThis", "OnCollisionEnter2DThis", "OnCollisionExit2DThis", "OnCollisionEnterThis", "OnCollisionExitThis" })
        {
            // Every handler field, found by name, gets a new EventHandler. Only after that is a
            // listener added to OnCollisionEnter2DThis.
            SetField(magic, handler, new MagicEvent.EventHandler());
        }
        // A 2D collision with the crossbar shows CrossbarFx.
        magic.OnCollisionEnter2DThis.AddListener(delegate { crossbarFx.SetActive(true); });

        // The match builds its own loading controller, separate from the menu's. FillAll again
        // runs last.
        BuildLoading();
        FillAll();
    }

    private static void Shadow(string tag)
    {
        Make(tag, null, true, 0f, 0.1f).tag = tag;
    }

    private static void Character(string name, string tag, float x, bool isCpu)
    {
        GameObject character = Make(name, null, true, x, 1.36f);
        character.tag = tag;
        // The CPU is mirrored with an x scale of -1, and its m_FacingRight below is set to match.
        // The mirror also flips the x of its children, such as FeetTrigger.
        character.transform.localScale = new Vector3(isCpu ? -1f : 1f, 1f, 1f);
        CharacterAction action = character.AddComponent<CharacterAction>();
        PlatformerCharacter2D platformer = character.AddComponent<PlatformerCharacter2D>();
        character.AddComponent<Rigidbody2D>();
        character.AddComponent<AudioSource>();
        action.isCpu = isCpu;
        action.minPosition = 1.6f;
        action.maxPosition = 17f;
        action.arrowObj = Make("Arrow", character, false).transform;
        action.hitFx = Make("HitFx", character, false);
        action.groundFx = Make("GroundFx", null, false);
        platformer.m_FacingRight = !isCpu;
        platformer.k_HeadRadius = 0.5f;
        platformer.k_FeetRadius = 0.6f;
        // The ground and ball masks are built from the same layer constants that the Ground and
        // Ball objects use, and are cast to LayerMask to fit the fields.
        SetField(platformer, "m_WhatIsGround", (LayerMask)(1 << GroundLayer));
        SetField(platformer, "m_WhatIsBall", (LayerMask)(1 << BallLayer));

        // The ground and ceiling checks sit 1 unit below and 1 unit above the character's origin.
        Make("GroundCheck", character, true, 0f, -1f);
        Make("CeilingCheck", character, true, 0f, 1f);
        Make("MidBodyCheck", character);
        Make("Head", character, true, 0f, 0.8f).AddComponent<Head>().gameObject.AddComponent<Collider>();
        Make("Body", character);
        Make("CanShoot", character);
        // The feet trigger sits 0.5 ahead of and 0.8 below the origin, on the side the character
        // faces because of the scale.
        ShootTrigger feet = Make("FeetTrigger", character, true, 0.5f, -0.8f).AddComponent<ShootTrigger>();
        feet.gameObject.AddComponent<BoxCollider2D>();
        Make("Bones", character).AddComponent<Animator>();
    }

    private static void GoalZone(string name, string tag, float x)
    {
        GameObject zone = Make(name, null, true, x, 2f);
        zone.tag = tag;
        // The zone is centred at y 2 and is 4 tall, so it spans y 0 to 4.
        zone.AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
        zone.AddComponent<GoalZones>();
        Make("GoalFx", zone, false);
    }
}
