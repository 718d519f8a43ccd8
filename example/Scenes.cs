// The host's part: the game's two scenes, built in code from the project's own classes with the
// inspector values that a scene would hold.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Masks are built as 1 &lt;&lt; layer, so the player's layer 3 gives 8 and the enemies' layer
    /// 6 gives 64.
    /// </summary>
    public const int PlayerLayer = 3, EnemyLayer = 6;

    // Registers the scenes by build index and sets the display that the menu reads.
    public static void Register()
    {
        // Program and the tests load by these indices: 0 is the menu and 1 the level. A builder
        // runs inside Engine.Frame when its index is pending.
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Level;
        // The menu's resolution list is read from these modes when the menu starts. The tests
        // expect it to show 1920x1080, 1280x720 and 800x600, in that order.
        Screen.resolutions = new[] { Mode(640, 400, 60), Mode(800, 600, 60), Mode(1280, 720, 60), Mode(1280, 720, 75), Mode(1920, 1080, 60) };
        Screen.currentResolution = Screen.resolutions[4];
        // Windowed 1280x720 is set before any scene is built, so Menu places the off-screen panels
        // at x 1280.
        Screen.SetResolution(1280, 720, false);
    }

    static Resolution Mode(int width, int height, double hz) =>
        new Resolution { width = width, height = height, refreshRateRatio = new RefreshRate { value = hz } };

    // Sets an inspector field, private [SerializeField] ones too.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Each call makes a new object at the origin that holds just that component.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Both offsets get x, so offsetMin.x is the panel's horizontal shift: 0 is on screen, and
    /// Screen.width is just off to the right.
    /// </summary>
    static RectTransform Panel(string name, float x)
    {
        var panel = Add<RectTransform>(name);
        panel.offsetMin = panel.offsetMax = new Vector2(x, 0);
        return panel;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent's position.
    /// With no parent they are world coordinates.
    /// </summary>
    static Transform Point(string name, float x, float y, Transform parent = null)
    {
        var point = new GameObject(name).transform;
        point.parent = parent;
        point.localPosition = new Vector3(x, y);
        return point;
    }

    static BoxCollider2D Box(string name, float x, float y, float width, float height, Transform parent = null)
    {
        var box = Point(name, x, y, parent).gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    public static void Menu()
    {
        var menu = Add<MenuAnimation>("Canvas");
        menu.slideSpeed = 3840;
        menu.mainMenu = Panel("MainMenu", 0);
        menu.optionsMenu = Panel("OptionsMenu", Screen.width);
        menu.graphMenu = Panel("GraphicsMenu", Screen.width);
        menu.soundMenu = Panel("SoundMenu", Screen.width);
        menu.controlsMenu = Panel("ControlsMenu", Screen.width);
        menu.gameObject.AddComponent<MainMenu>();
        menu.gameObject.AddComponent<FullScreen>();
        // The dropdown field is private and serialized, hence Set, and the dropdown lives on an
        // object of its own.
        Set(menu.gameObject.AddComponent<ResolutionControl>(), "resolutionDropdown", Add<TMP_Dropdown>("ResolutionDropdown"));
        var ui = menu.gameObject.AddComponent<UIController>();
        ui._musicSlider = Add<Slider>("MusicSlider");
        ui._sfxSlider = Add<Slider>("SFXSlider");
        // Both sliders start at 1, the same as an AudioSource's starting volume.
        ui._musicSlider.value = ui._sfxSlider.value = 1;

        var audio = Add<AudioManager>("AudioManager");
        audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
        audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        // The name must be "Theme" for AudioManager.Start to find this clip and play it.
        audio.musicSounds = new[] { new Sound { name = "Theme", clip = new AudioClip { name = "Theme" } } }; // a blank clip
    }

    public static void Level()
    {
        // Centred at y −0.5 with height 1, its top is at y 0, and it spans x −40 to 40.
        Box("Ground", 0, -0.5f, 80, 1);

        // A 2-high box centred at y 1 has its feet at y 0, on the ground's top.
        var player = Box("Player", 0, 1, 1, 2).gameObject;
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>();
        var controller = player.AddComponent<playerController>();
        controller.enemyLayer = 1 << EnemyLayer;
        // One unit below the player's centre, the sensor sits at the feet, and as a trigger it
        // never pushes the body.
        var feet = Box("GroundSensor", 0, -1, 0.8f, 0.2f, player.transform);
        feet.isTrigger = true;
        controller.groundSensor = feet.gameObject.AddComponent<Sensor_HeroKnight>();
        var health = player.AddComponent<PlayerHealth>();

        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 1, -10);
        var follow = camera.gameObject.AddComponent<CameraFollow>();
        follow.target = player.transform;
        // The tests expect the scroll-wheel zoom to stop at these two sizes.
        follow.minSize = 2;
        follow.maxSize = 10;

        // Its top is level with the ground, so the player walks onto it.
        var lift = Box("Elevator", -6, -0.25f, 4, 0.5f);
        var elevator = lift.gameObject.AddComponent<Elevator>();
        Set(elevator, "playerCheck", Point("PlayerCheck", 0, 0.25f, lift.transform)); // on its top
        elevator.EButton = Point("EButton", 0, 3, lift.transform).gameObject;
        // The cast gives a LayerMask of 1 << 3 = 8.
        Set(elevator, "playerLayer", (LayerMask)(1 << PlayerLayer));
        Set(elevator, "elevationSpeed", 2f);
        // Starting at y −0.25, the tests expect the lift to stop near −0.25 + 3 = 2.75.
        Set(elevator, "maxHeight", 3f);
        elevator.reverseElevator = true;
        elevator.standbyTime = 1;

        // Enemy1 starts at x 10 and patrols between 6 and 14; Enemy2 starts at 24 and patrols
        // between 20 and 28. Enemy1 is built first, so it is the first EnemyHealth in scene order.
        Enemy("Enemy1", 10, 6, 14, health);
        Enemy("Enemy2", 24, 20, 28, health);
        Add<DestroyEvent_HeroKnight>("Coin").transform.position = new Vector3(3, 0.5f);
    }

    static void Enemy(string name, float x, float left, float right, PlayerHealth player)
    {
        // A 1x1 box centred at y 0.5 rests on the ground's top.
        var enemy = Box(name, x, 0.5f, 1, 1).gameObject;
        enemy.layer = EnemyLayer;
        enemy.transform.localScale = new Vector3(-5, 5, 5); // facing its first point, on the left
        enemy.AddComponent<Rigidbody2D>();
        // EnemyRun is the starting state, and the tests expect the Animator to return to it after
        // an attack.
        enemy.AddComponent<Animator>().SetBool("EnemyRun", true);
        var movement = enemy.AddComponent<EnemyMovement>();
        movement.patrolPoints = new[] { Point(name + "Left", left, 0.5f), Point(name + "Right", right, 0.5f) };
        movement.moveSpeed = 2;
        movement.chaseDistance = 5;
        movement.playerTransform = player.transform;
        var damage = enemy.AddComponent<EnemyDamage>();
        damage.damage = 1;
        damage.standbyTime = 1;
        damage.playerHealth = player;
        // The 6-wide vision box reaches 3 units to each side of the enemy's centre, so a player
        // 2.5 units away is inside it.
        var eyes = Box(name + "Vision", 0, 0, 6, 3, enemy.transform);
        eyes.isTrigger = true;
        movement.vision = eyes.gameObject;
        var vision = eyes.gameObject.AddComponent<EnemyVision>();
        vision.enemyMovement = movement;
        var health = enemy.AddComponent<EnemyHealth>();
        // Two hits at the player's attackDamage of 1 bring it to zero.
        health.maxHealth = 2;
        (health.em, health.ed, health.ev, health.ea) = (movement, damage, vision, enemy.AddComponent<EnemyAnimations>());
    }
}
