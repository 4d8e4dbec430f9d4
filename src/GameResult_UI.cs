using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen shown after a round; shows collected items, lives count and the countdown to the
/// next life, and routes Continue/Return presses to the caller.
/// </summary>
public class GameResult_UI : MonoBehaviour {

    [Header("Gameplay info")]
    public TextMeshProUGUI coinsValueText;
    public TextMeshProUGUI yogurtValueText;

    [Header("Lives UI Elements")]
    public TextMeshProUGUI currentLivesCountText;
    public TextMeshProUGUI currentLiveTimerText;
    public Image currentLivesTimerImage;
    public GameObject loadingUI;

    [Header("Navigation Buttons")]
    public GameObject addNewLifeButton;
    public GameObject continueButton;
    public GameObject backButton;

    LiveSystem liveSystem;
    LiveSystemConfiguration config;

    public bool enableInteraction;

    /// <summary>
    /// Param: bool - wether is (retry) or (return)
    /// </summary>
    public Action<bool> OnHideGameResult;

    SFXManager sfxManager;

    /// <summary>
    /// Runs before ShowResult can set enableInteraction, so the add-life button starts from the
    /// Inspector value.
    /// </summary>
    void Awake () {
        addNewLifeButton.SetActive(enableInteraction);
    }

    private void Start() {
        sfxManager = ServiceLocator.GetService<SFXManager>(false);
        CheckReferences();
    }

    public void BtnClicked() {
        Debug.Log("GAMEOVER");
        sfxManager.BtnClicked();
    }

    /// <summary>
    /// Lives text and timer refresh every frame, so the countdown keeps moving while this screen is
    /// open.
    /// </summary>
    void Update() {
        CheckReferences();
        currentLivesCountText.text = liveSystem.livesCount.ToString() + " Lives";

        // Seconds left until the next life. Example: LiveAdditionTime 5 and PassedSeconds 130
        // gives 300 - 130 = 170, shown as "02:50".
        int remainingSeconds = (config.LiveAdditionTime * 60) - liveSystem.PassedSeconds;
        int mins = remainingSeconds / 60;
        // Minutes above 99 are printed unpadded so three-digit values are not cut to two digits.
        currentLiveTimerText.text = (mins > 99 ? mins.ToString() : mins.ToString("00")) + ":" + (remainingSeconds % 60).ToString("00") + " to new life";
        // The 60f forces float division; with integer division the fill would stay 0 until a full
        // period had passed.
        currentLivesTimerImage.fillAmount = liveSystem.PassedSeconds / (config.LiveAdditionTime * 60f);
    }

    void CheckReferences () {
        if (liveSystem == null) {
            liveSystem = ServiceLocator.GetService<LiveSystem>(true);
        }
        if (config == null) {
            config = ServiceLocator.GetService<LiveSystemConfiguration>(true);
        }
        // Trigger Buttons depending on the UI type
        TriggerButtons(enableInteraction);
    }

    /// <summary>
    /// With interaction on, the add-life and back buttons are shown; with it off, both are hidden.
    /// </summary>
    void TriggerButtons (bool enable) {
        if (enable) {
            addNewLifeButton.SetActive(true);
            backButton.SetActive(true);
        }
        else {
            addNewLifeButton.SetActive(false);
            backButton.SetActive(false);
        }
    }

    /// <summary>
    /// Listeners are cleared first, so calling it twice on one instance does not make a press run
    /// its handler twice.
    /// </summary>
    public void ShowResult (int distance = 0, int yogurtCount = 0, int packsCount = 0, bool enableEnteraction = false, Action addLifeButton_Callback = null, Action<bool> OnHide_Callback = null) {
        // Gameplay Data
        coinsValueText.text = packsCount.ToString();
        yogurtValueText.text = yogurtCount.ToString();

        enableInteraction = enableEnteraction;

        // clear events
        addNewLifeButton.GetComponent<Button>().onClick.RemoveAllListeners();
        continueButton.GetComponent<Button>().onClick.RemoveAllListeners();
        backButton.GetComponent<Button>().onClick.RemoveAllListeners();

        // Register Add Life button callback
        addNewLifeButton.GetComponent<Button>().onClick.AddListener(()=> {
            Debug.Log("[GameResult_UI] (Add new life)");

            MobileAds_Manager mobileAdsManager = ServiceLocator.GetService<LevelManager>(false).mobileAdsManager;
            // Assigned, not added, so one finished video adds one life and replaces any earlier handler.
            mobileAdsManager.OnRewardedVideoCompleted = (state) => {
                Debug.Log("[GameResult_UI] (Add new life) {Completed} state: " + state);
                // Increment life count
                if(state) {
                    liveSystem.AddLive(1, false, null);
                }
                // The loading overlay is hidden whether or not the video completed, so a failed ad
                // does not leave the screen blocked.
                loadingUI.SetActive(false);
            };
            // Trigger Loading UI without removing (Game Result screen)
            loadingUI.SetActive(true);
            mobileAdsManager.RequestRewardedVideo(true);
            if(addLifeButton_Callback != null) {
                addLifeButton_Callback();
            }
        });

        // Without a hide callback, Continue and Return get no listeners from here.
        if(OnHide_Callback != null) {
            // Register Continue button callback
            continueButton.GetComponent<Button>().onClick.AddListener(()=> {
                if (OnHide_Callback != null) {
                    OnHide_Callback(true);
                }
            });

            // Register Return button callback
            backButton.GetComponent<Button>().onClick.AddListener(()=> {
                if (OnHide_Callback != null) {
                    OnHide_Callback(false);
                }
            });
        }
        
        CheckReferences();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// This overload only stores the callback in OnHideGameResult; it adds no listeners and neither
    /// shows the screen nor enables interaction.
    /// </summary>
    public void ShowResult (int distance = 0, int yogurtCount = 0, int packsCount = 0,Action<bool> OnHide_Callback = null) {
        // Gameplay Data
        coinsValueText.text = packsCount.ToString();
        yogurtValueText.text = yogurtCount.ToString();

        OnHideGameResult = OnHide_Callback;
    }

    public void OnRetry_Clicked () {
    }

    public void OnExitGamePlay_Clicked () {
    }
}
