/*
 * Shows the live system's state every frame: passed seconds, lives, the maximum and the interval
 * in seconds, plus an image filled by the fraction of the interval that has passed. Its buttons
 * add one life, remove one, or remove all of them. The services come from ServiceLocator in Start,
 * so Update relies on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LiveSystem : MonoBehaviour
{
    public Text passedSecondsTxt;
    public Text livesCountTxt;
    public Text livesMaximumTxt;
    public Text neededTimeToAddLiveTxt;
    [Space]
    public Image currentTimeProgressToAddLive;

    LiveSystem liveSystem;
    LiveSystemConfiguration config;

    void Start()
    {
        liveSystem = ServiceLocator.GetService<LiveSystem>(allowCreateNew: true);
        config = ServiceLocator.GetService<LiveSystemConfiguration>(allowCreateNew: true);
    }

    // Update is called once per frame
    void Update()
    {
        passedSecondsTxt.text = "Passed Seconds: " + liveSystem.PassedSeconds.ToString();
        livesCountTxt.text = "Lives Count: " + liveSystem.livesCount.ToString();
        livesMaximumTxt.text = "Maximum Lives Count: " + config.MaximumLivesCount.ToString();

        neededTimeToAddLiveTxt.text = "Needed Seconds: " +
                                        (config.LiveAdditionTime * 60).ToString();

        // The float divisor keeps this from being integer division; for example, 900 of 1800
        // seconds fills half the image.
        currentTimeProgressToAddLive.fillAmount =
            liveSystem.PassedSeconds / (config.LiveAdditionTime * 60f);
    }

    public void OnAddLife_ButtonClicked()
    {
        liveSystem.AddLive();
    }

    public void OnRemoveLife_ButtonClicked()
    {
        liveSystem.ReduceLive();
    }

    public void OnRemoveAllLives_ButtonClicked()
    {
        // Passing the whole count makes the result exactly zero, which passes ReduceLive's check.
        liveSystem.ReduceLive(amount: liveSystem.livesCount);
    }
}
