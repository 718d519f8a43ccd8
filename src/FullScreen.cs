/*
 * Switches between fullscreen and windowed mode from a toggle's value.
 */
using UnityEngine;

public class FullScreen : MonoBehaviour
{
  public void SetFullScreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }
}
