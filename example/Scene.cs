// The engine's part that Unity's editor and player would do: builds scene 0 in code (every object,
// component and link the game's scripts read, with blank placeholders for sprites, materials and
// clips), registers that builder for reloads, and turns a player's taps into button clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Start, Click and Screen are what Program calls. Every other member only serves BuildScene, which
/// the engine runs again each time scene 0 loads, so each load rebuilds every object and link from
/// scratch.
/// </summary>
public static class Game
{
    /// <summary>
    /// These names line up with Colours and with the "RGB" letters the builders use for object
    /// names, so ball id 0, 1 or 2 picks the same entry in all three.
    /// </summary>
    static readonly string[] ColourNames = { "red", "green", "blue" };
    static readonly Color[] Colours = { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.8f, 0.3f), new Color(0.2f, 0.4f, 1f) };
    /// <summary>
    /// This is reassigned by every BuildScene. Its object is inactive, so everything under it is a
    /// template that never wakes, and only copies of it take part in play.
    /// </summary>
    static Transform prefabs;

    /// <summary>Registers scene 0, loads it and runs its first frame: the home screen.</summary>
    public static void Start()
    {
        // The builder must be registered before LoadScene, which looks scene 0 up in the engine's
        // table of builders.
        EngineHost.RegisterScene(0, BuildScene);
        EngineHost.LoadScene(0);
        // Start messages are only sent from a frame step, so this frame is what lets the scripts
        // set up the home screen.
        EngineHost.Step();
    }

    /// <summary>The player taps the active button of that name; one frame runs.</summary>
    public static bool Click(string name)
    {
        // Matching is by exact name, in creation order, among buttons whose whole parent chain is
        // active. For example, "Skin3" exists once in each of the three skin panels, so only the
        // copy in the open panel is found. If several were active, the earliest made would win,
        // and RestartButton is not found until a script shows it.
        var go = EngineHost.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null);
        if (go == null)
        {
            Console.WriteLine("no active button " + name);
            return false;
        }
        // Handlers such as OnClickSkin, shared by all 45 skin buttons, are called with no
        // argument. The selection set just before the call is what records which button was
        // tapped, and Press clears it again.
        EventSystem.current.SetSelectedGameObject(go);
        go.GetComponent<Button>().onClick.Invoke();
        // The handler's effects settle in this frame: new scripts start, and destroys and any
        // scene load it queued run at the frame's end.
        EngineHost.Step();
        return true;
    }

    /// <summary>
    /// For example, 100 gives "rainbow", 1 gives "green", and 7 or -1 give "id 7" and "id -1".
    /// </summary>
    public static string Colour(int id) => id == 100 ? "rainbow" : id >= 0 && id < 3 ? ColourNames[id] : "id " + id;

    /// <summary>What the player sees: the active panels, every active text, the marks, then the field.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        var live = EngineHost.Objects.Where(o => o.activeInHierarchy).ToList();
        // Panels are the canvas's direct children, judged by their own active flag.
        // ContinuesLevelHolder is built active there, so it is listed like a panel, while the
        // always-active BlackTransition is left out by name.
        var canvas = GameObject.Find("Canvas").transform;
        sb.AppendLine("panels: " + string.Join(", ", Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild)
            .Where(t => t.gameObject.activeSelf && t.name != "BlackTransition").Select(t => t.name)));
        // A Text is read before a TextMesh, and objects with neither, or with empty text, are
        // dropped.
        var texts = live.Select(go => (go.name, text: go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text))
            .Where(t => !string.IsNullOrEmpty(t.text));
        // Objects sharing a name share one line, their texts joined in creation order, with line
        // breaks turned into spaces so each entry stays on one output line.
        foreach (var group in texts.GroupBy(t => t.name))
            sb.AppendLine($"  {group.Key}: {string.Join(" | ", group.Select(t => t.text.Replace("\n", " ")))}");
        // Each mark is reported by its parent's name. A visible Lock on skin button 3 prints
        // "lock: Skin3", and the trajectory's Dot1 to Dot20 do not match "Dot".
        foreach (var mark in new[] { "New", "Check", "Lock", "Dot", "Badge" })
        {
            var owners = live.Where(o => o.name == mark).Select(o => o.transform.parent.name).ToList();
            if (owners.Count > 0) sb.AppendLine($"  {mark.ToLower()}: {string.Join(" ", owners)}");
        }
        // Only the three skin-shop tabs are built with a Toggle, so this line shows which tab is
        // on.
        var toggled = live.Where(o => o.GetComponent<Toggle>()?.isOn == true).Select(o => o.name).ToList();
        if (toggled.Count > 0) sb.AppendLine("  on: " + string.Join(" ", toggled));
        var ballManager = GameObject.Find("BallManager")?.GetComponent<BallManager>();
        // Without a BallManager or with an empty chain, the output stops after the interface part,
        // as on the home screen.
        if (ballManager == null || ballManager.balls.Count == 0) return sb.ToString();
        sb.AppendLine($"chain: {ballManager.balls.Count} balls, front first");
        for (int i = 0; i < ballManager.balls.Count; i++)
        {
            var ball = ballManager.balls[i];
            // Bomb is tested first, so a ball that has both flags prints only " bomb".
            string power = ball.isWithBomb ? " bomb" : ball.isWithTime ? " time" : "";
            // The index is right-aligned in 2 characters, the colour left-aligned in 7 and the
            // track index right-aligned in 5, so the columns line up.
            sb.AppendLine($"  {i,2} {Colour(ball.id),-7} track {ball.trackIndex,5} at {Pixel(ball.transform.position)}{power}");
        }
        var cannon = GameObject.Find("BulletManager").GetComponent<BulletManager>().bullet;
        // The line is skipped when the BulletManager holds no bullet.
        if (cannon) sb.AppendLine("cannon: " + Colour(cannon.GetComponent<BallController>().id));
        // Only active shots whose BulletController reports it is shooting are listed as in flight.
        foreach (var shot in live.Select(o => o.GetComponent<BulletController>()).Where(b => b != null && b.isShooting))
            sb.AppendLine($"in flight: {Colour(shot.GetComponent<BallController>().id)} at {Pixel(shot.transform.position)}");
        return sb.ToString();
    }

    static string Pixel(Vector3 world)
    {
        // Screen points have their origin at the bottom left, the same frame that press X Y uses,
        // so a printed position can be typed back as a press.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        // Math.Round rounds halves to even: 540.5 gives 540 and 541.5 gives 542.
        return $"{Math.Round(p.x)} {Math.Round(p.y)}";
    }

    // ---- building blocks ----
    static GameObject Make(string name, Transform parent = null, bool active = true, params Type[] types)
    {
        var go = new GameObject(name, types);
        // Passing false keeps local values, so the child sits at local zero under its parent.
        if (parent != null) go.transform.SetParent(parent, false);
        // While a scene is being built, activation changes wake nothing, so nothing runs until
        // LoadNow's pass after the build.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// RectTransform goes first in the type list, so the object is made with it in place of a plain
    /// Transform.
    /// </summary>
    static GameObject Ui(string name, Transform parent, bool active = true, params Type[] types) =>
        Make(name, parent, active, types.Prepend(typeof(RectTransform)).ToArray());

    /// <summary>
    /// Each call makes its own texture and sprite, so no two sprite fields share an object. For
    /// example, soundOnSprite and soundOffSprite differ only by reference.
    /// </summary>
    static Sprite Blank() => new Sprite(new Texture2D(64, 64));

    /// <summary>
    /// With a key, a TextLocalization carrying it is added. Without one, the text starts blank for
    /// scripts to fill.
    /// </summary>
    static Text Label(string name, Transform parent, string key = null)
    {
        var text = Ui(name, parent).AddComponent<Text>();
        if (key != null) text.gameObject.AddComponent<TextLocalization>().keyString = key;
        return text;
    }

    static GameObject Button(string name, Transform parent, UnityAction onClick, string key = null, bool active = true)
    {
        // The active flag is passed through so a button can start hidden, as RestartButton does.
        var go = Ui(name, parent, active, typeof(Image), typeof(Button));
        go.GetComponent<Image>().sprite = Blank();
        go.GetComponent<Button>().onClick.AddListener(onClick);
        // The label is a child named after the button plus "Label", for example PlayButtonLabel.
        if (key != null) Label(name + "Label", go.transform, key);
        return go;
    }

    static RectTransform Bar(string name, Transform parent)
    {
        var bar = Ui(name, parent).GetComponent<RectTransform>();
        // Every bar gets the same fixed 400 by 40 size, so code reading its rect sees a non-zero
        // width.
        bar.sizeDelta = new Vector2(400, 40);
        return bar;
    }

    static GameObject Picture(string name, Transform parent)
    {
        var go = Make(name, parent);
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        return go;
    }

    static GameObject Effect(string name, float life = 0)
    {
        // Effects are templates under the inactive prefabs root.
        var go = Make(name, prefabs, true, typeof(ParticleSystem));
        // A positive life adds an ObjectDestroyer with that delay; the default of 0 adds none, as
        // for TrackParticle, Fever1 and FrameParticle.
        if (life > 0) go.AddComponent<ObjectDestroyer>().delay = life;
        return go;
    }

    /// <summary>A ball tagged Ball, with its colour and a trigger sphere as wide as a track step of 125 points.</summary>
    static GameObject Ball(string name, int id, Color colour, params Type[] types)
    {
        var go = Make(name, prefabs, true, types);
        // Copies keep the tag, since cloning copies tag and layer.
        go.tag = "Ball";
        var ball = go.AddComponent<BallController>();
        (ball.id, ball.color) = (id, colour);
        var collider = go.AddComponent<SphereCollider>();
        (collider.isTrigger, collider.radius) = (true, 0.25f);
        return go;
    }

    static GameObject ChainBall(string name, int id, Color colour)
    {
        var go = Ball(name, id, colour);
        // Chain balls get a child picture named Ball; shots get none.
        Picture("Ball", go.transform);
        return go;
    }

    static GameObject Shot(string name, int id, Color colour)
    {
        // The shot's own components are created with the object, ahead of the BallController and
        // collider that Ball adds afterwards.
        var go = Ball(name, id, colour, typeof(BulletController), typeof(Rigidbody), typeof(TrailRenderer));
        // Only shots get a PhysicMaterial on their collider.
        go.GetComponent<SphereCollider>().material = new PhysicMaterial();
        return go;
    }

    static GameObject PowerUpPrefab(string name, AudioClip timeClip)
    {
        // Both power-up templates are built alike and given the same time clip. They differ only
        // in name and in their slot in comboBar.powerUps.
        var go = Make(name, prefabs, true, typeof(AudioSource), typeof(Animator));
        go.AddComponent<PowerUp>().timeClip = timeClip;
        Make("Shockwave", go.transform);
        Picture("PowerUpSprite", go.transform);
        // CrackSprite sits one level deeper, under a Crack object.
        Picture("CrackSprite", Make("Crack", go.transform).transform);
        return go;
    }

    /// <summary>
    /// Panels start hidden unless asked otherwise; HomePanel is the only one built active, so it
    /// alone shows after loading.
    /// </summary>
    static T Panel<T>(string name, Transform canvas, bool active = false) where T : Component =>
        Ui(name, canvas, active).AddComponent<T>();

    // ---- scene 0 ----
    static void BuildScene()
    {
        // The root is never parented and never activated. On a reload, LoadNow destroys it with
        // the other root objects before this line makes a fresh one.
        prefabs = Make("Prefabs", null, false).transform;
        // A clip here is only an empty AudioClip carrying a name.
        AudioClip Clip(string name) => new AudioClip { name = name };

        // Camera, looking straight down on the field, with the walls that missed shots bounce off.
        var camera = Make("Main Camera", null, true, typeof(Camera));
        // The MainCamera tag is what makes this Camera.main, which Pixel relies on.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(10, 10, 10.9f);
        // A 90 degree turn about x points the camera's forward axis at world -y, and its local y
        // at world +z.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        // 5.2 is the half-height of the view in world units.
        camera.GetComponent<Camera>().orthographicSize = 5.2f;
        var sizeControl = camera.AddComponent<CameraSizeControl>();
        // On a long screen the half-height follows the width at the screen's aspect. For example,
        // 1080 by 2340 gives 2.925 / 1080 × 2340 = 6.3375; otherwise it stays 5.2.
        float halfWidth = 2.925f, halfHeight = CameraSizeControl.IsLongScreen() ? halfWidth / UnityEngine.Screen.width * UnityEngine.Screen.height : 5.2f;
        // x and y pick the side (left, right, bottom, top), and a 1 in w or h marks the thin axis
        // of that wall.
        foreach (var (x, y, w, h) in new[] { (-1, 0, 1, 2), (1, 0, 1, 2), (0, -1, 2, 1), (0, 1, 2, 1) })
        {
            var wall = Make("Wall", camera.transform).AddComponent<BoxCollider>();
            // Centres sit half a unit beyond each edge, so a wall's inner face lies on the edge:
            // the left wall at -3.425 with thickness 1 has its face at -2.925. A local z of 10 is
            // ten units along the view, at world height 0.
            wall.transform.localPosition = new Vector3(x * (halfWidth + 0.5f), y * (halfHeight + 0.5f), 10);
            // The long side spans the full view plus 2, so walls overlap at the corners (7.85 wide
            // when halfWidth is 2.925).
            wall.size = new Vector3(w == 1 ? 1 : 2 * halfWidth + 2, h == 1 ? 1 : 2 * halfHeight + 2, 4);
        }

        var roadManager = Make("RoadManager").AddComponent<RoadManager>();
        // Fourteen road templates, the same count as the fourteen road sprites given to
        // NewRoadPopup further down.
        for (int i = 0; i < 14; i++) roadManager.roads.Add(Picture("Road" + i, prefabs));
        roadManager.trackParticlePref = Effect("TrackParticle");
        roadManager.trackHolePref = Picture("TrackHole", prefabs);
        roadManager.test = Picture("TestMarker", prefabs);

        var sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.efxSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.bgClip = Clip("bg");
        sound.shootClip = Clip("shoot");
        sound.dieClip = Clip("die");
        sound.betweenClip = Clip("between");
        // Seven combo clips, named combo0 to combo6.
        sound.comboClips = Enumerable.Range(0, 7).Select(i => Clip("combo" + i)).ToArray();
        sound.explodeClip = Clip("explode");
        sound.levelCompleteClip = Clip("levelComplete");
        sound.rollingClip = Clip("rolling");
        sound.achievementClip = Clip("achievement");

        // The manager scripts share one object. GameManager is added on its own so its component
        // comes straight back, and the others are fetched with GetComponent.
        var managers = Make("GameManager", null, true, typeof(PanelManager), typeof(ScoreManager), typeof(SocialManager),
            typeof(Constants), typeof(AdsManager), typeof(Purchaser));
        var gameManager = managers.AddComponent<GameManager>();
        var panels = managers.GetComponent<PanelManager>();
        var scores = managers.GetComponent<ScoreManager>();
        var social = managers.GetComponent<SocialManager>();
        var purchaser = managers.GetComponent<Purchaser>();

        // Skins: fifteen walls, frames and ball colours; the chain balls of skin 0 are the defaults.
        var skinManager = Make("SkinManager").AddComponent<SkinManager>();
        skinManager.boomMaterialR = new Material();
        skinManager.boomMaterialG = new Material();
        skinManager.boomMaterialB = new Material();
        // Fifteen skins, matching the fifteen skin buttons built in each shop panel.
        for (int i = 0; i < 15; i++)
        {
            var wall = Picture("Wall" + i, prefabs);
            // Each skin wall is centred under the camera, one unit below the height-0 plane where
            // the colliders sit.
            wall.transform.position = new Vector3(10, -1, 10.9f);
            skinManager.walls.Add(wall);
            skinManager.frames.Add(Picture("Frame" + i, prefabs));
            // Balls go in skin order, three per skin: skin i's red, green and blue are at 3i, 3i+1
            // and 3i+2. For example, balls[8] is Ball2B.
            for (int c = 0; c < 3; c++) skinManager.balls.Add(ChainBall("Ball" + i + "RGB"[c], c, Colours[c]));
        }

        var ballManager = Make("BallManager", null, true, typeof(DataCounter)).AddComponent<BallManager>();
        var dataCounter = ballManager.GetComponent<DataCounter>();
        // The first three are skin 0's balls, so ballPrefabs[i].id equals i for i below 3, and
        // index 3 is the rainbow ball with id 100.
        ballManager.ballPrefabs = skinManager.balls.Take(3).Append(ChainBall("BallRainbow", 100, Color.white)).ToArray();
        // These burst effects all remove themselves after one second.
        ballManager.bombBoomParticle = Effect("BombBoom", 1);
        ballManager.boomParticleR = Effect("BoomRed", 1);
        ballManager.boomParticleG = Effect("BoomGreen", 1);
        ballManager.boomParticleB = Effect("BoomBlue", 1);
        ballManager.boomParticleRainbow = Effect("BoomRainbow", 1);
        ballManager.feverBoom = Effect("FeverBoom", 1);
        ballManager.comboGlow = Make("ComboGlow", prefabs, true, typeof(MeshRenderer));
        // ComboGlow is built by hand, not through Effect, but is given the same one-second
        // removal.
        ballManager.comboGlow.AddComponent<ObjectDestroyer>().delay = 1;
        ballManager.comboEffect = Make("ComboEffect", prefabs);
        ballManager.comboEffect.AddComponent<ComboEffect>();
        Make("Glow", Make("Sphere", ballManager.comboEffect.transform, true, typeof(MeshRenderer)).transform, true, typeof(MeshRenderer));
        // ComboScore is an interface object kept under the prefabs root, not under the canvas.
        ballManager.comboScore = Ui("ComboScore", prefabs);
        ballManager.comboScore.AddComponent<ObjectDestroyer>().delay = 1;
        Ui("ComboText", ballManager.comboScore.transform, true, typeof(Text), typeof(Outline));

        var bulletManager = Make("BulletManager").AddComponent<BulletManager>();
        // Shots follow the same index order as ballPrefabs, red, green, blue, then rainbow. They
        // are fresh objects, not the skin balls.
        bulletManager.bulletPrefabs = Enumerable.Range(0, 3).Select(c => Shot("Shot" + "RGB"[c], c, Colours[c]))
            .Append(Shot("ShotRainbow", 100, Color.white)).ToArray();
        // The trajectory is a child of the live BulletManager, not a template, so it and its 20
        // dots exist in the scene from the start.
        bulletManager.trajectory = Make("Trajectory", bulletManager.transform).transform;
        Make("PreviewBall", Make("Preview", bulletManager.trajectory).transform);
        for (int i = 1; i <= 20; i++) Picture("Dot" + i, bulletManager.trajectory);
        bulletManager.rainBow = Make("RainbowModel", prefabs, true, typeof(SpriteRenderer), typeof(Animator));

        var feverMode = Make("FeverMode").AddComponent<FeverMode>();
        var feverProgress = Make("FeverProgress", feverMode.transform);
        Picture("FeverStep1", feverProgress.transform);
        Picture("FeverStep2", feverProgress.transform);
        Ui("FeverFill", Make("FeverBar", feverMode.transform).transform, true, typeof(Image));
        feverMode.fever1Pref = Effect("Fever1");
        feverMode.frameParticlePref = Effect("FrameParticle");

        // A SpriteMask is created along with the ComboBar's object.
        var comboBar = Make("ComboBar", null, true, typeof(SpriteMask)).AddComponent<ComboBar>();
        var timeClip = Clip("time");
        // Index 0 is the bomb power-up and index 1 the time power-up.
        comboBar.powerUps = new[] { PowerUpPrefab("BombPowerUp", timeClip), PowerUpPrefab("TimePowerUp", timeClip) };
        comboBar.comboNumberEndlessText = Make("ComboCount", comboBar.transform, true, typeof(MeshRenderer)).AddComponent<TextMesh>();
        comboBar.comboBarTimeBomb = Picture("ComboBarTimeBomb", comboBar.transform);

        var bonusProgress = Make("BonusProgress", null, true, typeof(MeshRenderer)).AddComponent<BonusProgress>();
        // The TextMesh shares the BonusProgress object, after the MeshRenderer it was created
        // with.
        bonusProgress.textMesh = bonusProgress.gameObject.AddComponent<TextMesh>();

        var gate = Make("Gate").AddComponent<GateController>();
        Picture("GateDoor", gate.transform);
        // Tip is built inactive, so its TipController gets no Awake until something activates the
        // object.
        var tip = Make("Tip", null, false);
        tip.AddComponent<TipController>();
        // Click and Press reach this object through EventSystem.current.
        Make("EventSystem", null, true, typeof(EventSystem));

        // The canvas and its panels.
        var canvas = Ui("Canvas", null, true, typeof(Canvas), typeof(CanvasScaler), typeof(CanvasScalerControl)).transform;
        ((RectTransform)canvas).sizeDelta = new Vector2(1080, 1920);
        // A match of 1 makes the canvas scale by screen height alone.
        canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;

        // The HUD starts hidden, and with it the score, the level bar and the pause button.
        var hud = Ui("HUD", canvas, false).transform;
        var scoreText = Label("ScoreText", hud);
        scoreText.text = "0";
        scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -150);
        scoreText.gameObject.AddComponent<PosY>().y = -180;
        // LevelProgress sits two levels inside the HUD, so it stays inactive until the HUD is
        // shown.
        var levelProgress = Ui("LevelProgress", Ui("LevelBar", hud).transform).AddComponent<LevelProgress>();
        levelProgress.progressBarIndicator = Bar("LevelIndicator", levelProgress.transform);
        levelProgress.levelNumberText = Label("LevelText", levelProgress.transform);
        Button("PauseButton", hud, gameManager.Pause);

        var home = Panel<HomePanel>("HomePanel", canvas, true);
        home.bestScoreText = Label("HomeBest", home.transform);
        // The play button's label comes from the TapToPlay key through its child PlayButtonLabel.
        Button("PlayButton", home.transform, gameManager.PlayEndless, Localization.TapToPlay);
        Button("SettingsButton", home.transform, home.OnClickSettingsButton);
        home.noAdsButton = Button("NoAdsButton", home.transform, purchaser.OnClickNoAdsButton);
        Button("RestoreButton", home.transform, purchaser.OnClickRestorePurchaseButton);
        // Without a key, this button gets no automatic label; SkinsLabel is added by hand next to
        // its Dot.
        var skinsButton = Button("SkinsButton", home.transform, panels.ShowSkinShop);
        Picture("Dot", skinsButton.transform);
        Label("SkinsLabel", skinsButton.transform, Localization.Skins);
        var skinShopButton = skinsButton.AddComponent<SkinShopButton>();
        skinShopButton.onHome = true;
        skinShopButton.sprite1 = Blank();
        skinShopButton.sprite2 = Blank();
        // Its ChallengesButton script is added only in the linking step at the end, once the
        // ChallengeManager exists.
        var challengesButton = Button("ChallengesButton", home.transform, panels.ShowChallengePanel);
        Picture("Dot", challengesButton.transform);
        Label("ChallengesLabel", challengesButton.transform, Localization.Challenges);
        Button("LeaderboardButton", home.transform, social.ShowLeaderboard);

        var gameOver = Panel<GameOverManager>("GameOverPanel", canvas);
        gameOver.scoreText = Label("GameOverScore", gameOver.transform);
        gameOver.bestScoreText = Label("GameOverBest", gameOver.transform);
        gameOver.levelNumberText = Label("GameOverLevel", gameOver.transform);
        // The restart button starts inactive, so Click cannot reach it until a script shows it.
        gameOver.restartButton = Button("RestartButton", gameOver.transform, gameOver.OnClickRestartButton, Localization.TapToRestart, false);
        Button("ShareButton", gameOver.transform, social.Share);
        gameOver.levelProgress = levelProgress;

        var revive = Panel<RevivePanel>("RevivePanel", canvas);
        // The revive panel's Animator is given one event, at 5 s, naming
        // OnReviveAnimationComplete.
        revive.gameObject.AddComponent<Animator>().events.Add((5f, "OnReviveAnimationComplete"));
        Label("ReviveTitle", revive.transform, Localization.Revive);
        Button("ReviveButton", revive.transform, revive.OnClickReviveButton);
        Button("TapToSkip", revive.transform, revive.OnClickTapToSkip, Localization.TapToSkip);

        var pause = Panel<PausePopup>("PausePopup", canvas);
        Label("PauseTitle", pause.transform, Localization.Pause);
        Button("ResumeButton", pause.transform, pause.OnClickPlay);

        var settings = Panel<SettingsPopup>("SettingsPopup", canvas);
        Label("SettingsTitle", settings.transform, Localization.Settings);
        settings.soundOnSprite = Blank();
        settings.soundOffSprite = Blank();
        // The Image of the sound button is kept, not the button, so its sprite can be swapped
        // between the on and off sprites.
        settings.soundButton = Button("SoundButton", settings.transform, settings.OnClickSoundsButton).GetComponent<Image>();
        settings.gdprSettingsButton = Button("GDPRButton", settings.transform, settings.OnClickGDPRSettingsButton);
        Button("SettingsCloseButton", settings.transform, settings.OnClickCloseButton);

        var skinShop = Panel<SkinShop>("SkinShop", canvas);
        Label("SkinsTitle", skinShop.transform, Localization.Skins);
        // Select's index gives each listener its own value, 0 for balls, 1 for walls and 2 for
        // frames. ToArray builds the tabs once, here; the lazy query alone would build them again
        // on each pass.
        var tabs = new[] { ("Balls", Localization.Balls), ("Walls", Localization.Walls), ("Frames", Localization.Frames) }.Select((tab, index) =>
        {
            var go = Button(tab.Item1 + "Tab", skinShop.transform, () => skinShop.OnClickTab(index));
            go.AddComponent<Toggle>();
            Picture(tab.Item1 + "TabIcon", go.transform);
            Label(tab.Item1 + "TabLabel", go.transform, tab.Item2);
            Picture("Badge", go.transform);
            return go;
        }).ToArray();
        var skinPanels = new GameObject[3];
        // Each panel gets buttons named Skin0 to Skin14, the same names in all three panels.
        for (int type = 0; type < 3; type++)
        {
            skinPanels[type] = Ui(new[] { "BallsPanel", "WallsPanel", "FramesPanel" }[type], skinShop.transform);
            var content = Ui("Content", Ui("Scroll", skinPanels[type].transform).transform).transform;
            for (int i = 0; i < 15; i++)
            {
                var button = Button("Skin" + i, content, skinShop.OnClickSkin);
                // The loop index is cast straight to SkinShop.SkinTypes, so the panel order here
                // is tied to that enum's values.
                button.AddComponent<SkinButton>().skinType = (SkinShop.SkinTypes)type;
                // Every skin button starts with all three marks active.
                foreach (var mark in new[] { "Lock", "New", "Check" }) Picture(mark, button.transform);
            }
        }
        (skinShop.ballsTab, skinShop.bgsTab, skinShop.framesTab) = (tabs[0], tabs[1], tabs[2]);
        (skinShop.ballsPanel, skinShop.bgsPanel, skinShop.framesPanel) = (skinPanels[0], skinPanels[1], skinPanels[2]);
        skinShop.skinProgressIndicator = Bar("SkinProgress", skinShop.transform);
        skinShop.skinProgressText = Label("SkinProgressText", skinShop.transform);
        Button("BackButton", skinShop.transform, skinShop.OnClickBackButton);

        var skinInfo = Panel<SkinInfo>("SkinInfoPopup", canvas);
        // The 400 by 400 holder, with a LayoutElement, fixes the area the skin image sits in.
        var imageHolder = Ui("SkinImageHolder", skinInfo.transform, true, typeof(LayoutElement));
        imageHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
        skinInfo.skinImage = Ui("SkinImage", imageHolder.transform, true, typeof(Image)).GetComponent<Image>();
        skinInfo.infoTitleText = Label("SkinInfoTitle", skinInfo.transform);
        skinInfo.infoText = Label("SkinInfoText", skinInfo.transform);
        // The indicator and its text are children of progress, so hiding progress hides both.
        skinInfo.progress = Ui("SkinInfoProgress", skinInfo.transform);
        skinInfo.progressIndicator = Bar("SkinInfoIndicator", skinInfo.progress.transform);
        skinInfo.progressText = Label("SkinInfoProgressText", skinInfo.progress.transform);
        Button("SkinInfoOkButton", skinInfo.transform, skinInfo.OnClickOkButton);
        skinShop.skinInfo = skinInfo;

        var challenges = Panel<ChallengeManager>("ChallengePanel", canvas);
        Label("ChallengesTitle", challenges.transform, Localization.Challenges);
        challenges.scrollPanel = Ui("ChallengeScroll", challenges.transform);
        var list = Ui("Content", Ui("Viewport", challenges.scrollPanel.transform).transform).transform;
        // Challenges are numbered from 1 to 30, unlike skins, which start at 0.
        for (int i = 1; i <= 30; i++)
        {
            var button = Button("Challenge" + i, list, challenges.OnClickChallenge);
            button.AddComponent<ChallengeButton>();
            Label("Number", button.transform);
            Picture("New", button.transform);
            Picture("Check", button.transform);
        }
        challenges.progressIndicator = Bar("ChallengeProgress", challenges.transform);
        challenges.progressText = Label("ChallengeProgressText", challenges.transform);
        Button("ChallengeCloseButton", challenges.transform, challenges.OnClickCloseButton);

        var popup = Panel<ChallengePopup>("ChallengePopup", canvas);
        popup.titleText = Label("ChallengeTitle", popup.transform);
        popup.infoText = Label("ChallengeGoal", popup.transform);
        // The popup's buttonText is the label inside StartButton.
        popup.buttonText = Label("StartLabel", Button("StartButton", popup.transform, popup.OnClickStartButton).transform);
        Button("PopupCloseButton", popup.transform, popup.OnClickCloseButton);
        (popup.levelProgress, popup.gameManager, popup.challengeManager, popup.roadManager) = (levelProgress, gameManager, challenges, roadManager);
        // The popup and the ChallengeManager now refer to each other, the popup having been given
        // the manager just above.
        challenges.challengePopup = popup;

        var newRoad = Panel<NewRoadPopup>("NewRoadPopup", canvas);
        Label("NewRoadTitle", newRoad.transform, Localization.MapUnlocked);
        newRoad.roadImage = Ui("NewRoadImage", newRoad.transform, true, typeof(Image)).GetComponent<Image>();
        // One blank sprite per road, fourteen as for the RoadManager.
        newRoad.roadsSprites = Enumerable.Range(0, 14).Select(_ => Blank()).ToArray();
        Button("NewRoadOkButton", newRoad.transform, newRoad.OnClickOkButton);

        var continues = Ui("ContinuesLevelProgress", Ui("ContinuesLevelHolder", canvas).transform).AddComponent<ContinuesLevelProgress>();
        continues.progressBarIndicator = Bar("ContinuesIndicator", continues.transform);
        continues.levelNumberText = Label("ContinuesLevel", continues.transform);
        // levelNumberTextExt is a plain interface object, not a Text.
        continues.levelNumberTextExt = Ui("ContinuesLevelExt", continues.transform);
        continues.beginNumberText = Label("ContinuesBegin", continues.transform);
        continues.nextNumberText = Label("ContinuesNext", continues.transform);
        continues.restartText = Label("ContinuesRestart", continues.transform, Localization.TapToRestart);
        (continues.ballManager, continues.scoreManager) = (ballManager, scores);

        // The black transition is built active on the canvas, which is why Screen skips it by
        // name.
        var blackTransition = Ui("BlackTransition", canvas, true, typeof(Animator)).GetComponent<Animator>();

        // The level-complete popup, put into the HUD when a level ends; its clip changes the map at 2 s.
        var complete = Ui("LevelComplete", prefabs, true, typeof(Animator)).AddComponent<LevelComplete>();
        complete.GetComponent<Animator>().events.Add((2f, "StartChangeMap"));
        // Removal at 2.5 s comes after the 2 s event, so a copy lives long enough for
        // StartChangeMap to be called.
        complete.gameObject.AddComponent<ObjectDestroyer>().delay = 2.5f;
        complete.levelText = Label("CompleteLevel", complete.transform);
        complete.completeText = Label("CompleteText", complete.transform);
        complete.bonusScore = Label("BonusScore", complete.transform);
        complete.bonusScoreText = Label("BonusScoreText", complete.transform);
        levelProgress.levelCompletePrefab = complete.gameObject;

        // Links between the objects.
        sizeControl.bonusProgress = bonusProgress;
        (roadManager.levelProgress, roadManager.continuesLevelProgress) = (levelProgress, continues);
        (gameManager.ballManager, gameManager.blackTransition, gameManager.levelProgress, gameManager.challengeManager, gameManager.roadManager) =
            (ballManager, blackTransition, levelProgress, challenges, roadManager);
        (panels.homePanel, panels.hudPanel, panels.gameOverPanel, panels.revivePanel, panels.skinShop) =
            (home.gameObject, hud.gameObject, gameOver.gameObject, revive.gameObject, skinShop.gameObject);
        (panels.challengePanel, panels.pausePopup, panels.settingsPopup, panels.newRoadPopup) =
            (challenges.gameObject, pause.gameObject, settings.gameObject, newRoad.gameObject);
        (scores.scoreText, scores.levelProgress) = (scoreText, levelProgress);
        (skinManager.levelProgress, skinManager.ballManager, skinManager.skinShop) = (levelProgress, ballManager, skinShop);
        (ballManager.comboBar, ballManager.roadManager, ballManager.bulletManager, ballManager.levelProgress) = (comboBar, roadManager, bulletManager, levelProgress);
        (ballManager.tip, ballManager.dataCounter, ballManager.feverMode) = (tip, dataCounter, feverMode);
        // Scripts added during the build do not wake until it ends, so every link set here is in
        // place before any Awake runs.
        dataCounter.ballManager = ballManager;
        (bulletManager.bonusProgress, bulletManager.levelProgress, bulletManager.feverMode) = (bonusProgress, levelProgress, feverMode);
        (feverMode.roadManager, feverMode.bulletManager, feverMode.skinManager) = (roadManager, bulletManager, skinManager);
        // The ComboBar points back to the BallManager, which was given the ComboBar above.
        comboBar.ballManager = ballManager;
        (bonusProgress.levelProgress, bonusProgress.bulletManager) = (levelProgress, bulletManager.gameObject);
        (levelProgress.ballManager, levelProgress.challengeManager) = (ballManager, challenges);
        skinShopButton.skinShop = skinShop;
        // The component is added and linked in one step; as it is still mid-build, it wakes after
        // the build, along with the rest.
        challengesButton.AddComponent<ChallengesButton>().challengeManager = challenges;
    }
}
