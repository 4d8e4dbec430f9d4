/*
 * Keeps a lives counter that refills one life per configured interval, both while the app runs and
 * for the time it was closed. Start restores the lives and the partial-interval seconds from
 * PlayerPrefs. It then credits lives for the offline gap through AddLive_AfterTime_Initially and
 * starts a coroutine that advances PassedSeconds once per real second. The PassedSeconds setter
 * turns whole intervals into lives and clears the count at the cap. OnDestroy writes the clock
 * time, the seconds and the lives back under the keys Start reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiveSystem : MonoBehaviour
{
    [HideInInspector]
    public LiveSystemConfiguration config;

    [HeaderAttribute("Behaviour:")]
    public bool exceedMaximum;
    public bool exceedMaximumIfNotTimeBased;

    [HeaderAttribute("Data Contained")]
    public int livesCount;

    private int passedSeconds;
    /// <summary>
    /// Lives are earned over time through this setter: every assignment, including the per-second
    /// increment, runs the checks below.
    /// </summary>
    public int PassedSeconds
    {
        get { return passedSeconds; }
        private set
        {
            passedSeconds = value;
            // A value of zero needs no work, and this return also ends the nested zero assignment
            // below.
            if (PassedSeconds == 0) { return; }

            // In case config hasn't initialized yet
            if (config == null)
                config = ServiceLocator.GetService<LiveSystemConfiguration>(allowCreateNew: true);

            int liveAddition_Seconds = 30 * 60;
            // default value (30 minutes * 60 seconds)
            // in case config doesn't exist

            if (config != null)
            {
                liveAddition_Seconds = config.LiveAdditionTime * 60;
                // At or above the cap no time builds up: the nested assignment clears the counter,
                // so the check below sees zero.
                if (livesCount >= config.MaximumLivesCount)
                {
                    PassedSeconds = 0;
                }
            }

            // We have a new life
            if (passedSeconds >= liveAddition_Seconds)
            {
                // Whole intervals become lives and the remainder is kept. For example, 3700
                // seconds with an 1800-second interval adds 2 lives and leaves 100.
                AddLive(passedSeconds / liveAddition_Seconds);
                passedSeconds = passedSeconds % liveAddition_Seconds;
                // subtract only what exceeds, empty the rest
            }
        }
    }

    private void Start()
    {
        livesCount = PlayerPrefs.GetInt("lives_count", 0);
        config = ServiceLocator.GetService<LiveSystemConfiguration>(allowCreateNew: true);
        // using service locator

        PassedSeconds = PlayerPrefs.GetInt("passed_time", 0);
        // The saved seconds, after the setter has processed them, are added to the offline gap so
        // the timer resumes where it stood at close.
        AddLive_AfterTime_Initially(PassedSeconds);

        // Started by name so OnDestroy can stop it with the same string.
        StartCoroutine("IncrementTime");
    }

    /// <summary>
    /// Without a config, no cap applies; with one, lives are clamped to MaximumLivesCount. Both
    /// paths call adding_callback with true and return true.
    /// </summary>
    public bool AddLive(int amount = 1, bool timeBased = true,
        Action<bool> adding_callback = null)
    {
        if (config == null)
            config = ServiceLocator.GetService<LiveSystemConfiguration>(allowCreateNew: true);

        // can't do anything :/
        if (config == null)
        {
            livesCount += amount;
            if (adding_callback != null)
            {
                adding_callback(true);
            }
            return true;
        }

        livesCount += amount;
        if (livesCount > config.MaximumLivesCount)
        {
            livesCount = config.MaximumLivesCount;
        }
        if (adding_callback != null)
        {
            adding_callback(true);
        }

        return true;
    }

    /// <summary>
    /// Subtracts only when the result stays at zero or above; otherwise lives stay unchanged and
    /// the callback gets false. For example, 1 life minus 2 reports false and keeps 1.
    /// </summary>
    public void ReduceLive(int amount = 1, Action<bool> reduction_callback = null)
    {
        if (livesCount - amount >= 0)
        {
            livesCount -= amount;
            if (reduction_callback != null)
            {
                reduction_callback(true);
            }
        }
        else
        {
            if (reduction_callback != null)
            {
                reduction_callback(false);
            }
        }
    }

    // called at start of script
    public void AddLive_AfterTime_Initially(int addedSeconds = 0)
    {
        // Needs config to be set first, as Start does. An empty saved time means there was no
        // earlier session, so lives are filled to the maximum.
        string lastString =
            PlayerPrefs.GetString("closed_time", string.Empty);
        if (lastString == string.Empty)
        {
            AddLive(config.MaximumLivesCount);
            return;
        }

        DateAndTime lastTime = JsonUtility.FromJson<DateAndTime>(lastString);
        DateAndTime currentTime = new DateAndTime();
        currentTime.GetTime();

        DateAndTime difference = new DateAndTime();
        difference.GetTimeDifference(currentTime, lastTime);

        // To store any seconds as passed time
        difference.AddSeconds(addedSeconds);

        // Only time that can still add lives matters, so the minute count is capped here. Trace
        // with interval 30, maximum 5, 3 lives and 70 minutes since close: the cap is 60,
        // GetTimeInMinutes returns 70, and 70 / 30 = 2 lives, giving 5.
        long maximumMinutes = config.LiveAdditionTime *
                                            (config.MaximumLivesCount - livesCount);

        long totalMinutes = difference.GetTimeInMinutes(maximumMinutes);

        int passedAmount = (int)(totalMinutes / config.LiveAdditionTime);

        AddLive(passedAmount);

        // only subtract seconds of the newly passed time
        // (and not the amount passed because of initial seconds)
        // passed amount may turn to be = maximum,
        // so seconds should be considered empty
        if (passedAmount < config.MaximumLivesCount)
        {
            // Removes the time used for the new lives and leaves the partial interval. Continuing
            // the trace, 70 min minus 3600 s leaves 10 min, or 600 s, which the setter then clears
            // because lives are at the cap.
            difference.SubtractSeconds(passedAmount * config.LiveAdditionTime * 60);
            PassedSeconds = difference.GetTotalSeconds();
        }
        else
        {
            PassedSeconds = 0;
        }
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the timer keeps running while the game is
    /// paused or slowed.
    /// </summary>
    private IEnumerator IncrementTime()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1f);
            PassedSeconds++;
        }
    }

    /// <summary>
    /// Saves the wall-clock time together with the partial seconds so the next Start can add the
    /// gap between them.
    /// </summary>
    private void OnDestroy()
    {
        StopCoroutine("IncrementTime");

        // Save time
        DateAndTime dt = new DateAndTime();
        dt.GetTime();

        string savedDT = JsonUtility.ToJson(dt);
        PlayerPrefs.SetString("closed_time", savedDT);
        PlayerPrefs.SetInt("passed_time", PassedSeconds);
        PlayerPrefs.SetInt("lives_count", livesCount);
    }
}
