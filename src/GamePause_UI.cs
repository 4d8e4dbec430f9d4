/*
 * Pause-menu buttons: each one hides the menu, reports the choice to the callback stored by
 * ShowPauseMenu (true to continue, false to exit), then plays the click sound from the SFXManager
 * fetched in Start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePause_UI : MonoBehaviour
{
    public Action<bool> OnHidePauseMenu;
    SFXManager sfxManager;
    // Start is called before the first frame update
    void Start()
    {
        sfxManager = ServiceLocator.GetService<SFXManager>();
    }

    public void BtnClicked()
    {
        sfxManager.BtnClicked();
    }

    public void ShowPauseMenu(Action<bool> OnHidePauseMenu_callback)
    {
        // Replaces any earlier callback; until this is called the buttons report nothing.
        OnHidePauseMenu = OnHidePauseMenu_callback;
    }
    public void OnExitGamePlay_Clicked() {
        gameObject.SetActive(false);

        if (OnHidePauseMenu != null)
            OnHidePauseMenu(false);

        BtnClicked();
    }

    public void OnContinueGamePlay_Clicked()
    {
        gameObject.SetActive(false);
        if (OnHidePauseMenu != null)
            OnHidePauseMenu(true);

        BtnClicked();
    }
}
