/*
 * Drives the game through the Play helpers and checks lives, time arithmetic, pooling, settings,
 * ads, questions, power-ups, enemies, spawners and tweens by reading state after a set number of
 * frames or seconds. Each test starts from Play.Menu, Play.Running, Play.OutOfLives or fresh
 * prefs, so no test reads values saved by another. Tests run one at a time because PlayerPrefs,
 * Time and Application state are global. Waits are sized so each check lands just past the
 * expected event, as in 50.1 seconds to cross the 60-second life interval.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

// The rules and branches the jobs rest on, called on the project's classes in the example's scenes.
public class RuleTests
{
    /// <summary>
    /// Writes the current time as closed_time, so a game loaded from these prefs sees almost no
    /// time since closing and only the saved passed_time counts.
    /// </summary>
    static void SaveClosedNow()
    {
        DateAndTime now = new DateAndTime();
        now.GetTime();
        PlayerPrefs.SetString("closed_time", JsonUtility.ToJson(now));
    }

    [Fact]
    public void LiveSystem_AddingStopsAtTheMaximumAndReducingIsAllOrNothing()
    {
        // Starts at 5 lives: reducing 3 leaves 2, and adding 4 would make 6 but is expected to
        // stop at 5.
        Play.Menu();
        LiveSystem lives = Play.The<LiveSystem>();
        lives.ReduceLive(3);
        lives.AddLive(4);
        Assert.Equal(5, lives.livesCount);
        List<bool> results = new List<bool>();
        // Taking 2 of 5 succeeds and reports true, leaving 3. Taking 4 of 3 is refused, reports
        // false and takes nothing, so the count stays 3.
        lives.ReduceLive(2, results.Add);
        lives.ReduceLive(4, results.Add);
        Assert.Equal(3, lives.livesCount);
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void LiveSystem_WholeIntervalsOfPassedSecondsBecomeLivesAndTheRestStays()
    {
        // One saved life plus 130 passed seconds: two whole 60-second intervals give 3 lives, and
        // the 10 seconds left over carry on.
        Play.NewPrefs(() => { PlayerPrefs.SetInt("lives_count", 1); PlayerPrefs.SetInt("passed_time", 130); SaveClosedNow(); });
        Play.Load(keepPrefs: true);
        Game.Frame();
        LiveSystem lives = Play.The<LiveSystem>();
        Assert.Equal(3, lives.livesCount);
        // The range allows for the frames already run since loading.
        Assert.InRange(lives.PassedSeconds, 10, 11);
        // 50.1 more seconds takes the 10-second remainder past 60, which gives one more life and
        // restarts the remainder near 0.
        Game.Wait(50.1f);
        Assert.Equal(4, lives.livesCount);
        Assert.InRange(lives.PassedSeconds, 0, 1);
    }

    [Fact]
    public void LiveSystem_NothingBuildsUpAtTheMaximumAndClearSavedDataWipesAll()
    {
        Play.Menu();
        LiveSystem lives = Play.The<LiveSystem>();
        // At the maximum of 5 lives the counter is expected to stay at 0 however long the menu
        // runs. After one life is lost it counts whole seconds: 2 after 2.1 seconds.
        Game.Wait(3f);
        Assert.Equal(0, lives.PassedSeconds);
        lives.ReduceLive();
        Game.Wait(2.1f);
        Assert.Equal(2, lives.PassedSeconds);

        PlayerPrefs.SetInt("HighScore_Packs", 9);
        GameObject wipe = new GameObject("Wipe");
        // The object is inactive when the component is added, so its start-up code waits until
        // activation and sees clearSavedData already set. Activating it then wipes PlayerPrefs,
        // including the value just stored.
        wipe.SetActive(false);
        wipe.AddComponent<LiveSystemConfiguration>().clearSavedData = true;
        wipe.SetActive(true);
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore_Packs"));
    }

    [Fact]
    public void DateAndTime_DifferenceBorrowsAddingCarriesSubtractingBorrowsAndMinutesStopAtTheCap()
    {
        DateAndTime d = new DateAndTime();
        // Mar 1 10:05:00 minus Feb 29 9:59:30 borrows at every step. Seconds become 30 and minutes
        // 5, and the hours cancel. Borrowing a month counts 30 days, 1 + 30 - 29 = 2, which leaves
        // month 0.
        d.GetTimeDifference(new DateAndTime { Month = 3, Day = 1, Hour = 10, Minute = 5 }, new DateAndTime { Month = 2, Day = 29, Hour = 9, Minute = 59, Seconds = 30 });
        Assert.Equal((0, 2, 0, 5, 30), (d.Month, d.Day, d.Hour, d.Minute, d.Seconds));
        // 2 days 0:05:30 plus 89970 seconds is 263100 seconds, which carries to 3 days 1:05:00.
        d.AddSeconds(24 * 3600 + 3600 - 30);
        Assert.Equal((3, 1, 5, 0), (d.Day, d.Hour, d.Minute, d.Seconds));
        // The argument caps which units are counted. Cap 5 counts only the 5 minutes, cap 60 adds
        // the hour for 65, and cap 1000 adds the 3 days as well, 3*1440 + 65 = 4385.
        Assert.Equal(5, d.GetTimeInMinutes(5));
        Assert.Equal(65, d.GetTimeInMinutes(60));
        Assert.Equal(3 * 1440 + 65, d.GetTimeInMinutes(1000));
        // Taking 2 hours from 3 days 1 hour borrows a day, giving 2 days 23 hours.
        d.SubtractSeconds(2 * 3600);
        Assert.Equal((2, 23, 5, 0), (d.Day, d.Hour, d.Minute, d.Seconds));
        // Taking 3 days from 2 borrows a month and then a year. The day becomes -1 + 30 = 29, the
        // month 0 - 1 + 12 = 11 and the year -1.
        d.SubtractSeconds(3 * 86400);
        Assert.Equal((-1, 11, 29, 23, 5), (d.Year, d.Month, d.Day, d.Hour, d.Minute));
    }

    [Fact]
    public void ObjectPooling_AnExhaustedPoolAndAMissingPoolGiveNull()
    {
        // The Coin pool is expected to hold 12 here. Once all 12 are active the next request gives
        // null. PowerUpBoost has no pool of its own (Play.PowerUp builds one from a shield), so it
        // also gives null.
        Play.Menu();
        for (int i = 0; i < 12; i++)
            ObjectPooling.SharedInstance.GetPooledObject(ObjectType.Coin).SetActive(true);
        Assert.Null(ObjectPooling.SharedInstance.GetPooledObject(ObjectType.Coin));
        Assert.Null(ObjectPooling.SharedInstance.GetPooledObject(ObjectType.PowerUpBoost));
    }

    [Fact]
    public void BackgroundGenerator_PiecesTouchEndToEnd()
    {
        // The first piece's centre is 10 plus half a length ahead of the chain's origin, and each
        // next centre is one full length further. The pieces therefore meet with no gap, checked
        // to 3 decimal places.
        Play.Menu();
        foreach (string chain in new[] { "Grounds", "Walls" })
        {
            Transform t = Game.Find(chain).transform;
            float[] z = Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).position.z).ToArray();
            float length = chain == "Grounds" ? Scenes.RoadLength : Scenes.WallLength;
            Assert.Equal(t.position.z + 10 + length / 2, z[0], 3);
            for (int i = 1; i < z.Length; i++)
                Assert.Equal(z[i - 1] + length, z[i], 3);
        }
    }

    [Fact]
    public void LevelManager_UnsetSettingsReadAsOnEventsFireOnlyOnAChangeVibrationFollowsItsSettingAndOnlyGameOverVibrates()
    {
        Play.Menu();
        LevelManager level = Play.The<LevelManager>();
        // With no saved settings, all three read as on.
        Assert.True(level.IsSFXOn && level.IsMusicOn && level.IsVibrationOn);
        // Setting GameOver to false is expected to log no vibration line.
        level.GameOver = false;
        Assert.DoesNotContain(Game.Lines, l => l.EndsWith("bzz (vibration)"));
        List<bool> changes = new List<bool>();
        level.MusicTriggered += changes.Add;
        // Music is already on, so setting it on raises nothing. The first false is a change and
        // raises once, and the repeated false raises nothing.
        level.IsMusicOn = true;
        level.IsMusicOn = false;
        level.IsMusicOn = false;
        Assert.Equal(new[] { false }, changes);
        // A stored value of 7 is expected to read as off.
        PlayerPrefs.SetInt("SFX", 7);
        Assert.False(level.IsSFXOn);
        // Vibrate follows the setting: no line while it is off, and a line once it is back on.
        level.IsVibrationOn = false;
        level.Vibrate();
        Assert.DoesNotContain(Game.Lines, l => l.EndsWith("bzz (vibration)"));
        level.IsVibrationOn = true;
        level.Vibrate();
        Assert.Contains(Game.Lines, l => l.EndsWith("bzz (vibration)"));
    }

    [Fact]
    public void Question_OnlyTheFirstAnswerCountsAndAnswersAreOneBased()
    {
        // Opens the menu's lives panel with 0 lives and takes the question route.
        Play.OutOfLives();
        Play.Tap("LivesQuestion");
        Game.Frame();
        Question question = Play.The<Manager_UI>().questionsPanelPrefab.GetComponent<Question>();
        List<bool> answers = new List<bool>();
        question.OnAnswered += answers.Add;
        // The shown question is found by its text to get its right answer. The index is one-based,
        // so answers[right - 1] is the text on button number right.
        int right = question.mcqList.questions.First(q => q.question == Play.Text("QuestionText")).rightAnswerIndex;
        Assert.Equal(question.mcqList.questions.First(q => q.question == Play.Text("QuestionText")).answers[right - 1], Play.Text("AnswerText" + right));
        // right % 3 + 1 picks another button, mapping 1 to 2, 2 to 3 and 3 to 1.
        Play.Tap("Answer" + (right % 3 + 1));
        Assert.True(Play.Shows("Wrong Answer!"));
        (right == 1 ? question.AnsBtn1 : right == 2 ? question.AnsBtn2 : question.AnsBtn3).onClick.Invoke();
        // Only the first answer, the wrong one, is reported. Invoking the right button afterwards
        // adds nothing, and no life is given.
        Assert.Equal(new[] { false }, answers);
        Assert.Equal(0, Play.The<LiveSystem>().livesCount);
    }

    [Fact]
    public void MobileAds_OneResultPerVideoAndAFailedLoadReportsFalseOnce()
    {
        Play.Menu();
        MobileAds_Manager ads = Play.The<LevelManager>().mobileAdsManager;
        List<bool> results = new List<bool>();
        ads.OnRewardedVideoCompleted = results.Add;
        // Two requests passed true, one frame apart, are each expected to give exactly one result
        // within 6 seconds.
        ads.RequestRewardedVideo(true);
        Game.Frame();
        ads.RequestRewardedVideo(true);
        Game.Wait(6f);
        Assert.Equal(new[] { true, true }, results);

        results.Clear();
        ads.appsInfo[0].RewardedId = "rewarded-video";
        // With this RewardedId the request is expected to report false at once, with no wait.
        ads.RequestRewardedVideo();
        Assert.Equal(new[] { false }, results);
        ads.appsInfo[0].RewardedId = "ca-app-pub-3940256099942544/5224354917";
        Application.internetReachability = NetworkReachability.NotReachable;
        // With no network the request again reports false at once, and nothing is loaded.
        ads.RequestRewardedVideo();
        Assert.Equal(new[] { false, false }, results);
        Assert.False(ads.IsRewardedLoaded());
        results.Clear();
        // With the network still unreachable, a request passed true gives a single false after the
        // wait.
        ads.RequestRewardedVideo(true);
        Game.Wait(6f);
        Assert.Equal(new[] { false }, results);
    }

    [Fact]
    public void MenuVideo_ABadAdUnitSaysTheVideoCouldNotBeLoaded()
    {
        Play.OutOfLives();
        MobileAds_Manager ads = Play.The<LevelManager>().mobileAdsManager;
        ads.ShowRewarded();
        ads.appsInfo[0].RewardedId = "rewarded-video";
        // With the bad ad unit set, tapping the panel's ad button shows the load failure and
        // leaves lives at 0.
        Play.Tap("LivesAd");
        Assert.True(Play.Shows("Video Ad couldn't be loaded!"));
        Assert.Equal(0, Play.The<LiveSystem>().livesCount);
    }

    [Fact]
    public void CrashPanelVideo_AddsOneLifeAndTakesTheLoadingPanelAway()
    {
        Play.Running();
        // Crashing opens the lives panel. Dropping to 0 lives and letting one frame pass switches
        // it to the ad and question buttons.
        Play.Crash();
        Play.The<LiveSystem>().ReduceLive(5);
        Game.Frame();
        Play.Tap("LivesAd");
        Game.Frame();
        // One frame after the tap, the video has added exactly one life and the loading panel is
        // gone.
        Assert.Equal(1, Play.The<LiveSystem>().livesCount);
        Assert.False(Play.The<Manager_UI>().loadingPanel.gameObject.activeSelf);
        Assert.True(Play.Shows("You've gained 1 additional Life!"));
    }

    [Fact]
    public void CrashPanelQuestion_TheRightAnswerAddsALifeAndBringsTheHudBack()
    {
        Play.Running();
        Play.Crash();
        Play.The<LiveSystem>().ReduceLive(5);
        Game.Frame();
        Play.Tap("LivesQuestion");
        // The gameplay HUD is hidden while the question is shown and comes back after a right
        // answer.
        Assert.False(Game.Find("GamePlay(Clone)").activeSelf);
        Question question = Play.The<Manager_UI>().questionsPanelPrefab.GetComponent<Question>();
        Play.Tap("Answer" + question.mcqList.questions.First(q => q.question == Play.Text("QuestionText")).rightAnswerIndex);
        Assert.Equal(1, Play.The<LiveSystem>().livesCount);
        Assert.True(Game.Find("GamePlay(Clone)").activeSelf);
        Assert.True(Play.Shows("Correct Answer, You've gained 1 additional Life!"));
        // With one life back, the panel offers Continue again after 2.6 seconds.
        Game.Wait(2.6f);
        Assert.True(Play.Shows("[LivesContinue] | [LivesBack]"));
    }

    [Fact]
    public void ResultScreenVideo_EachPressAddsExactlyOneLife()
    {
        Play.Running();
        Play.Crash();
        Play.Tap("LivesBack");
        // The crash costs no life here, so 5 - 3 = 2. Each press, one frame apart, adds one, for
        // 4.
        Play.The<LiveSystem>().ReduceLive(3);
        Play.Tap("ResultAddLife");
        Game.Frame();
        Play.Tap("ResultAddLife");
        Game.Frame();
        Assert.Equal(4, Play.The<LiveSystem>().livesCount);
        Assert.False(Game.Find("ResultLoading").activeSelf);
    }

    [Fact]
    public void ResultScreen_ShownAgainRunsEachPressOnceAndBringsTheAddLifeButtonBack()
    {
        Play.Menu();
        GameResult_UI result = Object.Instantiate(Play.The<Manager_UI>().gameResultPanelPrefab).GetComponent<GameResult_UI>();
        int adds = 0, hides = 0;
        // Showing with false hides the add-life button, and showing the same instance again with
        // true brings it back. Each button press runs its callback once, not once for every
        // ShowResult call, so the counts are (1, 1).
        result.ShowResult(0, 0, 0, false, () => adds++, retry => hides++);
        Game.Frame();
        Assert.False(result.addNewLifeButton.activeSelf);
        result.ShowResult(0, 0, 0, true, () => adds++, retry => hides++);
        Game.Frame();
        Assert.True(result.addNewLifeButton.activeSelf);
        Play.Tap("ResultAddLife");
        Play.Tap("ResultContinue");
        Assert.Equal((1, 1), (adds, hides));
    }

    [Fact]
    public void Coins_CountOneAndTwoWithBoost()
    {
        PlayerController player = Play.Running();
        // The first coin counts 1. After the boost pick-up, the second coin counts 2, for a total
        // of 3.
        Play.Ahead(ObjectType.Coin, 3);
        Game.Wait(0.25f);
        Play.PowerUp(ObjectType.PowerUpBoost, 3);
        Game.Wait(0.25f);
        Play.Ahead(ObjectType.Coin, 3);
        Game.Wait(0.25f);
        Assert.Equal("3", Play.Text("PacksCount"));
        Assert.Equal(3, Play.The<UIManager>().packsCount);
    }

    [Fact]
    public void PowerUps_ASecondIsLeftWhileOneIsOnTheHudTimerEndsItAndTheShieldIconStays()
    {
        PlayerController player = Play.Running();
        // Slow motion is shortened to 1 second so the test can watch it end.
        player.powerUpsInfo.Find(p => p.type == ObjectType.PowerUpSlowMotion).time = 1f;
        Play.PowerUp(ObjectType.PowerUpSlowMotion, 3);
        Game.Wait(0.3f);
        // Slow motion halves timeScale and turns on chromatic aberration.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Play.The<PostProcessingBehaviour>().profile.chromaticAberration.enabled);
        // A second power-up reached while one is active is left in place and does not start.
        GameObject second = Play.PowerUp(ObjectType.PowerUpBoost, 2);
        Game.Wait(0.4f);
        Assert.True(second.activeSelf);
        Assert.False(player.boostPacks);
        // The HUD timer is partway down, between 0.2 and 0.8 of full.
        Assert.InRange(Game.Find("PowerUpTimer").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.2f, 0.8f);
        // Once the timer runs out, timeScale, the effect and the timer are all back to normal.
        Game.Wait(2f);
        Assert.False(player.slowMotion);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.The<PostProcessingBehaviour>().profile.chromaticAberration.enabled);
        Assert.False(Game.Find("PowerUpTimer").activeSelf);
        second.SetActive(false);
        // With the leftover boost removed, a shield pick-up is expected to keep its timer icon
        // showing 1.5 seconds later.
        Play.PowerUp(ObjectType.PowerUpShield, 3);
        Game.Wait(1.5f);
        Assert.True(Game.Find("PowerUpTimer").activeSelf);
    }

    [Fact]
    public void VitaIron_GrowsMovesTheCameraBackCountsThreePassesObstaclesAndEndsOnItsTimer()
    {
        PlayerController player = Play.Running();
        // Vita Iron is shortened to 1 second. While it is active, the player is doubled in size
        // and the camera sits at the Vita Iron point.
        player.powerUpsInfo.Find(p => p.type == ObjectType.VitaIronPowerUp).time = 1f;
        Play.PowerUp(ObjectType.VitaIronPowerUp, 3);
        Game.Wait(1.3f);
        Assert.Equal(Vector3.one * 2, player.transform.localScale);
        Assert.True(Vector3.Distance(Game.Find("CameraVitaIronPoint").transform.position, Game.Find("Camera").transform.position) < 0.05f);
        Assert.True(Play.Shows("Vita Iron!"));
        // A coin counts 3 during Vita Iron.
        Play.Ahead(ObjectType.Coin, 3);
        Game.Wait(0.25f);
        Assert.Equal("3", Play.Text("PacksCount"));
        // An obstacle hit during Vita Iron is deactivated, and the game does not end.
        GameObject obstacle = Play.Ahead(ObjectType.ShortObstacle, 3);
        Game.Wait(0.3f);
        Assert.False(obstacle.activeSelf);
        Assert.False(Play.The<LevelManager>().GameOver);
        // After the timer, the scale and the camera return to their gameplay values.
        Game.Wait(2f);
        Assert.False(player.hasVitaIron);
        Assert.Equal(Vector3.one, player.transform.localScale);
        Assert.True(Vector3.Distance(Game.Find("CameraGameplayPoint").transform.position, Game.Find("Camera").transform.position) < 0.05f);
    }

    [Fact]
    public void AddLife_AddsOneBelowFiveWithItsRisingTextAndNoticeForItsFullTimeAndNothingAtFive()
    {
        Play.Running();
        // At 5 lives, an add-life pick-up adds nothing and shows no text.
        Play.PowerUp(ObjectType.PowerUpAddLife, 3);
        Game.Wait(0.3f);
        Assert.Equal(5, Play.The<LiveSystem>().livesCount);
        Assert.False(Game.Find("AddLifeText").activeSelf);
        // At 3 lives, the pick-up is used up and adds one, showing its rising text and the notice.
        Play.The<LiveSystem>().ReduceLive(2);
        GameObject item = Play.PowerUp(ObjectType.PowerUpAddLife, 3);
        Game.Wait(0.3f);
        Assert.False(item.activeSelf);
        Assert.Equal(4, Play.The<LiveSystem>().livesCount);
        Assert.True(Game.Find("AddLifeText").activeSelf);
        Assert.True(Play.Shows("Extra life!"));
        Game.Wait(3f);
        // A second pick-up 3 seconds later, which reaches 5 lives, is expected to still show the
        // notice after another 3 seconds.
        Play.PowerUp(ObjectType.PowerUpAddLife, 3);
        Game.Wait(3f);
        Assert.True(Play.Shows("Extra life!"));
    }

    [Fact]
    public void LivesPanel_ButtonsFollowLivesNetworkAndAdsAndItGoesBackByItselfToTheResult()
    {
        Play.Running();
        Play.Crash();
        // With lives left, the crash panel offers Continue or Back.
        Assert.True(Play.Shows("[LivesContinue] | [LivesBack]"));
        Play.The<LiveSystem>().ReduceLive(5);
        Game.Frame();
        Assert.True(Play.Shows("[LivesAd] | or | [LivesQuestion] | [LivesBack]"));
        // With no network, the ad button goes and the question stays.
        Application.internetReachability = NetworkReachability.NotReachable;
        Game.Frame();
        Assert.True(Play.Shows("or | [LivesQuestion] | [LivesBack]"));
        Assert.False(Play.Shows("[LivesAd]"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // A missing ads manager also hides the ad button.
        Play.The<LevelManager>().mobileAdsManager = null;
        Game.Frame();
        Assert.False(Play.Shows("[LivesAd]"));
        // After 3 seconds the panel moves on by itself to the result screen, which shows Game over
        // without the panel's Back button.
        Game.Wait(3f);
        Assert.True(Play.Shows("Game over"));
        Assert.False(Play.Shows("[LivesBack]"));
    }

    [Fact]
    public void MenuLivesPanel_StaysOpenWithoutItsTimer()
    {
        // Opened from the menu, the panel has no countdown: after 4 seconds it is unchanged and
        // its timer image is still full.
        Play.OutOfLives();
        Game.Wait(4f);
        Assert.True(Play.Shows("[LivesAd] | or | [LivesQuestion] | [LivesBack]"));
        Assert.Equal(1f, Game.Find("LivesTimerImage").GetComponent<UnityEngine.UI.Image>().fillAmount);
    }

    [Fact]
    public void MaterialFactory_OneMaterialPerShaderReusedAndAMissingShaderThrows()
    {
        Play.Menu();
        Game.Command("load 2");
        MaterialFactory factory = new MaterialFactory();
        // The material is named from the shader path, so Hidden/Post FX/Motion Vectors becomes
        // PostFX - Motion Vectors. A second Get for the same shader returns the same instance, and
        // a shader that cannot be found throws ArgumentException.
        Material material = factory.Get("Hidden/Post FX/Motion Vectors");
        Assert.Equal("PostFX - Motion Vectors", material.name);
        Assert.Same(material, factory.Get("Hidden/Post FX/Motion Vectors"));
        Assert.Throws<System.ArgumentException>(() => factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void ResultScreen_CountdownToTheNextLife()
    {
        Play.Running();
        Play.Crash();
        Play.Tap("LivesBack");
        Game.Frame();
        // At full lives, the timer shows one whole interval.
        Assert.Equal("01:00 to new life", Play.Text("ResultTimer"));
        Play.The<LiveSystem>().ReduceLive();
        // After one life is lost, 10.1 seconds count it down to 00:50.
        Game.Wait(10.1f);
        Assert.Equal("00:50 to new life", Play.Text("ResultTimer"));
        // LiveAdditionTime is read in minutes and takes effect at once. 120 minutes less the 10
        // seconds passed is 7190 seconds, shown as 119:50 because the minutes do not roll over
        // into hours.
        Play.The<LiveSystemConfiguration>().LiveAdditionTime = 120;
        Game.Frame();
        Assert.Equal("119:50 to new life", Play.Text("ResultTimer"));
    }

    [Fact]
    public void Enemies_TheRunnerAndTheTacklerAttackOnceUntilAResetOrAShieldPassRearmsThem()
    {
        Play.Running();
        GameObject runner = Play.Ahead(ObjectType.RunnerEnemy, 60);
        // Moves the runner from the player's left lane into the right lane, 60 ahead.
        runner.transform.position += new Vector3(Config.RightXPos - Config.LeftXPos, 0, 0);
        Animator anim = runner.GetComponent<Animator>();
        int run = Animator.StringToHash("Run"), attack = Animator.StringToHash("Attack");
        // By 0.8 seconds it runs but has not attacked, and by 2.6 seconds it has attacked.
        Game.Wait(0.8f);
        Assert.True(anim.GetBool(run));
        Assert.False(anim.GetBool(attack));
        Game.Wait(1.8f);
        Assert.True(anim.GetBool(attack));
        // With both triggers cleared it stays idle, since each fires only once. ResetEnemy rearms
        // both.
        anim.ResetTrigger(run);
        anim.ResetTrigger(attack);
        Game.Frame();
        Assert.False(anim.GetBool(run) || anim.GetBool(attack));
        runner.GetComponent<RunnerEnemy>().ResetEnemy();
        Game.Frame();
        Assert.True(anim.GetBool(run));
        Assert.True(anim.GetBool(attack));

        Play.Ahead(ObjectType.PowerUpShield, 3);
        Game.Wait(0.3f);
        // The tackler is placed 2 units beyond its attack range and attacks. Once the shielded
        // player passes it, it is deactivated, and placing it again makes it attack again.
        GameObject tackler = Play.Ahead(ObjectType.LeftEnemy, Config.rangeWithTacklingEnemy + 2);
        anim = tackler.GetComponent<Animator>();
        Game.Wait(0.2f);
        Assert.True(anim.GetBool(attack));
        anim.ResetTrigger(attack);
        Game.Wait(0.5f);
        Assert.False(anim.GetBool(attack));
        Assert.False(tackler.activeSelf);
        Play.Place(tackler, Config.rangeWithTacklingEnemy + 2);
        Game.Wait(0.2f);
        Assert.True(anim.GetBool(attack));
    }

    [Fact]
    public void ItemSpawner_TheOldestInstanceIsReusedOnceThePoolIsFullAndOnlyOnceWaitsItsFirstDelay()
    {
        Play.Menu();
        List<GameObject> spawned = new List<GameObject>();
        // With its pool full, the spawner reuses the oldest item: 4 spawns in 11 seconds from 3
        // distinct objects, with the fourth being the first.
        Game.Find("DecorSpawner").GetComponent<ItemSpawner>().StartSpawner(spawned.Add);
        Game.Wait(11f);
        Assert.Equal(4, spawned.Count);
        Assert.Equal(3, spawned.Distinct().Count());
        Assert.Same(spawned[0], spawned[3]);
        ItemSpawner spawner = Game.Find("DecorSpawner").GetComponent<ItemSpawner>();
        // In once-only mode with a 5-second first delay, nothing spawns by 4.9 seconds and exactly
        // one item has spawned by 5.1 seconds.
        spawner.firstSpawnAfter = 5f;
        spawner.itemsSpawnedOnlyOnce = true;
        spawned.Clear();
        Game.Wait(4.9f);
        Assert.Empty(spawned);
        Game.Wait(0.2f);
        Assert.Single(spawned);
    }

    [Fact]
    public void ItemAnimations_OffsetsFromTheStartPoseWrapAroundAndRotationsKeepTheStartAngle()
    {
        Play.Menu();
        Game.Command("load 2");
        Transform floating = Game.Find("Floating").transform;
        // An object turned 90 degrees about Y, given a zero RotateY, keeps its 90-degree start
        // angle.
        GameObject turned = new GameObject("Turned");
        turned.transform.localRotation = Quaternion.Euler(0, 90, 0);
        turned.AddComponent<ItemAnimations>().pickedAnimations = new List<ItemAnimation> { new ItemAnimation { animation = Animations.RotateY, values = new List<float> { 0f, 0f } } };
        float[] y = new float[4];
        for (int i = 0; i < 4; i++)
        {
            Game.Wait(0.5f);
            y[i] = floating.localPosition.y;
        }
        // Sampled every 0.5 seconds, the floating item moves between y = 3 and y = 2, rounded to
        // two decimals.
        Assert.Equal(new[] { 3f, 2f, 3f, 2f }, y.Select(v => (float)System.Math.Round(v, 2)));
        Assert.Equal(90f, turned.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void LeanTweener_TheKickGoesToTheTargetAndBack()
    {
        Play.Menu();
        Play.Tap("Start");
        // The ball is sampled over the 60 frames after the kick begins.
        Game.Wait(1.15f);
        Transform ball = Game.Find("Ball").transform;
        List<float> z = new List<float>();
        for (int i = 0; i < 60; i++)
        {
            Game.Frame();
            z.Add(ball.localPosition.z);
        }
        // It peaks at z = 3 and later passes 1.5 on its way back.
        Assert.Equal(3f, z.Max(), 2);
        Assert.Contains(z.Skip(z.IndexOf(z.Max())), v => System.Math.Abs(v - 1.5f) < 0.01f);
    }
}
