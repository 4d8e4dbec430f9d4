/*
 * Panel that shows the current lives, the time until the next life and a countdown image, with
 * Back, Continue and extra-life buttons. ShowUI swaps in new button callbacks, restarts the
 * countdown and shows the panel. Each frame, Update fetches the live system and config again and
 * reapplies button visibility, so the buttons follow the lives count while the panel is open. When
 * the countdown reaches waitingTime, Update clicks Back on the player's behalf.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_LivesPanel : MonoBehaviour
{
    [Header("UI Elements")]
    public TextMeshProUGUI currentLivesCountText;
    public TextMeshProUGUI currentLiveTimerText;
    [Space]
    public Image currentLivesTimerImage;
    [Space]
    public GameObject or;
    public GameObject addNewLifeButton;
    public GameObject addNewLifeButtonQuestion;
    public GameObject backButton;
    public GameObject continueButton;
    [Space]
    [Header("Behaviour")]
    public bool enableInteraction;
    LiveSystem liveSystem;
    LiveSystemConfiguration config;
    
    float currentTime;
    public float waitingTime = 3f;
    public bool TriggerTimer { get; set; }

    public Action OnHide;

    void Awake()
    {
        // Only the ad button is set here; the others are set when Start calls CheckReferences.
        addNewLifeButton.SetActive(enableInteraction);
    }

    void Start()
    {
        CheckReferences();
    }

    public void ShowUI(bool enableEnteraction, Action<AddLifeType> addLifeButton_Callback,
        Action<bool> continue_back_callback)
    {
        // clear events
        addNewLifeButton.GetComponent<Button>().onClick.RemoveAllListeners();
        // Clearing all four buttons first keeps repeated ShowUI calls from stacking old callbacks.
        addNewLifeButtonQuestion.GetComponent<Button>().onClick.RemoveAllListeners();
        backButton.GetComponent<Button>().onClick.RemoveAllListeners();
        continueButton.GetComponent<Button>().onClick.RemoveAllListeners();

        enableInteraction = enableEnteraction;

        // add
        if (addLifeButton_Callback != null)
        {
            // Both extra-life buttons go to the same callback, which tells them apart by the
            // AddLifeType passed.
            addNewLifeButton.GetComponent<Button>().onClick.AddListener(
                () => { addLifeButton_Callback(AddLifeType.Ad); }
            );
            addNewLifeButtonQuestion.GetComponent<Button>().onClick.AddListener(
                () => { addLifeButton_Callback(AddLifeType.Question); }
            );
        }
        if (continue_back_callback != null)
        {
            // Back and Continue report false and true respectively, then raise OnHide.
            backButton.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    continue_back_callback(false);
                    if (OnHide != null)
                        OnHide();
                }
            );
            continueButton.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    continue_back_callback(true);
                    if (OnHide != null)
                        OnHide();
                }
            );
        }

        // Restarts the automatic-close countdown from zero.
        currentTime = 0f;
        TriggerTimer = true;

        CheckReferences();
        TriggerButtons(enableInteraction);

        gameObject.SetActive(true);
    }

    void CheckReferences()
    {
        liveSystem = ServiceLocator.GetService<LiveSystem>(allowCreateNew: true);
        config = ServiceLocator.GetService<LiveSystemConfiguration>(allowCreateNew: true);
        TriggerButtons(enableInteraction);
    }

    void TriggerButtons(bool enable)
    {
        if (enable)
        {
            // Fetched without creating one; the ad button shows only if its mobileAdsManager is
            // non-null.
            var ad = ServiceLocator.GetService<LevelManager>(allowCreateNew: false)
                .mobileAdsManager;
            backButton.SetActive(true);
            // With lives left, only Back and Continue show; at zero lives, the extra-life choices
            // replace Continue.
            if (liveSystem.livesCount > 0)
            {
                continueButton.SetActive(true);
                addNewLifeButton.SetActive(false);
                addNewLifeButtonQuestion.SetActive(false);
                or.SetActive(false);
            }
            else
            {
                continueButton.SetActive(false);
                // The ad button also needs network reachability; the question button does not.
                if (Application.internetReachability ==
                        NetworkReachability.NotReachable)
                    addNewLifeButton.SetActive(false);
                else
                    addNewLifeButton.SetActive(ad != null);

                addNewLifeButtonQuestion.SetActive(true);
                or.SetActive(true);
            }
        }
        else
        {
            continueButton.SetActive(false);
            addNewLifeButton.SetActive(false);
            backButton.SetActive(false);
            addNewLifeButtonQuestion.SetActive(false);
            or.SetActive(false);
        }
    }

    void Update()
    {
        if (TriggerTimer)
            currentTime += Time.deltaTime;

        // Runs every frame, so the service lookups and button visibility are refreshed
        // continuously.
        CheckReferences();
        currentLivesCountText.text = liveSystem.livesCount.ToString();

        // Seconds remaining: interval minus elapsed. For example, 1800 - 1750 = 50 gives
        // "50 Seconds".
        int remainingSeconds = config.LiveAdditionTime * 60 - liveSystem.PassedSeconds;
        // Whole minutes: 600 of 1800 seconds passed leaves 1200, shown as 20 minutes. Values up to
        // 99 are padded to two digits, so 5 shows as 05.
        int remainingMinutes = remainingSeconds / 60;

        // The countdown text hides once lives reach the configured maximum, since no time builds
        // up then.
        currentLiveTimerText.gameObject.SetActive(
            liveSystem.livesCount >= liveSystem.config.MaximumLivesCount ? false : true
        );

        if (remainingMinutes > 0)
        {
            currentLiveTimerText.text =
                ((remainingMinutes > 99) ? remainingMinutes.ToString() :
                    remainingMinutes.ToString("00"))
                + " Minutes to earn a new life";
        }
        else
        {
            currentLiveTimerText.text =
                (remainingSeconds % 60).ToString("00") + " Seconds to earn a new life";
        }

        // Fill runs from 1 down to 0 over waitingTime; for example, waitingTime 3 with 0.75
        // seconds elapsed gives 0.75. It is clamped because elapsed time keeps growing past
        // waitingTime.
        float fill = (waitingTime - currentTime) / waitingTime;

        if (fill > 1f) fill = 1f;
        else if (fill < 0f) fill = 0f;

        currentLivesTimerImage.fillAmount = fill;

        // Timing out acts like a Back click: the listener reports false and raises OnHide.
        if (currentTime >= waitingTime)
        {
            backButton.GetComponent<Button>().onClick.Invoke();
        }
    }
}
