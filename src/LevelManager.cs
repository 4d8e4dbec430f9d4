/*
 * Acts as the game-state hub found through the ServiceLocator. It holds the current mod, the
 * game-over, running, movement and spawn flags, and the sound, music and vibration settings stored
 * in PlayerPrefs. Setting GameOn or GameOver fans out to the player, ElementsMover and UIManager,
 * so those setters need Start to have fetched them first. Update raises the player's speed in
 * steps while movement is allowed. Coin and MainMusicManager follow setting changes through
 * SFXTriggered and MusicTriggered.
 */
using System;
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public Mods mods;
    public Transform obstaclesSpawner;

    private PlayerController player;
    private ElementsMover mover;
    private UIManager uiManager;
    public MobileAds_Manager mobileAdsManager;

    public ModNames currentMod;
    private bool gameOver;
    private bool canMove;
    private bool gameOn;
    private bool canSpawn;
    public Action<bool> SFXTriggered;
    public Action<bool> MusicTriggered;
    private float speedUpTimer;

    public Action<bool> PausedEvent;
    public string screenShotPath = string.Empty;
    public string screenShotNamePostfix = string.Empty;

    public ModNames CurrentMod
    {
        get
        {
            return currentMod;
        }
        set
        {
            currentMod = value;
        }
    }

    public bool GameOver
    {
        get
        {
            return gameOver;
        }
        set
        {
            gameOver = value;

            // Setting true also stops spawning and movement and destroys the player.
            if (value)
            {
                CanSpawn = false;
                CanMove = false;
                // This needs Start to have run, because player is only fetched there.
                player.DestroyPlayer();
            }
        }
    }

    public bool CanMove
    {
        get
        {
            return canMove;
        }
        set
        {
            canMove = value;
        }
    }

    public bool GameOn
    {
        get
        {
            return gameOn;
        }
        set
        {
            gameOn = value;

            if (value)
            {
                CanSpawn = true;
                CanMove = true;
            }
            // PlayGame and lateStart run for both true and false. False stops the mover and pauses
            // the player animation but leaves CanMove and CanSpawn as they were.
            PlayGame(value);
            uiManager.lateStart();
        }
    }

    public bool CanSpawn
    {
        get
        {
            return canSpawn;
        }
        set
        {
            canSpawn = value;
        }
    }

    public bool IsSFXOn
    {
        get
        {
            // A missing key reads as 1, so sound effects default to on.
            return PlayerPrefs.GetInt("SFX", 1) == 1 ? true : false;
        }

        set
        {
            // Comparing first means an unchanged value neither writes PlayerPrefs nor raises the
            // event.
            if (value == IsSFXOn)
                return;

            PlayerPrefs.SetInt("SFX", value == true ? 1 : 0);

            // Subscribers receive the stored value read back after the write, which equals value.
            if(SFXTriggered != null)
                SFXTriggered(IsSFXOn);
        }
    }

    public bool IsMusicOn
    {
        get
        {
            return PlayerPrefs.GetInt("Music", 1) == 1 ? true : false;
        }

        set
        {
            if (value == IsMusicOn)
                return;

            PlayerPrefs.SetInt("Music", value == true ? 1 : 0);

            if (MusicTriggered != null)
                MusicTriggered(IsMusicOn);
        }
    }

    public bool IsVibrationOn
    {
        get
        {
            return PlayerPrefs.GetInt("Vibration", 1) == 1 ? true : false;
        }
        set
        {
            if (value == IsVibrationOn)
                return;

            PlayerPrefs.SetInt("Vibration", value == true ? 1 : 0);
        }
    }
    

    void Start () {
        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
 		player = ServiceLocator.GetService<PlayerController>();
        mover = ServiceLocator.GetService<ElementsMover>();
        uiManager = ServiceLocator.GetService<UIManager>();
    }

    private void Update()
    {
        // Speed-up runs only while movement is allowed and animSpeed is at most maxSpeed. The
        // timer keeps its count through pauses instead of resetting.
        if (CanMove && player.animSpeed <= Config.maxSpeed)
        {

            speedUpTimer += Time.deltaTime;

            // With speedUpTime 5, SpeedUp fires once per 5 seconds of play. Any time past the
            // threshold is discarded by the reset to zero.
            if (speedUpTimer >= Config.speedUpTime)
            {
                speedUpTimer = 0;
                player.SpeedUp();
            }
        }

        if (Input.GetKeyUp(KeyCode.S))
            TakeScreenShot();
    }

    public void Paused(bool paused)
    {
        if (paused)
        {
            // The field is written directly, bypassing CanSpawn's setter. PausedEvent is invoked
            // without a null check, so it needs a subscriber.
            canSpawn = false;
            CanMove = false;
            player.PauseAnim(true);
            PausedEvent(true);
        }
        else
        {
            canSpawn = true;
            CanMove = true;
            player.PauseAnim(false);
            PausedEvent(false);
        }
    }

    private void PlayGame(bool play)
    {
        if(play)
        {
            player.Run();
        }
        else
        {
            mover.ChangeSpeed(Vector3.zero);
            player.PauseAnim(true);
        }
    }

    public void ChangeSpeed(float speedZ)
    {
        mover.ChangeSpeed(new Vector3(0, 0, speedZ));
    }

    public void NormalSpeed()
    {
        // Restores the default Z scroll speed from Config, the same value ElementsMover starts
        // with.
        mover.ChangeSpeed(new Vector3(0, 0, Config.elementsMoveSpeed));
    }

    public void Vibrate()
    {
        if (IsVibrationOn)
        {
            Handheld.Vibrate();
        }
    }

    public void IsContinue()
    {
        // GameOver false only clears the flag. GameOn true then re-enables spawning and movement
        // and runs the player before the player is respawned.
        GameOver = false;
        GameOn = true;
        CanMove = true;
        player.RespawnPlayer();
    }

    public void TakeScreenShot()
    {
        // Prefixing DateTime.Now.Ticks keeps successive captures from overwriting each other in
        // screenShotPath.
        Application.CaptureScreenshot(System.IO.Path.Combine(screenShotPath, DateTime.Now.Ticks + "-" + screenShotNamePostfix + ".jpg"));
    }
}
