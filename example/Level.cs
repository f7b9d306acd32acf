// The host's part, in place of the scene and prefab files: builds the level from src/'s components,
// setting their serialized fields as the inspector would, and runs its frames on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills fields by name through reflection, so private fields can be set like public ones; the
/// pairs are applied in order, so a repeated name keeps its last value.
/// </summary>
public static class Inspector
{
    /// <summary>Sets serialized fields by name, as the inspector does.</summary>
    public static T Set<T>(this T component, params (string field, object value)[] fields) where T : Component
    {
        foreach (var (field, value) in fields)
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        // Returning the component lets a chain end in an assignment, as with the UISC and the
        // SlimeControlSC below.
        return component;
    }
}

public class Level
{
    /// <summary>
    /// Gravity is the slime's gravity scale, and Speed and Jump go to SlimeControlSC. PlatformX and
    /// PlatformTop place the one-way platform so that its solid surface is at y = PlatformTop.
    /// </summary>
    public const float Gravity = 6, Speed = 8, Jump = 30, PlatformX = 34, PlatformTop = 3;
    public GameObject Slime, AimBox, Axe, Patrol, PatrolSprite, Enemy, Big, Orbiter, Launcher, Pause, Dead, Win;
    public readonly GameObject[] Icons = new GameObject[8];
    public Rigidbody2D Body;
    public SlimeControlSC Control;
    public HealthControlSC Health;
    public Image Bar;
    public TextMeshProUGUI Kills, Timer, WinTimer;
    public CinemachineFramingTransposer Framing;
    public AudioSource Pop;
    public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

    public Level()
    {
        // Scene state lives in Host's static lists, and each GameObject constructor adds itself
        // there. This call must come first, or a second Level would step alongside the objects of
        // the first.
        Host.Reset();
        // Prefabs, kept out of the scene.
        var bullet = Bullet("EnemyBullet", 0, 0);
        var knockedOut = Make("KnockedOut", 0, 0);
        Body2D(knockedOut, RigidbodyType2D.Dynamic, 1);
        Box(knockedOut, 1, 0.5f, true);
        knockedOut.AddComponent<KnockedOutSC>();
        var upPotion = Potion<UpPotionSC>("UpPotion", 0, 0);
        var healthPotion = Potion<HealthPotionSC>("HealthPotion", 0, 0);
        // Prefab takes these and their children out of Host's scene list, so they get no messages
        // and only serve as originals for Instantiate. They are built first because later objects
        // reference them.
        foreach (var prefab in new[] { bullet, knockedOut, upPotion, healthPotion }) Host.Prefab(prefab);

        // UI.
        Health = Make("Health", 0, 0).AddComponent<HealthControlSC>();
        Health.healthBar = Bar = Make("HealthBar", 0, 0).AddComponent<Image>();
        Health.Set(("getHitAudio", Health.gameObject.AddComponent<AudioSource>()));
        Kills = Text("KillText", "0");
        Pause = Hidden("PausePanel");
        Dead = Hidden("DeadPanel");
        Win = Hidden("WinPanel");
        var timer = Make("Timer", 0, 0).AddComponent<TimerSC>();
        timer.timerText = Timer = Text("TimerText", "00:00");
        timer.timerTextForWinPanel = WinTimer = Text("WinTimerText", "");
        // Parenting the win timer to the hidden win panel keeps it inactive in the hierarchy until
        // that panel is shown.
        WinTimer.transform.parent = Win.transform;
        for (int i = 0; i < 8; i++) Icons[i] = Hidden("PotionIcon" + (i + 1));
        var ui = Make("UI", 0, 0).AddComponent<UISC>().Set(("DeadPanel", Dead), ("Panel", Pause));
        var menu = Make("Menu", 0, 0).AddComponent<ButtonSC>();
        // Each name becomes a Buttons key, so "click Resume" in Do calls ui.ResumeTheGame.
        var calls = new (string name, Action call)[]
        {
            ("Start", menu.StartScene), ("Login", menu.LoginScene), ("Play", menu.PlayScene), ("Game", menu.GameScene),
            ("Guide", menu.GuideScene), ("Exit", menu.ExitTheGame), ("Resume", ui.ResumeTheGame), ("UIStart", ui.StartScene),
            ("UILogin", ui.LoginScene), ("UIPlay", ui.PlayScene), ("UIGame", ui.GameScene),
        };
        foreach (var (name, call) in calls)
        {
            Buttons[name] = Make(name, 0, 0).AddComponent<Button>();
            Buttons[name].onClick.AddListener(call);
        }
        // Skip(6) depends on the table order: it gives UISC the five buttons from Resume to
        // UIGame. An entry added above Resume would shift a menu button into this array.
        ui.buttons = calls.Skip(6).Select(c => Buttons[c.name]).ToArray();
        Make("FPS", 0, 0).AddComponent<FPSSC>();
        var cameraObject = Make("Camera", 0, 0);
        var camera = cameraObject.AddComponent<CameraSC>();
        (camera.minX, camera.maxX, camera.minY, camera.maxY) = (0.4f, 0.6f, 0.4f, 0.6f);
        // Status prints Framing as screen=. It starts at an m_ScreenX of 0.9, outside the 0.4 to
        // 0.6 range given to CameraSC above.
        Framing = cameraObject.AddComponent<CinemachineVirtualCamera>().AddCinemachineComponent<CinemachineFramingTransposer>();
        Framing.m_ScreenX = 0.9f;

        // The floor, its top at y = 0, and the kill zone under the level.
        Box(Make("Floor", 60, -10, "Ground"), 200, 20, false);
        // The trigger spans y -45 to -35 and x -140 to 260, so it lies below the floor (x -40 to
        // 160) and reaches past both of its ends.
        Box(Make("KillZone", 60, -40), 400, 10, true).gameObject.AddComponent<DestroyerSC>();

        // The slime, its aim box and its axe.
        Slime = Make("Slime", 0, 0.5f, "Player");
        Body = Body2D(Slime, RigidbodyType2D.Dynamic, Gravity);
        Box(Slime, 1, 1, false);
        var anim = Slime.AddComponent<Animator>();
        // A trigger clip that the stub Animator plays once per Attacked. With 1/60 s frames, the
        // event at 0 fires on the first frame. The axe is then enabled from 0.1 s to 0.3 s (about
        // frames 6 to 18), and HitAgain comes at 0.4 s, about 24 frames in.
        anim.clips.Add(new AnimationClip("Slime_Attack", "Attacked", true, 0.4f,
            (0, "DontHitAgain"), (0.1f, "makeAxeEnabledTrue"), (0.3f, "makeAxeEnabledFalse"), (0.4f, "HitAgain")));
        AimBox = Make("SlimeAimBox", 0, 0, "SlimeAimBox", Slime);
        var aim = Box(AimBox, 1.2f, 1.2f, true);
        // As a child 0.9 to the right, the axe moves with the slime. By the stub transform's scale
        // rule, it sits 0.9 to the left whenever the slime's x scale is -1.
        Axe = Make("Axe", 0.9f, 0, "Axe", Slime);
        var axe = Box(Axe, 0.8f, 0.8f, true);
        Pop = Axe.AddComponent<AudioSource>();
        // AxeSC gets the potion prefabs, not the potions placed in the level, so anything it
        // spawns from them is a copy.
        Axe.AddComponent<AxeSC>().Set(("PopAudio", Pop), ("KillCounterTxT", Kills), ("trail", Axe.AddComponent<TrailRenderer>()),
            ("upPotionPrefab", upPotion), ("HealthPotionPrefab", healthPotion));
        Axe.AddComponent<AxeControlSC>();
        Control = Slime.AddComponent<SlimeControlSC>().Set(("slimeSprite", Slime.AddComponent<SpriteRenderer>()), ("SlimeAimBoxCol", aim),
            ("Axe", Axe), ("AxeCollider", axe), ("anim", anim), ("rb", Body), ("CharacterSpeed", Speed), ("bulletPrefab", bullet));
        Control.jumpForce = Jump;
        // Fills HealthPotionUI1 to HealthPotionUI8, one field per icon. Set throws if any of these
        // names is missing.
        for (int i = 0; i < 8; i++) Control.Set(("HealthPotionUI" + (i + 1), Icons[i]));

        // Walking right from the start.
        Potion<HealthPotionSC>("HealthPotion", 4, 0.5f);
        Potion<UpPotionSC>("UpPotion", 8, 0.5f);
        Patrol = Make("PatrolSlime", 24, 0.5f, "Enemy");
        Body2D(Patrol, RigidbodyType2D.Kinematic);
        Box(Patrol, 1, 1, true);
        PatrolSprite = Make("PatrolSprite", 0, 0, parent: Patrol);
        PatrolSprite.AddComponent<ToRotateSC>().Set(("ToRotateTransform", PatrolSprite.transform));
        var patrolAnim = PatrolSprite.AddComponent<Animator>();
        // While its bool holds, the stub restarts each clip every 0.5 s and sends the adjust
        // method at the start of each run; it drops the clip once the bool clears.
        patrolAnim.clips.Add(new AnimationClip("AtLeft", "AtLeft", false, 0.5f, (0, "adjustCharacterScaleIfLeft")));
        patrolAnim.clips.Add(new AnimationClip("AtRight", "AtRight", false, 0.5f, (0, "adjustCharacterScaleIfRight")));
        // The waypoints are children of the patrol at local x 0 and 4, which is x = 24 and 28 when
        // built.
        Patrol.AddComponent<LittleEnemySlimeSC>().Set(("KnockedOutPrefab", knockedOut), ("RollinAudio", Patrol.AddComponent<AudioSource>()),
            ("Slime", Slime), ("anim", patrolAnim), ("Waitcd", 1f), ("Speed", 2f),
            ("positions", new[] { Make("Waypoint0", 0, 0, parent: Patrol).transform, Make("Waypoint1", 4, 0, parent: Patrol).transform }));

        // The one-way platform: GroundSC's trigger beneath, the solid top a child.
        var platform = Make("Platform", PlatformX, PlatformTop - 0.35f);
        Box(platform, 3, 0.3f, true);
        var top = Make("PlatformTop", 0, 0.25f, "Ground", platform);
        platform.AddComponent<GroundSC>().Set(("GroundCollider", Box(top, 3, 0.2f, false)));
        Potion<HealthPotionSC>("HealthPotion2", PlatformX, PlatformTop + 0.5f);

        Enemy = Shooter<EnemySlimeControlSC>("EnemySlime", 50, 1.5f, bullet, knockedOut);
        // Only the plain shooter gets a spawn point, 0.8 right of and 0.2 above its centre.
        Enemy.GetComponent<EnemySlimeControlSC>().Set(("BulletSpawnPoint", Make("BulletSpawnPoint", 0.8f, 0.2f, parent: Enemy).transform));
        Big = Shooter<BigEnemySlimeSC>("BigSlime", 70, 2, bullet, knockedOut);
        Orbiter = Make("Orbiter", 0, 0, parent: Make("OrbitCenter", 85, 2));
        Box(Orbiter, 0.6f, 0.6f, true);
        var orbit = Orbiter.AddComponent<IfNeeded>();
        (orbit.radius, orbit.rotationSpeed) = (1.5f, 3);
        var gate = Make("EndGate", 120, 1.5f, "EndGate");
        Box(gate, 1, 3, true);
        gate.AddComponent<EndGateSC>().Set(("winPanel", Win));

        // Behind the start, the launcher's bullet.
        Launcher = Bullet("LauncherBullet", -20, 0.5f);
        // Unlike the prefab bullet, this one stays in the scene at x = -20, so its components run
        // from the first step.
        Launcher.AddComponent<BulletControllerSc>().Set(("rb", Launcher.GetComponent<Rigidbody2D>()), ("bulletSpeed", 4f));
    }

    /// <summary>
    /// When a parent is given, x and y are local to it: the parent is set first and localPosition
    /// after. So the Axe lands at the slime's x + 0.9.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Host sends no messages to inactive objects, and Status lists one as shown only after
    /// SetActive(true).
    /// </summary>
    static GameObject Hidden(string name)
    {
        var g = Make(name, 0, 0);
        g.SetActive(false);
        return g;
    }

    static TextMeshProUGUI Text(string name, string text)
    {
        var t = Make(name, 0, 0).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger)
    {
        var box = g.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(width, height), trigger);
        return box;
    }

    static Rigidbody2D Body2D(GameObject g, RigidbodyType2D type, float gravity = 0)
    {
        var body = g.AddComponent<Rigidbody2D>();
        (body.bodyType, body.gravityScale) = (type, gravity);
        return body;
    }

    static GameObject Potion<T>(string name, float x, float y) where T : MonoBehaviour, new()
    {
        var g = Make(name, x, y);
        Box(g, 0.6f, 0.6f, true);
        g.AddComponent<T>();
        return g;
    }

    static GameObject Bullet(string name, float x, float y)
    {
        var g = Make(name, x, y, "Bullet");
        Body2D(g, RigidbodyType2D.Kinematic);
        Box(g, 0.4f, 0.4f, true);
        g.AddComponent<BulletSC>();
        return g;
    }

    /// <summary>A shooting slime; its fire clip lets it shoot from 1 s to 1.35 s of every 2 s while InRange holds.</summary>
    GameObject Shooter<T>(string name, float x, float size, GameObject bullet, GameObject knockedOut) where T : MonoBehaviour, new()
    {
        // y = size / 2 puts the bottom of the square box on the floor at y = 0: 1.5 gives 0.75,
        // and 2 gives 1.
        var g = Make(name, x, size / 2, "Enemy");
        Body2D(g, RigidbodyType2D.Kinematic);
        Box(g, size, size, true);
        var anim = g.AddComponent<Animator>();
        // The stub Animator drops a bool clip as soon as its bool clears. If InRange goes false
        // between 1 s and 1.35 s, this run never sends AnimCanFireFalse.
        anim.clips.Add(new AnimationClip(name + "_Fire", "InRange", false, 2, (1, "AnimCanFireTrue"), (1.35f, "AnimCanFireFalse")));
        // This reads AimBox, so the slime must be built before any shooter.
        g.AddComponent<T>().Set(("fireAudio", g.AddComponent<AudioSource>()), ("KnockedOutPrefab", knockedOut), ("bulletSpeed", 8f),
            ("anim", anim), ("bulletPrefab", bullet), ("SlimeAimBox", AimBox));
        return g;
    }

    /// <summary>Runs one typed command; false when it is not understood.</summary>
    public bool Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A click runs the button's listeners at once and steps no frame.
        if (words.Length == 2 && words[0] == "click" && Buttons.TryGetValue(words[1], out var button))
        {
            button.onClick.Invoke();
            return true;
        }
        int frames = 1;
        // The command is one word (one frame) or a word and a whole count. A count of 0 or below
        // steps nothing but still returns true. "click" with an unknown name fails here, since the
        // name is not a number.
        if (words.Length == 0 || words.Length > 2 || words.Length == 2 && !int.TryParse(words[1], out frames)) return false;
        // "wait N" holds no keys for N frames. Otherwise the word is keys joined by +, as in
        // "D+Space 10". A lone "wait" is read as a key and rejected.
        var keys = words[0] == "wait" && words.Length == 2 ? new string[0] : words[0].Split('+');
        // Names must match KeyCode exactly, case included, so "d" is not understood.
        if (!keys.All(k => Enum.IsDefined(typeof(KeyCode), k))) return false;
        var held = keys.Select(Enum.Parse<KeyCode>).ToList();
        // The same keys are held on every frame, so GetKeyDown is true only on the first. A key
        // held across two consecutive commands is not pressed again. The loop stops early once
        // Application.Quit has been called.
        for (int i = 0; i < frames && !Host.quitAsked; i++) Host.Step(held);
        return true;
    }

    /// <summary>
    /// Two decimals with a dot whatever the culture: 0.5 gives 0.50.
    /// </summary>
    public static string F(float value) => value.ToString("F2", CultureInfo.InvariantCulture);

    public string Status()
    {
        var p = Slime.transform.position;
        // Uses each object's own active flag, listing Pause, Dead, Win, then the icons.
        var shown = new[] { Pause, Dead, Win }.Concat(Icons).Where(g => g.activeSelf).Select(g => g.name).ToList();
        // Labels are cleared and refilled on every step, so this shows the last step's label, or -
        // before any step.
        string fps = Host.labels.Select(l => l.Replace("FPS: ", "")).FirstOrDefault() ?? "-";
        return $"frame={Host.frame} pos=({F(p.x)},{F(p.y)}) vel=({F(Body.velocity.x)},{F(Body.velocity.y)}) scale={F(Slime.transform.localScale.x)} "
            + $"health={F(Health.healthAmount)} bar={F(Bar.fillAmount)} kills={Kills.text} potions={F(Control.healthPotionCounter)} "
            + $"timer={Timer.text} fps={fps} screen=({F(Framing.m_ScreenX)},{F(Framing.m_ScreenY)}) "
            + $"shown={(shown.Count > 0 ? string.Join(",", shown) : "-")} scene={Host.sceneAsked?.ToString() ?? "-"}";
    }
}
