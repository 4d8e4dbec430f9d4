/*
 * Drives screen flow by instantiating panel prefabs and wiring each panel's close event to destroy
 * that instance. Main menu leads to gameplay or settings. Gameplay's back event returns to a new
 * main menu. Closing settings returns to gameplay or the main menu depending on isGamePlay.
 * Result, pause and lives panels are created under a caller-given parent and report back through
 * callbacks. The class also shows one power-up notice at a time, toggles a loading overlay, and
 * shows a timed notification that temporarily hides a given panel. Every Show method does nothing
 * when its prefab is unassigned.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class Manager_UI : MonoBehaviour {

    [Header("UI Prefab References")]
    public RectTransform loadingPanel;
    public GameObject questionsPanelPrefab;
    public GameObject notificationPanel;

    [Header("UI Linked Prefabs")]
    public GameObject mainMenuPanelPrefab;
    public GameObject livesPanelPrefab;
    public GameObject settingsPanelPrefab;
    public GameObject gamePlayPanelPrefab;
    public GameObject gameResultPanelPrefab;
    public GameObject gamePausePanelPrefab;

    [Header("UI Scene References")]
    public GameObject shieldPowerUpTxt;
    public GameObject vitaIronPowerUpTxt;
    public GameObject addLifePowerUpTxt;
    public GameObject slowMotionPowerUpTxt;
    public GameObject multiplePowerUpTxt;

    SFXManager sfxManager;
    /// <summary>
    /// Holds the most recent hide coroutine so a new power-up can cancel it.
    /// </summary>
    IEnumerator hidePowerUpItem;

    [Space]
    public float notificationWaitingTime = 2.5f;
    public bool isGamePlay;

    private void Start() {
        sfxManager = ServiceLocator.GetService<SFXManager>(false);
        ShowMainMenuPanel();
    }

    public void BtnClicked() {
        sfxManager.BtnClicked();
    }

    /// <summary>
    /// All five notices are hidden first, so at most one shows. A type not matched below leaves all
    /// hidden.
    /// </summary>
    public void PowerUpCollected(ObjectType powerUpType) {

        shieldPowerUpTxt.SetActive(false);
        vitaIronPowerUpTxt.SetActive(false);
        addLifePowerUpTxt.SetActive(false);
        slowMotionPowerUpTxt.SetActive(false);
        multiplePowerUpTxt.SetActive(false);

        // The earlier 5 s timer is stopped, so it cannot hide a newer notice of the same type early.
        if (hidePowerUpItem != null)
            StopCoroutine(hidePowerUpItem);

        if (powerUpType == ObjectType.PowerUpShield) {
            shieldPowerUpTxt.SetActive(true);
            // The enumerator is stored in the same expression that starts it, so StopCoroutine at
            // the next pickup stops exactly this one.
            StartCoroutine(hidePowerUpItem = HidePowerUpItem(shieldPowerUpTxt, 5f));
        }
        else if (powerUpType == ObjectType.VitaIronPowerUp) {
            vitaIronPowerUpTxt.SetActive(true);
            StartCoroutine(hidePowerUpItem = HidePowerUpItem(vitaIronPowerUpTxt, 5f));
        }
        else if (powerUpType == ObjectType.PowerUpAddLife) {
            addLifePowerUpTxt.SetActive(true);
            StartCoroutine(hidePowerUpItem = HidePowerUpItem(addLifePowerUpTxt, 5f));
        }
        else if (powerUpType == ObjectType.PowerUpSlowMotion) {
            slowMotionPowerUpTxt.SetActive(true);
            StartCoroutine(hidePowerUpItem = HidePowerUpItem(slowMotionPowerUpTxt, 5f));
        }
        else if (powerUpType == ObjectType.PowerUpBoost) {
            multiplePowerUpTxt.SetActive(true);
            StartCoroutine(hidePowerUpItem = HidePowerUpItem(multiplePowerUpTxt, 5f));
        }
    }

    IEnumerator HidePowerUpItem(GameObject txt, float time) {
        yield return new WaitForSeconds(time);
        txt.SetActive(false);
    }

    public void ShowMainMenuPanel() {
        if (mainMenuPanelPrefab) {
            // Each call creates a new instance under this object. Earlier menus are not tracked
            // here and are removed only by their own OnHideMainMenu.
            RectTransform mainMenuRT = Instantiate(mainMenuPanelPrefab, transform).GetComponent<RectTransform>();
            MainMenu_UI mainMenu = mainMenuRT.GetComponent<MainMenu_UI>();
            // The null check uses Unity's object test, so the handler does nothing if the menu was
            // already destroyed.
            mainMenu.OnHideMainMenu += ()=> {
                if (mainMenuRT) {
                    DestroyImmediate(mainMenuRT.gameObject);
                }
            };
            mainMenuRT.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the new panel, or null when livesPanelPrefab is unset. TriggerTimer is set after
    /// ShowUI, so it overrides whatever ShowUI leaves.
    /// </summary>
    public UI_LivesPanel ShowLivesPanel(RectTransform positionRT, RectTransform parent, bool livesPanelInteraction = false, Action<bool> hideLivesPanel_Callback = null, Action<AddLifeType> addLiveCallback = null, bool triggerTimer = true) {
        if (livesPanelPrefab) {
            RectTransform livesPanelRT = Instantiate(livesPanelPrefab, parent).GetComponent<RectTransform>();
            UI_LivesPanel livesPanel = livesPanelRT.GetComponent<UI_LivesPanel>();
            livesPanel.ShowUI(livesPanelInteraction, addLiveCallback, hideLivesPanel_Callback);
            livesPanel.TriggerTimer = triggerTimer;

            // The panel is hidden at once but destroyed one second later.
            livesPanel.OnHide += ()=> {
                if (livesPanelRT != null) {
                    livesPanelRT.gameObject.SetActive(false);
                    Destroy(livesPanelRT.gameObject, 1f);
                }
            };

            // Copies the world position of positionRT, only when one is given.
            if (positionRT) {
                livesPanelRT.transform.position = positionRT.transform.position;
            }

            livesPanelRT.gameObject.SetActive(true);

            return livesPanel;
        }
        return null;
    }

    public void ShowGamePlayUI() {
        if (gamePlayPanelPrefab) {
            RectTransform gamePlayRT = Instantiate(gamePlayPanelPrefab, transform).GetComponent<RectTransform>();
            GamePlay_UI gamePlayUI = gamePlayRT.GetComponent<GamePlay_UI>();
            // Going back destroys the gameplay UI and builds a fresh main menu.
            gamePlayUI.OnBackFromUI += ()=> {
                if (gamePlayRT) {
                    DestroyImmediate(gamePlayRT.gameObject);
                }
                ShowMainMenuPanel();
            };
            gamePlayUI.gameObject.SetActive(true);
        }
    }

    public void ShowSettings(RectTransform positionRT) {
        if (settingsPanelPrefab) {
            RectTransform settingsPanelRT = Instantiate(settingsPanelPrefab, transform).GetComponent<RectTransform>();
            if (positionRT) {
                settingsPanelRT.transform.position = positionRT.transform.position;
            }

            Settings_UI setting = settingsPanelRT.GetComponent<Settings_UI>();
            setting.OnCloseSettings += () => {
                if (settingsPanelRT) {
                    DestroyImmediate(settingsPanelRT.gameObject);
                }

                // This class never assigns isGamePlay, so its current value alone picks where
                // closing settings leads.
                if (isGamePlay) {
                    ShowGamePlayUI();
                }
                else {
                    ShowMainMenuPanel();
                }
            };

            settingsPanelRT.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Always passes distance 0 with interaction enabled. The wrapper forwards the retry flag to
    /// the caller before destroying the result panel.
    /// </summary>
    public void ShowGameResult(RectTransform parent, Action<bool> OnResultButtonPressed, int packs = 0, int yogurts = 0, Action AddLife_Callback = null) {
        if (gameResultPanelPrefab) {
            RectTransform gameResultRT = Instantiate(gameResultPanelPrefab, parent).GetComponent<RectTransform>();
            GameResult_UI gameResult = gameResultRT.GetComponent<GameResult_UI>();

            gameResult.ShowResult(0, yogurts, packs, true, AddLife_Callback, (retry) => {

                if (OnResultButtonPressed != null) {
                    OnResultButtonPressed(retry);
                }

                if (gameResultRT != null) {
                    DestroyImmediate(gameResultRT.gameObject);
                }
            });
            gameResultRT.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// bool - wether to retry or to return to Main Menu
    /// </summary>
    /// <param name="OnResultButtonPressed"></param>
    public void ShowPauseMenu(RectTransform parent, Action<bool> OnResultButtonPressed) {
        if (gamePausePanelPrefab) {
            RectTransform gamePauseRT = Instantiate(gamePausePanelPrefab, parent).GetComponent<RectTransform>();
            GamePause_UI gamePause = gamePauseRT.GetComponent<GamePause_UI>();
            // Same pattern as ShowGameResult: the caller's callback runs first, then the pause
            // panel is destroyed.
            gamePause.ShowPauseMenu((isContinue) => {

                if (OnResultButtonPressed != null) {
                    OnResultButtonPressed(isContinue);
                }

                if (gamePauseRT) {
                    DestroyImmediate(gamePauseRT.gameObject);
                }
            });
            gamePauseRT.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Trigger Loading screen from Installed Ad
    /// </summary>
    /// <param name="state"></param>
    public void TriggerLoadingPanel(bool state) {

        // Load page
        loadingPanel.gameObject.SetActive(state);
        // Moving it to the last sibling draws it above the other panels under the same parent.
        if (state) {
            loadingPanel.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Calls are not serialized: a second call while one is running starts another coroutine.
    /// Whichever finishes first hides the panel and clears the text.
    /// </summary>
    public void ShowNotification(string text, GameObject livesPanel) {
        if(notificationPanel == null) {
            return;
        }
        
        notificationPanel.transform.SetAsLastSibling();
        notificationPanel.GetComponentInChildren<TextMeshProUGUI>(true).text = text;
        StartCoroutine(ShowNotification(livesPanel));
    }
    /// <summary>
    /// Hides livesPanel, resets the first child's rotation and scales it to 1 over 0.1 s, then
    /// waits notificationWaitingTime (2.5 s by default). After the wait it starts a scale to zero,
    /// deactivates the panel at once, clears the text and reactivates livesPanel.
    /// </summary>
    IEnumerator ShowNotification(GameObject livesPanel) {
        livesPanel.SetActive(false);
        GameObject notificationTextObject = notificationPanel.transform.GetChild(0).gameObject;
        notificationTextObject.transform.localEulerAngles = Vector3.zero;
        LeanTween.scale(notificationTextObject, Vector3.one, 0.1f);
        notificationPanel.SetActive(true);
        yield return new WaitForSeconds(notificationWaitingTime);
        LeanTween.scale(notificationTextObject, Vector3.zero, 0.1f);
        notificationPanel.SetActive(false);
        notificationPanel.GetComponentInChildren<TextMeshProUGUI>(true).text = string.Empty;
        livesPanel.SetActive(true);
    }
}
