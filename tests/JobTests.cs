/*
 * Plays the game through the Game host and the Play helpers, one test per feature, with no real
 * renderer or input device. Most tests first reach a state such as the menu, a running player, a
 * crash or zero lives. They then move simulated time on with Game.Wait or Game.Frame and act
 * through taps, swipes, held keys or typed commands. The asserts read screen text, speaker and log
 * lines, component fields and saved preferences. Paired waits sit either side of a change, so they
 * fix when it happens as well as that it happens.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

// One test a job, played through the example's scenes as a player would.
public class JobTests
{
    [Fact]
    public void StartUp_SplashHandsOverAfterThreeQuartersOfASecondToTheMenuWithTheSavedBests()
    {
        Play.NewPrefs(() => { PlayerPrefs.SetInt("HighScore_Packs", 12); PlayerPrefs.SetInt("HighScore_Yogurt", 3); });
        Game.Start(Play.Prefs);
        // At 0.7 s the splash is still up and at 0.9 s it has gone, so the hand-over falls between
        // those two times.
        Game.Wait(0.7f);
        Assert.True(Play.Shows("Endless Runner"));
        Game.Wait(0.2f);
        Assert.False(Play.Shows("Endless Runner"));
        Assert.True(Play.Shows("Best packs | 12 | Best yogurt | 3 | [Start]"));
    }

    [Fact]
    public void StartARun_CameraMovesThenTheHudReplacesTheMenuAndThePlayerRuns()
    {
        Play.Menu();
        Play.Tap("Start");
        // At 1.05 s the camera has already reached the gameplay viewpoint but the menu is still
        // shown; 0.1 s later the Pause button has replaced Start.
        Game.Wait(1.05f);
        Assert.True(Play.Shows("[Start]"));
        Assert.Equal(Game.Find("CameraGameplayPoint").transform.position, Game.Find("Camera").transform.position);
        Game.Wait(0.1f);
        Assert.False(Play.Shows("[Start]"));
        Assert.True(Play.Shows("[Pause]"));
        // Covering more than 30 units of z in 2 s means the player runs at over 15 units a second.
        float z = Play.The<PlayerController>().transform.position.z;
        Game.Wait(2f);
        Assert.True(Play.The<PlayerController>().transform.position.z > z + 30);
        Assert.True(Play.Heard("comment: here we go"));
        Assert.True(Play.Heard("whistle"));
    }

    [Fact]
    public void Steer_SwipesMoveOneLaneStopAtTheEdgesAndUpJumps()
    {
        PlayerController player = Play.Running();
        Assert.Equal(Config.LeftXPos, player.transform.position.x, 3);
        // The player starts in the left lane, so a left swipe there changes nothing. Each 0.3 s
        // wait lets a lane change finish before x is read.
        Game.Swipe("left");
        Game.Wait(0.3f);
        Assert.Equal(Config.LeftXPos, player.transform.position.x, 3);
        Game.Swipe("right");
        Game.Wait(0.3f);
        Assert.Equal(Config.CenterXPos, player.transform.position.x, 3);
        // From the centre, one right swipe reaches the right lane and the second right swipe is
        // ignored at the edge.
        Game.Swipe("right");
        Game.Wait(0.3f);
        Game.Swipe("right");
        Game.Wait(0.3f);
        Assert.Equal(Config.RightXPos, player.transform.position.x, 3);
        Game.Swipe("left");
        Game.Wait(0.3f);
        Assert.Equal(Config.CenterXPos, player.transform.position.x, 3);
        // After 0.2 s the jump has lifted the player above y = 1.
        Game.Swipe("up");
        Game.Wait(0.2f);
        Assert.True(player.transform.position.y > 1f);
    }

    [Fact]
    public void EndlessRoad_APassedPieceMovesToTheFrontReArmed()
    {
        Play.Running();
        Transform grounds = Game.Find("Grounds").transform;
        Transform first = grounds.GetChild(0);
        float front = Enumerable.Range(0, grounds.childCount).Max(i => grounds.GetChild(i).position.z);
        Spawned marker = first.GetComponent<CoinsSpawner>().CoinsEnemiesSpawners[0].GetComponent<Spawned>();
        // The marker is set by hand so the test can see re-arming clear it once the first piece is
        // moved ahead.
        marker.spawned = true;
        Game.Wait(7.5f);
        // After 7.5 s of running, the first road piece sits one road length past what was the
        // front-most piece.
        Assert.Equal(front + Scenes.RoadLength, first.position.z, 3);
        Assert.False(marker.spawned);
    }

    [Fact]
    public void Spawning_TheSensorFillsMarkersFromThePoolsAndTheDestroyerTakesBackWhatIsPassed()
    {
        Play.Running();
        Game.Wait(2f);
        Spawned[] markers = Object.FindObjectsOfType<Spawned>();
        float sensor = Game.Find("CoinsSensor").transform.position.z;
        // Markers more than 1 unit behind the sensor (and beyond z 180) have all been spawned, and
        // some more than 1 unit ahead have not.
        Assert.All(markers.Where(m => m.transform.position.z < sensor - 1 && m.transform.position.z > 180), m => Assert.True(m.spawned));
        Assert.Contains(markers, m => !m.spawned && m.transform.position.z > sensor + 1);
        Assert.Contains(Object.FindObjectsOfType<EnemyType>(), e => e.gameObject.name.EndsWith("(Clone)") && e.transform.position.z > 175);

        GameObject coin = ObjectPooling.SharedInstance.GetPooledObject(ObjectType.Coin);
        // A coin 2 units further along z than the Destroyer is deactivated within 0.3 s, which
        // returns it to the pool.
        coin.transform.position = Game.Find("Destroyer").transform.position + new Vector3(0, 0, 2);
        coin.SetActive(true);
        Game.Wait(0.3f);
        Assert.False(coin.activeSelf);
    }

    [Fact]
    public void Collect_ACoinAndAYogurtCountOnTheHudTheCoinPlaysItsSoundAndGoesBackToThePool()
    {
        Play.Running();
        GameObject coin = Play.Ahead(ObjectType.Coin, 4);
        Game.Wait(0.3f);
        Assert.Equal("1", Play.Text("PacksCount"));
        Assert.True(Play.Heard("coin"));
        // The collected coin hides its renderer at once but stays active for now. By 0.7 s it is
        // inactive with the renderer on again, ready to be reused.
        Assert.False(coin.GetComponentInChildren<MeshRenderer>(true).enabled);
        Game.Wait(0.4f);
        Assert.False(coin.activeSelf);
        Assert.True(coin.GetComponentInChildren<MeshRenderer>(true).enabled);
        Play.Place(Game.Find("Yogurt"), 4);
        Game.Wait(0.3f);
        // Yogurt goes to its own counter while packs stay at 1, matching UIManager.AddCoin, which
        // routes Yogurt apart from every other type.
        Assert.Equal("1", Play.Text("YogurtCount"));
        Assert.Equal("1", Play.Text("PacksCount"));
    }

    [Fact]
    public void PowerUps_TheShieldPassesThroughItsHitsThenEnds()
    {
        PlayerController player = Play.Running();
        Play.Ahead(ObjectType.PowerUpShield, 4);
        Game.Wait(0.3f);
        Assert.True(player.hasShield);
        Assert.True(Play.Shows("Shield!"));
        GameObject first = Play.Ahead(ObjectType.ShortObstacle, 4);
        Game.Wait(0.3f);
        // With the shield, a short obstacle is removed and the shield stays. A dead obstacle then
        // uses up the shield instead of ending the run.
        Assert.False(first.activeSelf);
        Assert.True(player.hasShield);
        Play.Ahead(ObjectType.DeadObstacle, 4);
        Game.Wait(0.3f);
        Assert.False(player.hasShield);
        Assert.False(Play.The<LevelManager>().GameOver);
    }

    [Fact]
    public void EnemiesAndDecor_EnemiesAttackOnceInRangeAndTheBallSpins()
    {
        PlayerController player = Play.Running();
        GameObject idle = Play.Ahead(ObjectType.IdleEnemy, 40);
        // Shifted by the width of two lanes, the enemy is no longer in the player's lane. At 0.2 s
        // it has not attacked, and by 1.0 s it has.
        idle.transform.position += new Vector3(Config.RightXPos - Config.LeftXPos, 0, 0);
        Animator anim = idle.GetComponent<Animator>();
        int attack = Animator.StringToHash("Attack");
        Game.Wait(0.2f);
        Assert.False(anim.GetBool(attack));
        Game.Wait(0.8f);
        Assert.True(anim.GetBool(attack));
        // After the trigger is cleared it is not set again within 0.2 s, so the enemy attacks only
        // once.
        anim.ResetTrigger(attack);
        Game.Wait(0.2f);
        Assert.False(anim.GetBool(attack));
        Quaternion ball = Game.Find("Ball").transform.localRotation;
        Game.Wait(0.2f);
        Assert.NotEqual(ball.x, Game.Find("Ball").transform.localRotation.x);
    }

    [Fact]
    public void Crash_StopsPlayVibratesSavesTheBestsAndTheFallOpensTheLivesPanel()
    {
        Play.Running();
        Play.Ahead(ObjectType.Coin, 4);
        Game.Wait(0.3f);
        Play.Ahead(ObjectType.ShortObstacle, 4);
        Game.Wait(0.3f);
        Assert.True(Play.The<LevelManager>().GameOver);
        Assert.False(Play.The<LevelManager>().CanMove);
        // The crash stops the run and logs a vibration. The lives panel is absent straight after
        // and appears within 1.2 s.
        Assert.Contains(Game.Lines, l => l.EndsWith("bzz (vibration)"));
        Assert.False(Play.Shows("[LivesContinue]"));
        Game.Wait(1.2f);
        Assert.True(Play.Shows("[LivesContinue] | [LivesBack]"));
        // The single coin taken before the crash is now the saved best.
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore_Packs"));
    }

    [Fact]
    public void ContinueAfterACrash_SpendsALifeAndRespawnsRunningAtTheCheckpoint()
    {
        PlayerController player = Play.Running();
        // Running for 4.5 s before the crash puts the player past the second road piece's
        // checkpoint.
        Game.Wait(4.5f);
        Play.Crash();
        Play.Tap("LivesContinue");
        Assert.Equal(4, Play.The<LiveSystem>().livesCount);
        Assert.Equal(Config.CenterXPos, player.transform.position.x, 3);
        // Continuing spends one life. The player respawns in the centre lane between 2 and 2.5
        // units past one road length, and 0.5 s later has moved more than 6 units on.
        Assert.InRange(player.transform.position.z, Scenes.RoadLength + 2, Scenes.RoadLength + 2.5f);
        Game.Wait(0.5f);
        Assert.True(player.transform.position.z > Scenes.RoadLength + 8);
        Assert.False(Play.Shows("[LivesContinue]"));
    }

    [Fact]
    public void ResultScreen_ShowsTheRunThenContinueReloadsTheGameAtTheMenu()
    {
        Play.Running();
        Play.Ahead(ObjectType.Coin, 4);
        Game.Wait(0.3f);
        Play.Crash();
        Play.Tap("LivesBack");
        Game.Frame();
        // Choosing LivesBack spends no life, so the result screen still shows 5 lives next to the
        // 1 pack taken.
        Assert.True(Play.Shows("Packs | 1 | Yogurt | 0 | 5 Lives"));
        Assert.True(Play.Shows("[ResultContinue] | [ResultBack]"));
        Play.Tap("ResultContinue");
        Game.Wait(0.2f);
        Assert.True(Play.Shows("[Start]"));
        Assert.False(Play.Shows("[Pause]"));
    }

    [Fact]
    public void Pause_StopsThePlayerAndSoundUntilContinue()
    {
        PlayerController player = Play.Running();
        Play.Tap("Pause");
        Assert.True(Play.Shows("[PauseContinue] | [PauseExit]"));
        float z = player.transform.position.z;
        Game.Wait(1f);
        // While paused, z stays exactly the same over 1 s and the effects source is silent.
        Assert.Equal(z, player.transform.position.z);
        Assert.False(Play.The<SFXManager>().GetComponent<AudioSource>().isPlaying);
        int heard = Game.Lines.Count;
        Play.Tap("PauseContinue");
        Game.Wait(0.5f);
        // Of the lines written after the tap on PauseContinue, exactly one is the click sound, and
        // running resumes at more than 10 units a second.
        Assert.Single(Game.Lines.Skip(heard), l => l.EndsWith("♪ click"));
        Assert.True(player.transform.position.z > z + 5);
        Play.Tap("Pause");
        Play.Tap("PauseExit");
        Game.Wait(0.2f);
        Assert.True(Play.Shows("[Start]"));
    }

    [Fact]
    public void Settings_SwitchesAreSavedAndTakeEffectAtOnce()
    {
        Play.Menu();
        Play.Tap("Settings");
        Game.Frame();
        Assert.True(Play.Shows("[Music: on] | [Sound: on] | [Vibration: on] | [Close]"));
        Game.Flip("Music");
        Game.Flip("Sound");
        Game.Flip("Vibration");
        // Each flip is saved at once as 0, under the keys Music, SFX and Vibration, and both audio
        // sources are muted without closing the panel.
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        Assert.Equal(0, PlayerPrefs.GetInt("Vibration"));
        Assert.True(Game.Find("MainMusic").GetComponent<AudioSource>().mute);
        Assert.True(Play.The<SFXManager>().GetComponent<AudioSource>().mute);
        Play.Tap("Close");
        Assert.True(Play.Shows("[Start]"));
    }

    [Fact]
    public void LivesOverTime_TheClosedTimeRefillsAndTheRestCarriesOn()
    {
        Play.Load();
        Game.Frame();
        Assert.Equal(5, Play.The<LiveSystem>().livesCount);
        Play.The<LiveSystem>().ReduceLive(2);
        // Quitting saves the state; the test then overwrites closed_time with a time 45 minutes
        // back and passed_time with 100 before loading again with those preferences.
        Game.Quit();
        DateAndTime closed = new DateAndTime();
        closed.GetTime();
        closed.SubtractSeconds(45 * 60);
        PlayerPrefs.SetString("closed_time", JsonUtility.ToJson(closed));
        PlayerPrefs.SetInt("passed_time", 100);

        Play.Load(keepPrefs: true);
        // Set after the load but before the first frame, so the catch-up on that frame already
        // uses 30.
        Object.FindObjectOfType<LiveSystemConfiguration>().LiveAdditionTime = 30;
        Game.Frame();
        // ReduceLive(2) left 3 lives. The 2700 s since closing plus the saved 100 make 2800 s. One
        // life is added (3 to 4) and about 1000 s carry over, which fits a LiveAdditionTime of 30
        // counting 1800 s.
        Assert.Equal(4, Play.The<LiveSystem>().livesCount);
        Assert.InRange(Play.The<LiveSystem>().PassedSeconds, 999, 1001);
    }

    [Fact]
    public void LifeFromAVideo_TheRewardAddsOneLifeAndSaysSo()
    {
        Play.OutOfLives();
        Play.Tap("LivesAd");
        // From zero lives, the reward gives exactly one. After 2.6 s the message gives way to the
        // lives panel again.
        Assert.Equal(1, Play.The<LiveSystem>().livesCount);
        Assert.True(Play.Shows("You've gained 1 additional Life!"));
        Game.Wait(2.6f);
        Assert.True(Play.Shows("[LivesContinue] | [LivesBack]"));
    }

    [Fact]
    public void LifeFromAQuestion_TheRightAnswerAddsALife()
    {
        Play.OutOfLives();
        Play.Tap("LivesQuestion");
        Game.Frame();
        Question question = Play.The<Manager_UI>().questionsPanelPrefab.GetComponent<Question>();
        // Finds the question now shown in the prefab's list by its text, then taps the button
        // named after that question's right answer index.
        int right = question.mcqList.questions.First(q => q.question == Play.Text("QuestionText")).rightAnswerIndex;
        Play.Tap("Answer" + right);
        Assert.Equal(1, Play.The<LiveSystem>().livesCount);
        Assert.True(Play.Shows("Correct Answer, You've gained 1 additional Life!"));
    }

    [Fact]
    public void SpeedUp_EveryFiveSecondsOfRunningUpToTheMaximum()
    {
        PlayerController player = Play.Running(1);
        Animator anim = player.GetComponent<Animator>();
        Game.Wait(4.4f);
        // The speed is unchanged at 4.4 s and raised by one speedUpAmount at 4.7 s, so the first
        // step falls between the two.
        Assert.Equal(1f, anim.speed, 3);
        Game.Wait(0.3f);
        Assert.Equal(1f + Config.speedUpAmount, anim.speed, 3);
        // Pushes animSpeed past maxSpeed directly. A further speedUpTime plus 0.2 s then leaves
        // anim.speed unchanged and the run still going.
        while (player.animSpeed <= Config.maxSpeed)
            player.SpeedUp();
        float top = anim.speed;
        Game.Wait(Config.speedUpTime + 0.2f);
        Assert.False(Play.The<LevelManager>().GameOver);
        Assert.Equal(top, anim.speed);
    }

    [Fact]
    public void Screenshot_TheSKeyWritesAFile()
    {
        Play.Menu();
        string[] before = Directory.GetFiles(".", "*.jpg");
        Game.HoldKey(KeyCode.S);
        string[] written = Directory.GetFiles(".", "*.jpg").Except(before).ToArray();
        // Exactly one new .jpg appears in the working folder; it is deleted so a later run starts
        // with the same files.
        Assert.Single(written);
        File.Delete(written[0]);
    }

    [Fact]
    public void Quit_TheExitButtonClosesTheAppAndSavesTheLives()
    {
        Play.Menu();
        Play.The<LiveSystem>().ReduceLive();
        // Sent as a typed command, so the tap also goes through the command reader. The one life
        // removed is saved as 4 on quitting.
        Game.Command("tap Exit");
        Assert.True(Game.HasQuit);
        Assert.Equal(4, PlayerPrefs.GetInt("lives_count"));
    }

    [Fact]
    public void SceneComponents_TheDecorSpawnerPlacesSpinningDecorOnItsTimer()
    {
        Play.Menu();
        // The decor holder starts empty. After 2 s it holds an active child whose rotation keeps
        // changing.
        Assert.Equal(0, Game.Find("Scenery").transform.childCount);
        Game.Wait(2f);
        Transform decor = Game.Find("Scenery").transform.GetChild(0);
        Assert.True(decor.gameObject.activeSelf);
        Quaternion before = decor.rotation;
        Game.Wait(0.5f);
        Assert.NotEqual(before, decor.rotation);
    }

    [Fact]
    public void LivesReadout_ButtonsChangeTheLives()
    {
        Play.Menu();
        Game.Command("load 2");
        Game.Frame();
        Assert.True(Play.Shows("Lives Count: 5 | Maximum Lives Count: 5 | Needed Seconds: 60"));
        Play.Tap("RemoveLife");
        // Each tap is followed by a frame before the readout text is checked.
        Game.Frame();
        Assert.True(Play.Shows("Lives Count: 4"));
        Play.Tap("AddLife");
        Game.Frame();
        Assert.True(Play.Shows("Lives Count: 5 | Maximum"));
        Play.Tap("RemoveAllLives");
        Game.Frame();
        Assert.True(Play.Shows("Lives Count: 0"));
    }

    [Fact]
    public void Wheel_UpArrowSpinsItAndTheClampedMotionReachesItsMaterial()
    {
        Play.Menu();
        Game.Command("load 2");
        Game.HoldKey(KeyCode.UpArrow, 1f);
        Material material = Game.Find("Wheel").GetComponent<MeshRenderer>().material;
        // One second of UpArrow leaves the material's motion at 0.25. Then 0.8 s of DownArrow
        // brings it down to between 0.05 and 0.15.
        Assert.Equal(0.25f, material.GetFloat("_MotionAmount"));
        Game.HoldKey(KeyCode.DownArrow, 0.8f);
        Assert.InRange(material.GetFloat("_MotionAmount"), 0.05f, 0.15f);
    }
}
