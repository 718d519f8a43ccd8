using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuAnimation : MonoBehaviour
{
    public RectTransform controlsMenu;
    public RectTransform soundMenu;
    public RectTransform graphMenu;
    public RectTransform optionsMenu;
    public RectTransform mainMenu;

    /// <summary>
    /// Offset units per second. It must be positive, or the slide loops never reach their target.
    /// </summary>
    public float slideSpeed;
    /// <summary>
    /// protokol 0 slides both panels left and 1 slides them right. Any other value moves nothing.
    /// Each call starts a separate coroutine, and nothing stops one that is already running.
    /// </summary>
    public void SlidePanel(float targetOffset, RectTransform panel, RectTransform panelSecond, int protokol)
    {
        StartCoroutine(SlideCoroutine(targetOffset, panel, panelSecond, protokol));
    }

    /// <summary>
    /// Both panels move by the same step each frame, so they stay side by side. offsetMin and
    /// offsetMax get the same x, which keeps each panel's size and forces its y offsets to 0.
    /// </summary>
    private IEnumerator SlideCoroutine(float targetOffset, RectTransform panel, RectTransform panelSecond, int protokol)
    {
        float currentOffset = panel.offsetMin.x; // Get the current left offset
        float currentOffsetPanels = panelSecond.offsetMin.x; // Get the current left offset

        if (protokol == 0)
        {
            // The loop stops only once the panel passes the target, so it can overshoot by one
            // frame's step. With slideSpeed 2000 and a 0.05 s frame, the step is 100 units. If the
            // panel already starts at or past the target, no frame animates.
            while (currentOffset > targetOffset) // Check if the current left offset is greater than the target offset
            {
                currentOffset -= slideSpeed * Time.deltaTime; // Calculate the new left offset position
                currentOffsetPanels -= slideSpeed * Time.deltaTime; // Calculate the new left offset position
                panelSecond.offsetMin = new Vector2(currentOffsetPanels, 0); // Update the Second panel's X-axis
                panelSecond.offsetMax = new Vector2(currentOffsetPanels, 0); // Update the Second panel's X-axis
                panel.offsetMin = new Vector2(currentOffset, 0); // Update the first panel's X-axis
                panel.offsetMax = new Vector2(currentOffset, 0); // Update the first panel's X-axis
                yield return null;
            }
            //Snap the panel to the target position if it didn't reach due to low FPS
            panelSecond.offsetMin = new Vector2(0, 0);
            panelSecond.offsetMax = new Vector2(0, 0);
        }
        else if (protokol == 1)
        {
            while (currentOffset < targetOffset) // Check if the current left offset is less than the target offset
            {
                currentOffset += slideSpeed * Time.deltaTime; // Calculate the new left offset position
                currentOffsetPanels += slideSpeed * Time.deltaTime; // Calculate the new left offset position
                panelSecond.offsetMin = new Vector2(currentOffsetPanels, 0); // Update the Second panel's X-axis
                panelSecond.offsetMax = new Vector2(currentOffsetPanels, 0); // Update the Second panel's X-axis
                panel.offsetMin = new Vector2(currentOffset, 0); // Update the first panel's X-axis
                panel.offsetMax = new Vector2(currentOffset, 0); // Update the first panel's X-axis
                yield return null;
            }

            //Snap the panels to their target positions if they didn't reach due to low FPS
            panelSecond.offsetMin = new Vector2(targetOffset + Screen.width, 0);
            panelSecond.offsetMax = new Vector2(targetOffset + Screen.width, 0);
            panel.offsetMin = new Vector2(targetOffset, 0);
            panel.offsetMax = new Vector2(targetOffset, 0);
        }
    }

    //MainMenu
    public void mainMenuClose()
    {
        // On a screen 1920 pixels wide, the target is -1920, one full width to the left.
        float targetOffset = -Screen.width; //Get the whole width of the screen
        SlidePanel(targetOffset, mainMenu, optionsMenu, 0); //Execute the SlidePanel function that moves the panel to the left
    }
    public void mainMenuOpen()
    {
        // Back to the resting offset. The second panel moves right with it, to one screen width.
        float targetOffset = 0; //The original left offset
        SlidePanel(targetOffset, mainMenu, optionsMenu, 1); //Execute the SlidePanel function that moves the panel to the right
    }
    //Graphics Menu 
    public void graphMenuOpen()
    {
        float targetOffset = -Screen.width; //Get the whole width of the screen
        SlidePanel(targetOffset, optionsMenu, graphMenu, 0); //Execute the SlidePanel function that moves the panel to the left
    }
    public void graphMenuClose()
    {
        float targetOffset = 0; //The original left offset
        SlidePanel(targetOffset, optionsMenu, graphMenu, 1); //Execute the SlidePanel function that moves the panel to the right
    }

    //Sound Menu  
    public void soundMenuOpen()
    {
        float targetOffset = -Screen.width; //Get the whole width of the screen
        SlidePanel(targetOffset, optionsMenu, soundMenu, 0); //Execute the SlidePanel function that moves the panel to the left
    }
    public void soundMenuClose()
    {
        float targetOffset = 0; //The original left offset
        SlidePanel(targetOffset, optionsMenu, soundMenu, 1); //Execute the SlidePanel function that moves the panel to the right
    }

    //Controls Menu
    public void controlsMenuOpen()
    {
        float targetOffset = -Screen.width; //Get the whole width of the screen
        SlidePanel(targetOffset, optionsMenu, controlsMenu, 0); //Execute the SlidePanel function that moves the panel to the left
    }
    public void controlsMenuClose()
    {
        float targetOffset = 0; //The original left offset
        SlidePanel(targetOffset, optionsMenu, controlsMenu, 1); //Execute the SlidePanel function that moves the panel to the right
    }
}
