using UnityEngine;

// [System.Serializable] lets us embed a class with sub properties in the inspector.
[System.Serializable]
public class Sound
{
    /// <summary>
    /// Label for the clip, edited in the inspector.
    /// </summary>
    public string name;

    public AudioClip clip;
}
