/*
 * Drives the in-game HUD: each frame it shows the lives count and, while gameplay is active,
 * counts down a timed power-up badge. It opens the pause, extra-life and result screens through
 * the UI manager, passing lambdas that resume play, reload scene index 1 or chain on to the result
 * screen. Services are fetched in Start, so BtnClicked and Update rely on it having run. An extra
 * life can come from a rewarded ad or a question, and both report back with a notification on the
 * lives panel.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlay_UI : MonoBehaviour
{
    public Action OnBackFromUI;
    [Header("UI Elemenets")]
    public GameObject gamePlayElements;
    public RectTransform livesPanelGamePlayPosition;
    public GameObject packsImageGO;
    public GameObject yogurtImageGO;
    public GameObject tutorialUI;
    public TextMeshProUGUI packsCountText;
    public TextMeshProUGUI yogurtCountText;
    public TextMeshProUGUI livesTxt;
    public GameObject powerUpImage;
    [Header("Notification")]
    public GameObject notificationPanel;
    public float notificationWaitingTime = 2.5f;
    [Header("PowerUp")]
    public float scaleInTime = 1f;
    public float scaleOutTime = 0.5f;
    public LeanTweenType scaleInEaseType = LeanTweenType.easeOutBounce;
    public LeanTweenType scaleOutEaseType = LeanTweenType.easeInBounce;

    LevelManager lvlManager;
    Manager_UI uiManager;
    LiveSystem liveSystem;
    SFXManager sfxManager;
    /// <summary>
    /// Gates only the power-up countdown in Update; each resume path sets it back to true.
    /// </summary>
    bool update = true;

    UI_LivesPanel currentLivesPanel;

    PlayerController player;
    bool powerUpTimer;
    /// <summary>
    /// Total and remaining seconds of the countdown; their ratio drives the badge fill.
    /// </summary>
    float powerUpTime;
    float powerUpCurrentTime;
    Image fillingTimer;
    /// <summary>
    /// Set lazily by ShowPowerUP and read by PowerUpTimer, which only runs once ShowPowerUP has
    /// armed it, so it is set by then; it is a separate field from lvlManager.
    /// </summary>
    LevelManager levelManager;
    // Start is called before the first frame update
    void Start()
    {
        uiManager = ServiceLocator.GetService<Manager_UI>();
        lvlManager = ServiceLocator.GetService<LevelManager>();
        liveSystem = ServiceLocator.GetService<LiveSystem>(true);
        sfxManager = ServiceLocator.GetService<SFXManager>();
        player = ServiceLocator.GetService<PlayerController>();

        //tutorial
        if (PlayerPrefs.GetInt("tutorial_done", 0) == 0)
        {
            // The flag is written before the tutorial is shown, so it appears on the first run
            // only, and it is marked done even when no tutorialUI is assigned; the copy is
            // destroyed after 10 seconds.
            PlayerPrefs.SetInt("tutorial_done", 1);
            if (tutorialUI)
            {
                GameObject go = Instantiate(tutorialUI, this.transform);
                go.SetActive(true);
                DestroyObject(go, 10);
            }
        }
    }

    public void BtnClicked()
    {
        sfxManager.BtnClicked();
    }
    public void Update()
    {
        // Refreshed before the update gate, so the count stays current while the countdown is
        // held.
        livesTxt.text = "x" + liveSystem.livesCount;

        if (!update) return;
        PowerUpTimer();
    }

    void ConsumeLive() {
        gamePlayElements.SetActive(true);
        update = true;
    }

    public void OnBackFromGamePlayUI()
    {
        ShowGamePause();
        lvlManager.Paused(true);

        BtnClicked();
    }

    #region GamePause
    public void ShowGamePause() {
        // Leaving loads scene index 1 and then raises OnBackFromUI if anyone subscribed.
        uiManager.ShowPauseMenu(GetComponent<RectTransform>(), (isContinue) => {
            if (isContinue)
            {
                lvlManager.Paused(false);
                gamePlayElements.SetActive(true);
                update = true;
            }
            else {
                SceneManager.LoadScene(1);
                if (OnBackFromUI != null)
                    OnBackFromUI();
            }

        });
    }

    #endregion
    #region AddLives
    //provide a place where user can gain new lives after loss a life.

    public void ShowAddLives(int packs, int yogurts) {

        // The first callback takes the panel's outcome: true spends a life through ReduceLive,
        // calls IsContinue and resumes; false moves on to the result screen with the packs and
        // yogurts captured here. The second callback handles a request for an extra life.
        currentLivesPanel = uiManager.ShowLivesPanel(GetComponent<RectTransform>(), GetComponent<RectTransform>(), true, (state) => {

            if (state)
            {
                ServiceLocator.GetService<LiveSystem>(true).ReduceLive();
                lvlManager.IsContinue();
                gamePlayElements.SetActive(true);
                update = true;
            }
            else {
                ShowGameResult(packs, yogurts);
            }

        }, (addLifeType) => {
            UI_LivesPanel currentLivePanel = ServiceLocator.GetService<UI_LivesPanel>();
            switch (addLifeType) {
                case AddLifeType.Ad:
                    {
                        Debug.Log("[GameResult_UI] (Add new life)");
                        MobileAds_Manager adsManager = ServiceLocator.GetService<LevelManager>().mobileAdsManager;
                        Debug.Log("[GameResult_UI] (Add new life) adsManager: " + adsManager);
                        // Assigned before the video is requested so the result is caught; on
                        // success it adds one life, and in both cases it hides the loading panel,
                        // reactivates this HUD and shows the message on the panel returned by
                        // ShowLivesPanel.
                        adsManager.OnRewardedVideoCompleted = (state) =>
                        {
                            Debug.Log("[GameResult_UI] (Add new life) state: " + state);
                            string msg = string.Empty;

                            if (state) {
                                msg = "You've gained 1 additional Life!";
                                ServiceLocator.GetService<LiveSystem>(true).AddLive();
                            }
                            else msg = "Video Ad couldn't be loaded!";

                            if (uiManager == null)
                                uiManager = ServiceLocator.GetService<Manager_UI>();

                            uiManager.TriggerLoadingPanel(false);
                            gameObject.SetActive(true);
                            uiManager.ShowNotification(msg, currentLivesPanel.gameObject);
                        };
                        Debug.Log("[GameResult_UI] (Add new life) livesPanel: " + currentLivePanel);
                        currentLivePanel.TriggerTimer = false;

                        if (uiManager == null)
                            uiManager = ServiceLocator.GetService<Manager_UI>();

                        // The loading panel stays up until the completion handler above turns it
                        // off.
                        uiManager.TriggerLoadingPanel(true); 
                        adsManager.RequestRewardedVideo(true);
                    }
                    break;
                case AddLifeType.Question:
                    {
                        currentLivePanel.TriggerTimer = false;
                        // This HUD is hidden while the question panel, a shared object held by the
                        // UI manager, is shown.
                        gameObject.SetActive(false);
                        Question questionComponent = uiManager.questionsPanelPrefab.GetComponent<Question>();
                        // Removed again in OnQuestionAnswered_Callback, so each opening handles
                        // one answer and handlers do not pile up.
                        questionComponent.OnAnswered += OnQuestionAnswered_Callback;
                        uiManager.questionsPanelPrefab.SetActive(true);
                    }
                    break;
            }

        }, true);
    }

    private void OnQuestionAnswered_Callback(bool state)
    {
        Question questionComponent = uiManager.questionsPanelPrefab.GetComponent<Question>();
        questionComponent.OnAnswered -= OnQuestionAnswered_Callback;
        string msg = string.Empty;
        if (state)
        {
            ServiceLocator.GetService<LiveSystem>(true).AddLive();
            msg = "Correct Answer, You've gained 1 additional Life!";
        }
        else
        {
            msg = "Wrong Answer!";
        }
        gameObject.SetActive(true);
        uiManager.questionsPanelPrefab.SetActive(false);
        gameObject.SetActive(true);
        // Uses the panel stored by ShowAddLives, so that must have run first.
        uiManager.ShowNotification(msg, currentLivesPanel.gameObject);
    }

    #endregion

    #region GameResult
    public void ShowGameResult(int packs, int yogurts)
    {
        // Either answer, retry or not, loads scene index 1 and then raises OnBackFromUI.
        uiManager.ShowGameResult(GetComponent<RectTransform>(), (retry)=> {
            if (retry)
            {
                SceneManager.LoadScene(1);
                if (OnBackFromUI != null)
                    OnBackFromUI();
            }
            else
            {
                SceneManager.LoadScene(1);
                if (OnBackFromUI != null)
                    OnBackFromUI();
            }
        }, packs, yogurts);
    }

    #endregion
    #region PowerUp
    /// <summary>
    /// time is the length in seconds. With the default -1, or any time not above 0, no countdown
    /// runs and the power-up stays until HidePowerUp is called.
    /// </summary>
    public void ShowPowerUP(Sprite powerUpSprite, float time = -1)
    {

        if (powerUpSprite != null)
        {
            // Only the first child's Image gets the sprite; a null sprite keeps the previous one.
            powerUpImage.transform.GetChild(0).GetComponent<Image>().sprite = powerUpSprite;
        }

        // Starting at zero scale lets the bounce tween grow the badge to full size over
        // scaleInTime.
        powerUpImage.transform.localScale = Vector3.zero;
        powerUpImage.SetActive(true);

        LeanTween.scale(powerUpImage, Vector3.one, scaleInTime).setEase(scaleInEaseType);



        // The root Image is the countdown fill, so it starts full each time.
        powerUpImage.GetComponent<Image>().fillAmount = 1;

        if (fillingTimer == null) fillingTimer = powerUpImage.GetComponent<Image>();
        if (levelManager == null) levelManager = ServiceLocator.GetService<LevelManager>();

        powerUpCurrentTime = powerUpTime = time;
        // Arming only for positive times also keeps PowerUpTimer from dividing by a zero or
        // negative total.
        powerUpTimer = time > 0;
    }

    void PowerUpTimer()
    {
        if (!powerUpTimer) return;
        // The countdown freezes while the level reports it cannot move, and resumes from the same
        // remaining time.
        if (!levelManager.CanMove) return;

        if (powerUpCurrentTime > 0)
        {
            powerUpCurrentTime -= Time.deltaTime;
        }

        if (powerUpCurrentTime <= 0)
        {
            // Clamping makes the final fill exactly 0; HidePowerUp clears powerUpTimer, so this
            // branch runs once per power-up.
            powerUpCurrentTime = 0;

            HidePowerUp();
        }

        // Fill is remaining over total: 3 seconds left of 6 gives 0.5.
        fillingTimer.fillAmount = powerUpCurrentTime / powerUpTime;
    }

    public void HidePowerUp()
    {
        powerUpTimer = false;

        // Cancelling first stops a still-running scale-in from fighting the scale-out; the object
        // is deactivated only after it has shrunk to zero.
        LeanTween.cancel(powerUpImage);
        LeanTween.scale(powerUpImage, Vector3.zero, scaleOutTime).setEase(scaleOutEaseType).setOnComplete(() => {
            powerUpImage.SetActive(false);
        });

        // PowerUpTmrUp(true) is called only while one of the player's three power-up flags is set,
        // whether the countdown ended or the badge was hidden directly.
        if (player.hasVitaIron || player.boostPacks || player.slowMotion) {
            player.PowerUpTmrUp(true);
        }
    }
    #endregion
}
