// Stand-in of the Unity engine's scene loading, UI slider and TextMeshPro dropdown, not the engine
// itself: only the members that the scripts call.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene's objects go at the start of the next frame, and its builder runs.
        public static void LoadSceneAsync(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.UIElements { }

namespace Unity.VisualScripting { }

namespace TMPro
{
    public class TMP_Dropdown : Behaviour
    {
        public List<string> options = new();
        public int value;
        public string shownText; // what the closed dropdown shows

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);
        public void RefreshShownValue() => shownText = value < options.Count ? options[value] : "";
    }
}
