/*
 * Shows the stored high scores and decides what the start button does. With at least one life, the
 * camera moves to gameplay and, after a 1.1 s delay, the menu raises OnHideMainMenu, asks
 * Manager_UI for the gameplay UI and sets GameOn. With no lives, the menu hides itself and opens a
 * lives panel. That panel offers a rewarded ad or a question. Either one adds a life on success
 * and shows a notification over the panel. When the panel closes with true, one life is spent and
 * gameplay starts the same way.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu_UI : MonoBehaviour {

    /// <summary>
    /// Manager_UI.ShowMainMenuPanel subscribes a handler that immediately destroys this menu's
    /// object, so raise it only when the menu is no longer needed.
    /// </summary>
    public Action OnHideMainMenu;

    [Header("UI Elements")]
    public TextMeshProUGUI highScoreText;
    public TextMeshProUGUI highScoreYogurtText;

    public RectTransform livesPanelMainMenuPosition;
    public RectTransform settingsPanelPosition;

    LevelManager lvlManager;
    Manager_UI uiManager;
    SFXManager sfxManager;

    LiveSystem liveSystem;

    UI_LivesPanel currentLivesPanel;
    
	void Start () {
        sfxManager = ServiceLocator.GetService<SFXManager>(false);
        uiManager = ServiceLocator.GetService<Manager_UI>(false);
        lvlManager = ServiceLocator.GetService<LevelManager>(false);
        liveSystem = ServiceLocator.GetService<LiveSystem>(true);

        // Both keys default to 0. A label is only overwritten when its score is above zero, so
        // with no saved score the prefab's own text stays.
        int packsScore = PlayerPrefs.GetInt("HighScore_Packs", 0);
        int yogurtScore = PlayerPrefs.GetInt("HighScore_Yogurt", 0);

        if(packsScore > 0) {
            highScoreText.text = packsScore.ToString();
        }
        if (yogurtScore > 0) {
            highScoreYogurtText.text = yogurtScore.ToString();
        }
    }

    public void BtnClicked () {
        sfxManager.BtnClicked();
    }

    public void OnStartGame_Clicked () {
        // A count of zero or below opens the lives panel instead of starting play.
        if (liveSystem.livesCount > 0) {
            // Start GamePlay
            StartGamePlay();
        }
        else {
            // Trigger Get lives sequance
            ShowAddLives();
        }
    }

    void StartGamePlay() {
        ServiceLocator.GetService<CameraController>(false).GoToGameplayPostion();
        // The menu stays on screen for 1.1 s after the camera move starts. Only then is it hidden
        // and the gameplay UI shown.
        LeanTween.delayedCall(1.1f, () => {

            if(OnHideMainMenu != null) {
                OnHideMainMenu();
            }
            
            uiManager.ShowGamePlayUI();
            lvlManager.GameOn = true;
            sfxManager.StartBtnClicked();
        });
    }

    public void OnSettings_Clicked () {

        // Raised before ShowSettings, so this menu is destroyed first. Manager_UI builds a fresh
        // main menu when settings close outside gameplay.
        if (OnHideMainMenu != null) {
            OnHideMainMenu();
        }

        uiManager.ShowSettings(settingsPanelPosition);
        BtnClicked();
    }

    public void OnExit_Clicked () {
        BtnClicked();
        Application.Quit();
    }

    public void ShowAddLives() {
        // Deactivated rather than destroyed, so the panel's close callback can show this same
        // instance again.
        gameObject.SetActive(false);

        // Instantiate LivesPanel from there
        currentLivesPanel = uiManager.ShowLivesPanel(GetComponent<RectTransform>(), uiManager.GetComponent<RectTransform>(), true, (state) => {
            // Close the panel
            gameObject.SetActive(true);
            if(currentLivesPanel.gameObject != null) {
                DestroyImmediate(currentLivesPanel.gameObject);
            }
            // True spends one life through ReduceLive and then starts play. False only restores
            // the menu and removes the panel.
            if (state) {

                // Start Life taking as going to level
                ServiceLocator.GetService<LiveSystem>(true).ReduceLive(1, null);
                StartGamePlay();
            }
        }, (AddLifeType addLifeType) => {
            // Fetched from ServiceLocator here, not taken from currentLivesPanel, for both
            // add-life paths.
            UI_LivesPanel livesPanel = ServiceLocator.GetService<UI_LivesPanel>(false);
            switch (addLifeType) {
                case AddLifeType.Ad:
                    MobileAds_Manager mobileAdsManager = ServiceLocator.GetService<LevelManager>(false).mobileAdsManager;
                    // Assigned, not added, so this handler replaces any earlier completion handler
                    // on the ads manager. The loading panel set at 287 is turned off again here
                    // whether or not the ad finished.
                    mobileAdsManager.OnRewardedVideoCompleted = (state) => {

                        string notificationTxt = string.Empty;
                        
                        if (state) {
                            notificationTxt = "You've gained 1 additional Life!";
                            ServiceLocator.GetService<LiveSystem>(true).AddLive(1, false, null);
                        }
                        else {
                            notificationTxt = "Video Ad couldn't be loaded!";
                        }
                        if (uiManager == null) {
                            uiManager = ServiceLocator.GetService<Manager_UI>(false);
                        }
                        uiManager.TriggerLoadingPanel(false);
                        livesPanel.gameObject.SetActive(true);

                        uiManager.ShowNotification(notificationTxt, currentLivesPanel.gameObject);
                    };
                    // The panel's timer is paused while the ad loads and plays.
                    livesPanel.TriggerTimer = false;
                    if (uiManager == null) {
                        uiManager = ServiceLocator.GetService<Manager_UI>(false);
                    }
                    uiManager.TriggerLoadingPanel(true);
                    mobileAdsManager.RequestRewardedVideo(true);
                    break;

                case AddLifeType.Question:
                    livesPanel.TriggerTimer = false;
                    livesPanel.gameObject.SetActive(false);
                    
                    Question questionPanel = uiManager.questionsPanelPrefab.GetComponent<Question>();
                    // A new subscription is made each time a question is chosen.
                    // OnQuestionAnswered_Callback removes itself on the first answer, so one
                    // answer grants at most one life.
                    questionPanel.OnAnswered += OnQuestionAnswered_Callback;
                    uiManager.questionsPanelPrefab.SetActive(true);
                    break;
                default:
                    break;
            }
        }, false);
    }

    /// <summary>
    /// Unsubscribes first so repeated question rounds never stack handlers. A correct answer adds
    /// exactly one life. The question panel is hidden, then ShowNotification hides
    /// currentLivesPanel and shows it again after notificationWaitingTime.
    /// </summary>
    void OnQuestionAnswered_Callback(bool state) {

        Question questionPanel = uiManager.questionsPanelPrefab.GetComponent<Question>();
        questionPanel.OnAnswered -= OnQuestionAnswered_Callback;

        string notificationTxt = string.Empty;
        
        if (state) {
            notificationTxt = "Correct Answer, You've gained 1 additional Life!";
            ServiceLocator.GetService<LiveSystem>(true).AddLive(1, false, null);
        }
        else {
            notificationTxt = "Wrong Answer!";
        }
        // Turn off life panel
        UI_LivesPanel livesPanel = ServiceLocator.GetService<UI_LivesPanel>(false);
        livesPanel.gameObject.SetActive(false);

        uiManager.questionsPanelPrefab.SetActive(false);

        uiManager.ShowNotification(notificationTxt, currentLivesPanel.gameObject);
    }
}
