/*
 * Copies LevelManager's music, SFX and vibration flags into three toggles at Start. Each toggle
 * callback writes its toggle's value back and plays the click sound. Closing raises
 * OnCloseSettings, which Manager_UI.ShowSettings uses to destroy this panel and reopen gameplay or
 * the main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Settings_UI : MonoBehaviour {

    public Action OnCloseSettings;

    public Toggle sfxToggle;
    public Toggle musicToggle;
    public Toggle vibrationToggle;

    LevelManager levelManager;
    SFXManager sfxManager;

    void Start () {
        sfxManager = ServiceLocator.GetService<SFXManager>(false);
        levelManager = ServiceLocator.GetService<LevelManager>(false);
        musicToggle.isOn = levelManager.IsMusicOn;
        sfxToggle.isOn = levelManager.IsSFXOn;
        vibrationToggle.isOn = levelManager.IsVibrationOn;
    }

    public void BtnClicked () {
        // Looked up on demand so this works even if a callback runs before Start.
        if (sfxManager == null) {
            sfxManager = ServiceLocator.GetService<SFXManager>(false);
        }
        sfxManager.BtnClicked();
    }

    public void OnMusicToggle_CallBack () {
        if(levelManager == null) {
            levelManager = ServiceLocator.GetService<LevelManager>(false);
        }
        // Reads the toggle's state at call time, so the flag always matches what the toggle shows.
        levelManager.IsMusicOn = musicToggle.isOn;
        BtnClicked();
    }

    public void OnSFXToggle_CallBack () {
        if (levelManager == null) {
            levelManager = ServiceLocator.GetService<LevelManager>(false);
        }
        levelManager.IsSFXOn = sfxToggle.isOn;
        BtnClicked();
    }

    public void OnVibrationToggle_CallBack () {
        if (levelManager == null) {
            levelManager = ServiceLocator.GetService<LevelManager>(false);
        }
        levelManager.IsVibrationOn = vibrationToggle.isOn;
        BtnClicked();
    }

    public void OnCloseSettings_Clicked () {
        BtnClicked();
        // With no subscriber, closing only plays the click sound and the panel stays.
        if(OnCloseSettings != null) {
            OnCloseSettings();
        }
    }
}
