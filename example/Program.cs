// The start: loads the main menu, then runs the commands typed on standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Every frame advances game time by this fixed 1/60 s, so positions and timers depend on how
    /// many frames are run, not on real time.
    /// </summary>
    const float Step = 1 / 60f;

    public static void Main()
    {
        Scenes.Register();
        // This only marks scene 0 as pending. The frame below builds the menu and runs its Start
        // methods before the first command is read.
        SceneManager.LoadSceneAsync(0);
        Engine.Frame(Step);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops repeated spaces. A failing command, such as an unparsable
            // number, an unknown key name or a class with no live component, prints the line with
            // its message, and the loop reads the next one.
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine($"{line}: {e.Message}"); }
        }
    }

    /// <summary>
    /// Invariant culture makes "0.25" parse the same under any system locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Run(string[] words)
    {
        if (words.Length == 0) return;
        string last = words[^1];
        switch (words[0])
        {
            // The axis name is every word between the command and the value, so "hold Mouse
            // ScrollWheel 1" sets the axis "Mouse ScrollWheel" to 1. It stays set until another
            // hold changes it.
            case "hold": Input.axes[string.Join(' ', words[1..^1])] = Number(last); break;
            case "press": Input.Press(Enum.Parse<KeyCode>(last)); break;
            // The loop stops early once a frame has set Engine.quit, as MainMenu.QuitGame does.
            case "frames": for (int i = int.Parse(last); i > 0 && !Engine.quit; i--) Engine.Frame(Step); break;
            case "call":
                string[] target = words[1].Split('.');
                // "call Type.Method value" picks the first live component whose class name is
                // Type. GetMethod without flags finds only public methods. Each parameter gets the
                // last word converted to its type, so a method with no parameters is called with
                // none.
                var component = Engine.All<MonoBehaviour>().First(c => c.GetType().Name == target[0]);
                var method = component.GetType().GetMethod(target[1]);
                method.Invoke(component, method.GetParameters().Select(p => Convert.ChangeType(last, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                break;
            case "slide":
                var ui = Engine.All<UIController>().First();
                // The volume handlers take no argument and read the slider, so its value is set
                // first. Any word other than music goes to the effects slider.
                if (words[1] == "music") { ui._musicSlider.value = Number(last); ui.MusicVolume(); }
                else { ui._sfxSlider.value = Number(last); ui.SFXVolume(); }
                break;
            case "show": Show(); break;
            default: Console.WriteLine($"unknown command: {words[0]}"); break;
        }
    }

    static void Show()
    {
        Console.WriteLine($"scene {Engine.scene}");
        foreach (var o in Engine.objects.Where(o => o && o.activeSelf)) Console.WriteLine($"  {o.name} {o.transform.position}");
        foreach (var m in Engine.All<MenuAnimation>())
            Console.WriteLine($"panels: main {m.mainMenu.offsetMin.x}, options {m.optionsMenu.offsetMin.x}, graphics {m.graphMenu.offsetMin.x}, sound {m.soundMenu.offsetMin.x}, controls {m.controlsMenu.offsetMin.x}");
        foreach (var d in Engine.All<TMP_Dropdown>())
            Console.WriteLine($"resolutions: {string.Join(", ", d.options)}; chosen {d.value} ({d.shownText}); screen {Screen.width}x{Screen.height}, fullscreen {Screen.fullScreen}");
        foreach (var a in Engine.All<AudioManager>())
            Console.WriteLine($"music: mute {a.musicSource.mute}, volume {a.musicSource.volume}, playing {a.musicSource.isPlaying}; effects: mute {a.sfxSource.mute}, volume {a.sfxSource.volume}");
        foreach (var c in Engine.All<Camera>()) Console.WriteLine($"camera size {c.orthographicSize}");
        foreach (var e in Engine.All<Elevator>()) Console.WriteLine($"E prompt shows {e.EButton.activeSelf}");
        foreach (var p in Engine.All<PlayerHealth>())
            Console.WriteLine($"player: health {p.health}, knockback {p.GetComponent<playerController>().KBCounter}, control {p.GetComponent<playerController>().enabled}");
        foreach (var h in Engine.All<EnemyHealth>())
            Console.WriteLine($"{h.gameObject.name}: health {h.health}, seenVision {h.em.seenVision}, state {h.GetComponent<Animator>().state}, movement {h.em.enabled}, attack {h.ed.enabled}, vision {h.ev.enabled}, collider {h.GetComponent<BoxCollider2D>().enabled}, body {(bool)h.GetComponent<Rigidbody2D>()}");
    }
}
