/*
 * Toggles game sound on and off from a button, storing the choice in PlayerPrefs and applying it
 * to an audio mixer volume parameter.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class ToggleSoundButton : MonoBehaviour {
    public Button button;
    public Image buttonImage;
    public Sprite noSoundOverrideSprite;
    public AudioMixer audioMixer;

    private static string soundVolumeParameter = "SoundVol";

    /// <summary>
    /// A missing pref counts as on; setting saves the pref and sets the mixer parameter to 0 dB or
    /// -80 dB.
    /// </summary>
    bool isSoundOn {
        get {
            return PlayerPrefs.GetInt("SoundOnOff", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("SoundOnOff",value ? 1 : 0);
            PlayerPrefs.Save();
            audioMixer.SetFloat(soundVolumeParameter, value ? 0f : -80f);
        }
    }

    private void Start() {
        button.onClick.AddListener( HandleOnClick );
        // Re-applies the saved value so the mixer matches it at startup.
        isSoundOn = PlayerPrefs.GetInt("SoundOnOff", 1) == 1;
        UpdateUI();
    }

    private void HandleOnClick() {
        isSoundOn = !isSoundOn;
        PlayerPrefs.SetInt("SoundOnOff",isSoundOn ? 1 : 0);
        PlayerPrefs.Save();
        UpdateUI();
    }

    private void UpdateUI() {
        // A null override shows the button's normal sprite.
        buttonImage.overrideSprite = isSoundOn ? null : noSoundOverrideSprite;
    }
}
