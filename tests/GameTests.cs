/*
 * Plays the menu and the level as Scenes builds them, driving them only through Input axes and
 * keys, public handlers and Engine.Frame, then checks positions, health, panels, screen and audio
 * state. Every test begins with a scene load, and Load restores the screen modes and clears the
 * axes left by earlier tests. Each frame is 1/60 s, so expected distances and times come from
 * speed × frames / 60 and from the values that Scenes sets.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // one engine, one scene at a time

// Each test plays the scenes that the start builds, as a player would: keys, axes, UI handlers, frames.
public class GameTests
{
    /// <summary>
    /// Register runs first so that the scene builders and screen modes are back to their starting
    /// values after a test that changed them. Axes are cleared because Input is static. The single
    /// frame builds the scene and runs every Start.
    /// </summary>
    static void Load(int scene)
    {
        Scenes.Register();
        Input.axes.Clear();
        SceneManager.LoadSceneAsync(scene);
        Engine.Frame(1 / 60f);
    }

    static void Frames(int n)
    {
        for (; n > 0; n--) Engine.Frame(1 / 60f);
    }

    /// <summary>
    /// A pressed key is down only in the next frame, so exactly that one frame is run.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.Press(key);
        Frames(1);
    }

    /// <summary>
    /// Components come back in object creation order.
    /// </summary>
    static T One<T>() => Engine.All<T>()[0];
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    /// <summary>
    /// Enemy1 is built before Enemy2, so it is the first EnemyHealth.
    /// </summary>
    static EnemyHealth Enemy1 => One<EnemyHealth>();

    // Puts the player on the ground, dx from the first enemy.
    static void BesideEnemy(float dx) => Player.position = new Vector3(Enemy1.transform.position.x + dx, 1);

    [Fact]
    public void MainMenuPlayLoadsTheLevelAtTheNextFrameAndStopsTheMusic_QuitEnds()
    {
        Load(0);
        One<MainMenu>().QuitGame();
        Assert.True(Engine.quit);
        // Engine.quit is static, so it is cleared before the rest of this test and the other tests
        // run.
        Engine.quit = false;

        One<MainMenu>().PlayGame();
        Assert.False(AudioManager.Instance.musicSource.isPlaying);
        // LoadSceneAsync only marks the level as pending, so the scene changes at the next frame.
        Assert.Equal(0, Engine.scene);
        Frames(1);
        Assert.Equal(1, Engine.scene);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
    }

    [Fact]
    public void MenuPanelsSlideOutAndBack()
    {
        Load(0);
        var menu = One<MenuAnimation>();
        menu.mainMenuClose();
        Frames(25);
        // The range accepts a panel that ends up to 65 past the screen width of 1280.
        Assert.InRange(menu.mainMenu.offsetMin.x, -1345, -1280);
        Assert.Equal(0, menu.optionsMenu.offsetMin.x);

        menu.soundMenuOpen();
        Frames(25);
        Assert.InRange(menu.optionsMenu.offsetMin.x, -1345, -1280);
        Assert.Equal(0, menu.soundMenu.offsetMin.x);

        menu.soundMenuClose();
        Frames(25);
        menu.mainMenuOpen();
        Frames(25);
        Assert.InRange(menu.mainMenu.offsetMin.x, 0, 65);
        Assert.InRange(menu.optionsMenu.offsetMin.x, 1280, 1345);
        Assert.InRange(menu.soundMenu.offsetMin.x, 1280, 1345);

        One<ResolutionControl>().SetResolution(2); // 800 wide: the slides overshoot, then snap
        menu.mainMenuClose();
        Frames(25);
        menu.mainMenuOpen();
        Frames(25);
        // After the switch to 800 wide, the panels must sit exactly at 0 and 800.
        Assert.Equal((0f, 800f), (menu.mainMenu.offsetMin.x, menu.optionsMenu.offsetMin.x));
    }

    [Fact]
    public void ResolutionDropdownListsTheUsableModesAndSetsTheChosenOne()
    {
        Load(0);
        var dropdown = One<TMP_Dropdown>();
        // The 640x400 mode and the 75 Hz 1280x720 mode are left out, and the list runs largest
        // first. Value 1 is the 1280x720 window.
        Assert.Equal(new[] { "1920x1080", "1280x720", "800x600" }, dropdown.options);
        Assert.Equal(1, dropdown.value);
        Assert.Equal("1280x720", dropdown.shownText);

        Screen.fullScreen = true;
        One<ResolutionControl>().SetResolution(0);
        // SetResolution keeps the fullscreen flag that is already set.
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
    }

    [Fact]
    public void ResolutionFilterKeeps640x480AndChoosesTheFirstWhenTheWindowIsNotListed()
    {
        // Register is called directly, rather than through Load, so the modes set below are not
        // reset.
        Scenes.Register();
        // Widths 640, 800 and 1024 give heights 480, 600 and 768, and only the 1024x768 mode runs
        // at 59.94 Hz.
        Screen.resolutions = new[] { 640, 800, 1024 }.Select(w => new Resolution { width = w, height = w * 3 / 4, refreshRateRatio = new RefreshRate { value = w == 1024 ? 59.94 : 60 } }).ToArray();
        Screen.SetResolution(1024, 768, false);
        SceneManager.LoadSceneAsync(0);
        Frames(1);
        Assert.Equal(new[] { "800x600", "640x480" }, One<TMP_Dropdown>().options);
        // The 1024x768 window is not in the list, so the first entry is chosen.
        Assert.Equal(0, One<TMP_Dropdown>().value);
    }

    [Fact]
    public void FullScreenToggleSwitchesFullscreen()
    {
        Load(0);
        One<FullScreen>().SetFullScreen(true);
        Assert.True(Screen.fullScreen);
        One<FullScreen>().SetFullScreen(false);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void ThemePlaysAndTheSoundPanelMutesAndSetsVolumes()
    {
        Load(0);
        var audio = AudioManager.Instance;
        var ui = One<UIController>();
        // AudioManager.Start ran during the load frame and found the Theme clip.
        Assert.True(audio.musicSource.isPlaying);
        Assert.Equal("Theme", audio.musicSource.clip.name);

        ui.ToggleMusic();
        ui.ToggleSFX();
        Assert.True(audio.musicSource.mute && audio.sfxSource.mute);
        ui.ToggleMusic();
        Assert.False(audio.musicSource.mute);

        ui._musicSlider.value = 0.25f;
        ui.MusicVolume();
        ui._sfxSlider.value = 0.5f;
        ui.SFXVolume();
        Assert.Equal((0.25f, 0.5f), (audio.musicSource.volume, audio.sfxSource.volume));
    }

    [Fact]
    public void PlayerWalksJumpsFromTheGroundAndHitsAnEnemyInRange()
    {
        Load(1);
        Input.axes["Horizontal"] = 1;
        Frames(30);
        // Speed 4 for 30 frames of 1/60 s moves the player 4 × 0.5 = 2 units.
        Assert.InRange(Player.position.x, 1.9f, 2.1f);
        Input.axes["Horizontal"] = 0;

        Press(KeyCode.Space);
        // The jump disabled the sensor in the same frame.
        Assert.False(One<Sensor_HeroKnight>().State());
        Frames(10);
        Assert.True(Player.position.y > 1.5f);
        Frames(90);
        // A jump at 7 under gravity 9.81 lasts about 2 × 7 / 9.81 ≈ 1.43 s, or 86 frames. After
        // 100 frames the player is back with its centre at y 1.
        Assert.Equal(1, Player.position.y, 0.01f);

        BesideEnemy(-1.5f);
        // From 1.5 away, the enemy's box edge is 1.5 − 0.5 = 1 from the player, within attackRange
        // 1.5. Enemy2 at x 24 is far out of reach.
        Press(KeyCode.Mouse0);
        Assert.Equal(1, Enemy1.health);
        Assert.Equal(2, Engine.All<EnemyHealth>()[1].health);
    }

    [Fact]
    public void JumpIsRefusedWhileTheSensorIsDisabledOrOffTheGround()
    {
        Load(1);
        One<Sensor_HeroKnight>().Disable(1);
        Press(KeyCode.Space);
        Frames(5);
        Assert.Equal(1, Player.position.y, 0.01f);

        Frames(60);
        Press(KeyCode.Space);
        Frames(18);
        Press(KeyCode.Space);
        // After 19 frames in the air, the first jump's speed of 7 has fallen to about 7 − 9.81 ×
        // 19/60 ≈ 3.9. An accepted second jump would have set it back to 7.
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < 5);
    }

    [Fact]
    public void CameraClosesInOnThePlayerAndTheWheelZooms()
    {
        Load(1);
        Input.axes["Horizontal"] = 1;
        Frames(30);
        Input.axes["Horizontal"] = 0;
        Frames(240);
        var camera = One<Camera>();
        Assert.Equal(Player.position.x, camera.transform.position.x, 0.05f);
        // The tests expect the camera to end centred on the player, 1 unit above it, at z −10.
        Assert.Equal(Player.position.y + 1, camera.transform.position.y, 0.05f);
        Assert.Equal(-10, camera.transform.position.z, 0.05f);

        Input.axes["Mouse ScrollWheel"] = 1;
        Frames(1);
        // One frame of the wheel at 1 takes the size from its starting 5 to 4.2.
        Assert.Equal(4.2f, camera.orthographicSize, 0.001f);
    }

    [Fact]
    public void ZoomIsHeldBetweenMinAndMaxSize()
    {
        Load(1);
        Input.axes["Mouse ScrollWheel"] = 1;
        Frames(30);
        Assert.Equal(2, One<Camera>().orthographicSize);
        Input.axes["Mouse ScrollWheel"] = -1;
        Frames(30);
        // The size is held at minSize 2 and maxSize 10 from Scenes.Level.
        Assert.Equal(10, One<Camera>().orthographicSize);
    }

    [Fact]
    public void ElevatorLiftsThePlayerOnEAndComesBack()
    {
        Load(1);
        var elevator = One<Elevator>();
        Input.axes["Horizontal"] = -1;
        // Walking left for 90 frames moves the player −4 × 1.5 = −6, to the lift's centre.
        Frames(90);
        Input.axes["Horizontal"] = 0;
        Frames(1);
        Assert.True(elevator.EButton.activeSelf);

        Press(KeyCode.E);
        Frames(100);
        Assert.InRange(elevator.transform.position.y, 2.75f, 2.79f);
        // The lift's top is 0.25 above its centre, so with the lift at 2.75 the player's feet are
        // at 3 and its centre is at 4.
        Assert.InRange(Player.position.y, 4, 4.05f);
        Assert.False(elevator.EButton.activeSelf);

        Frames(150);
        // After its standby time the lift has gone back down to its starting −0.25, and the player
        // rests at y 1 again.
        Assert.InRange(elevator.transform.position.y, -0.29f, -0.25f);
        Assert.Equal(1, Player.position.y, 0.01f);
    }

    [Fact]
    public void ElevatorIgnoresEOffThePlatformAndWithoutReverseStaysAtMaxHeight()
    {
        Load(1);
        var elevator = One<Elevator>();
        elevator.reverseElevator = false;
        Press(KeyCode.E);
        Frames(30);
        Assert.Equal(-0.25f, elevator.transform.position.y);
        // The player starts at x 0, away from the lift at −6, so E does nothing and the prompt
        // stays hidden.
        Assert.False(elevator.EButton.activeSelf);

        Player.position = new Vector3(-6, 1);
        Frames(1);
        Press(KeyCode.E);
        Frames(300);
        Assert.InRange(elevator.transform.position.y, 2.75f, 2.79f);
    }

    [Fact]
    public void EnemyPatrolsTurnsAtThePointSeesAndChasesThenPatrolsAgain()
    {
        Load(1);
        var enemy = Enemy1.em;
        Frames(120);
        // At speed 2, 120 frames cover 4 units, from x 10 to the left point at 6. There the enemy
        // turns: destination 1 and a positive x scale.
        Assert.Equal(1, enemy.patrolDestination);
        Assert.Equal(5, enemy.transform.localScale.x);

        // A player 2.5 units to the left is within the vision box's half-width of 3.
        BesideEnemy(-2.5f);
        Frames(1);
        Assert.Equal(1, enemy.seenVision);
        float x = enemy.transform.position.x;
        Frames(10);
        Assert.True(enemy.transform.position.x < x);
        Assert.Equal(-5, enemy.transform.localScale.x);
        x = enemy.transform.position.x;

        Player.position = new Vector3(-20, 1);
        Frames(10);
        Assert.True(enemy.transform.position.x > x);
        Assert.Equal(5, enemy.transform.localScale.x);
    }

    [Fact]
    public void EnemyTurnsAtItsRightPointAndChasesAPlayerOnItsRight()
    {
        Load(1);
        var enemy = Enemy1.em;
        Frames(340);
        Assert.Equal(0, enemy.patrolDestination);
        Assert.Equal(-5, enemy.transform.localScale.x);

        BesideEnemy(2.5f);
        float x = enemy.transform.position.x;
        Frames(10);
        Assert.True(enemy.transform.position.x > x);
        Assert.Equal(5, enemy.transform.localScale.x);
    }

    [Fact]
    public void EnemyTouchingThePlayerHurtsItKnocksItAwayAndPlaysTheAttack()
    {
        Load(1);
        BesideEnemy(-0.9f);
        Frames(1);
        // At 0.9 apart the two 1-wide boxes overlap, because their half-widths add up to 1.
        Assert.Equal(2, One<PlayerHealth>().health);
        Assert.Equal("EnemyAttack", Enemy1.GetComponent<Animator>().state);
        float x = Player.position.x;
        Frames(12);
        // KBForce 5 over KBTotalTime 0.2 s pushes the player about 1 unit to the left.
        Assert.True(Player.position.x < x - 0.5f);

        Frames(50);
        // After about a second the attack has ended and the enemy runs again.
        Assert.Equal("EnemyRun", Enemy1.GetComponent<Animator>().state);
    }

    [Fact]
    public void EnemyAttacksOncePerStandbyTimeAndKnocksAPlayerOnItsRightToTheRight()
    {
        Load(1);
        var controller = One<playerController>();
        BesideEnemy(0.9f);
        Frames(1);
        Assert.False(controller.KnockFromRight);
        Frames(1);
        Assert.Equal(controller.KBForce, Player.GetComponent<Rigidbody2D>().velocity.x);
        controller.KBForce = 0; // the player stays in touch
        Frames(50);
        Assert.Equal(2, One<PlayerHealth>().health);
        Frames(15);
        // The second hit comes only after standbyTime 1 s: 51 frames are too few, and 66 are
        // enough.
        Assert.Equal(1, One<PlayerHealth>().health);
    }

    [Fact]
    public void PlayerAtZeroHealthLosesControl()
    {
        Load(1);
        One<PlayerHealth>().health = 1;
        BesideEnemy(-0.9f);
        Frames(1);
        // The touch takes health from 1 to 0, and PlayerHealth disables the controller.
        Assert.False(One<playerController>().enabled);
        Player.position = new Vector3(-20, 1);
        Input.axes["Horizontal"] = 1;
        Frames(10);
        // With the controller disabled its Update no longer runs, so the axis moves nothing.
        Assert.Equal(-20, Player.position.x);
    }

    [Fact]
    public void EnemyDiesAtZeroHealth()
    {
        Load(1);
        BesideEnemy(-1.5f);
        Press(KeyCode.Mouse0);
        Press(KeyCode.Mouse0);
        var enemy = Enemy1;
        // Two hits of 1 take maxHealth 2 down to 0.
        Assert.Equal(0, enemy.health);
        Assert.False(enemy.em.enabled || enemy.ed.enabled || enemy.ev.enabled || enemy.GetComponent<BoxCollider2D>().enabled);
        Assert.Null(enemy.GetComponent<Rigidbody2D>());
        Assert.Equal("EnemyDeath", enemy.GetComponent<Animator>().state);
    }

    [Fact]
    public void DestroyEventRemovesTheCoin()
    {
        Load(1);
        One<DestroyEvent_HeroKnight>().destroyEvent();
        Frames(1);
        // A destroyed object leaves Engine.objects at the end of a frame.
        Assert.DoesNotContain(Engine.objects, o => o.name == "Coin");
    }
}
