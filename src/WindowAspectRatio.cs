/*
 * Keeps a windowed game at a 16:9 shape through a single persistent instance. LateUpdate stores
 * the window size and calls SetWindowRatio when the height is more than 2 pixels off the 16:9
 * height. SetWindowRatio then trims the larger dimension, at most once per half second.
 */
using UnityEngine;

public class WindowAspectRatio : MonoBehaviour {

    public static WindowAspectRatio instance;

    public static int windowX = 1280;
    public static int windowY = 720;

    float lastRatioSet;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

	void LateUpdate () {
        if (!Screen.fullScreen)
        {
            windowX = Screen.width;
            windowY = Screen.height;
            // Integer division rounds down: a width of 1000 gives 62*9 = 558, not 562.5.
            if (Mathf.Abs((windowX / 16 * 9) - windowY) > 2)
            {
                SetWindowRatio();
            }
        }
    }

    public void SetWindowRatio()
    {
        if (Time.time - lastRatioSet > 0.5f)
        {
            if (Screen.height > Screen.width / 16 * 9)
            {
                Screen.SetResolution(Screen.width, Screen.width / 16 * 9, false);
            }
            else if (Screen.width > Screen.height / 9 * 16)
            {
                Screen.SetResolution(Screen.height / 9 * 16, Screen.height, false);
            }
            lastRatioSet = Time.time;
        }
    }
}
