/*
 * Fills a dropdown with display modes that match the current refresh rate and are at least
 * 640x480. It selects the mode that matches the screen size and applies a chosen entry by index,
 * keeping the current fullscreen setting.
 */
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

public class ResolutionControl : MonoBehaviour
{
    [SerializeField] private TMP_Dropdown resolutionDropdown;
    private Resolution[] resolutions;
    private List<Resolution> filteredResolutions;

    float currentRefreshRate;
    int currentResolutionIndex = 0;

    void Start()
    {
        resolutions = Screen.resolutions;
        filteredResolutions = new List<Resolution>();

        resolutionDropdown.ClearOptions();
        currentRefreshRate = (float)Screen.currentResolution.refreshRateRatio.value;

        // Walks the array backwards, so the list runs in reverse of Screen.resolutions; dropdown
        // index i maps directly to filteredResolutions[i].
        for (int i = resolutions.Length - 1; i >= 0; i--)
        {
            if ((float)resolutions[i].refreshRateRatio.value == currentRefreshRate && resolutions[i].width >= 640 && resolutions[i].height >= 480)
            {
                filteredResolutions.Add(resolutions[i]);
            }
        }

        List<string> options = new List<string>();
        for (int i = 0; i < filteredResolutions.Count; i++)
        {
            string resolutionOption = filteredResolutions[i].width + "x" + filteredResolutions[i].height;
            options.Add(resolutionOption);
            // If no mode matches the screen size, the index stays 0 and the first entry is shown.
            if (filteredResolutions[i].width == Screen.width && filteredResolutions[i].height == Screen.height)
            {
                currentResolutionIndex = i;
            }
        }
        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();
    }

    public void SetResolution(int resolutionIndex)
    {
        // resolutionIndex must be an index in this filtered list and is used unchanged.
        Resolution resolution = filteredResolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
}
