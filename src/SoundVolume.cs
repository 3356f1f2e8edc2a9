/*
 * Maps 0–100 volume settings to decibel levels on an AudioMixer and saves them in PlayerPrefs.
 * Awake keeps the first instance alive across scene loads and destroys later copies. Start
 * restores the saved levels, using 100 when none is saved. The static setters go through instance,
 * so they depend on Awake having run.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundVolume : MonoBehaviour
{
    public AudioMixer masterMixer;
    public static SoundVolume instance;

    //-8.3625f is the calculated "normal" sound volume when our sound volume is 100%.
    //-6.825f is the calculated "normal" music volume when our music volume is 100%.
    public static float soundMax = -8.3625f;
    public static float musicMax = -6.825f;
    public static float dialogueMax = 1.14f;

    // Use this for initialization
    void Awake ()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start ()
    {
        RestoreVolume();
    }

    /// <summary>
    /// param names an exposed mixer parameter and volume is in decibels, where -80 acts as silence.
    /// </summary>
    void SetVolume (string param, float volume)
    {
        //to go between 100%-0%, we go between -80 and whatever xxVol is.
        masterMixer.SetFloat(param, volume);
    }

    public static void SetSoundVol (int volume)
    {
        // Both sound groups share one level and one saved setting.
        instance.SetVolume("SoundVol", Mathf.Lerp(-80f, soundMax, PercentToLerpFactor(volume)));
        instance.SetVolume("Sound2Vol", Mathf.Lerp(-80f, soundMax, PercentToLerpFactor(volume)));
        PlayerPrefs.SetInt("SoundVol", volume);
    }

    public static void SetMusicVol (int volume)
    {
        instance.SetVolume("MusicVol", Mathf.Lerp(-80f, musicMax, PercentToLerpFactor(volume)));
        PlayerPrefs.SetInt("MusicVol", volume);
    }

    public static void SetDialogueVol (int volume)
    {
        // Dialogue and radio share one level.
        instance.SetVolume("DialogueVol", Mathf.Lerp(-80f, dialogueMax, PercentToLerpFactor(volume)));
        instance.SetVolume("RadioVol", Mathf.Lerp(-80f, dialogueMax, PercentToLerpFactor(volume)));
        PlayerPrefs.SetInt("DialogueVol", volume);
    }

    /// <summary>
    /// Returns 0.5 + percent/200, so 100 gives 1 and 50 gives 0.75, while 0 or any negative percent
    /// returns 0 for full silence. Example: SetMusicVol(50) lerps from -80 to -6.825 by 0.75,
    /// giving about -25.1 dB.
    /// </summary>
    static float PercentToLerpFactor (float percent)
    {
        percent /= 100f;
        float result = .5f;
        result += (percent / 2);
        return result > 0.5 ? result : 0f;
        
    }

    void RestoreVolume ()
    {
        // The second argument is used only when nothing is stored under the key.
        SetSoundVol(PlayerPrefs.GetInt("SoundVol", 100));
        SetMusicVol(PlayerPrefs.GetInt("MusicVol", 100));
        SetDialogueVol(PlayerPrefs.GetInt("DialogueVol", 100));
    }

}
