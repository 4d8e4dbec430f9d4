/*
 * Drives the runner: LeanTouch swipes move it between lane positions or fire a jump trigger,
 * trigger contacts collect coins, power-ups and checkpoints, and other scripts call in to start
 * the run, end it, respawn it or kick the ball. Each timed power-up sets a public flag that
 * OnTriggerEnter and other code read, and subscribes its own end handler to PowerUpTmrUp, which
 * unsubscribes itself when it runs. Services come from ServiceLocator in Init, and a few are
 * fetched lazily where they may still be null. pickedPowerUpType carries the last collected type
 * from PowerUpEffect into ShowPowerUpUI and the add-life UI call.
 */
using Lean.Touch;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;


// PlayerContoller to control Player movement and behavior as player move to the right, left or up. Also to control Player when PowerUps are collected.
public class PlayerController : MonoBehaviour
{
    public LeanTweener ballTweener;
    public GameObject shield;
    /// <summary>
    /// Number of CountShieldCollisions calls a shield absorbs before ShieldEndEffect removes it.
    /// </summary>
    public int hitsWhileHasShield;
    public List<PowerUpInfo> powerUpsInfo;
    public GameObject addLifePanel;
    /// <summary>
    /// Captured in Init so the add-life panel can be put back at its start point after each rise
    /// tween.
    /// </summary>
    private Vector3 addLifePanelPosition;
    private Color addLifePanelColor;

    //- Instances
    LevelManager levelManager;
    UIManager uiManager;
    Animator anim;
    Vector3 initPos, targetPos, currentPos;
    Rigidbody rigidBody;
    /// <summary>
    /// indexCurrentLane starts at 1, the center lane; MovePlayer maps 0 to Config.RightXPos and 2
    /// to Config.LeftXPos, and the index stays within 0 to numOfLanes - 1.
    /// </summary>
    private int numOfLanes, indexCurrentLane = 1;
    private float spaceBetweenLanes;
    /// <summary>
    /// Set while a lane tween runs so swipes are ignored until its completion callback clears it.
    /// </summary>
    private bool isMoving = false;

    //- Jump
    private float jumpSpeed;

    //- Animation 
    private int gameOverBoolId;
    private int gameOnTriggerId;
    private int jumpTriggerId;
    private Transform currentRespawnPoint;

    //- Ground detection:
    private float originalY;
    private bool checkLand;

    //- Shield control
    public bool hasShield;
    private int hitsCounter;

    //- VitaIron control
    public bool hasVitaIron;

    //- Boost control
    public bool boostPacks;

    //- SlowMotion control
    public bool slowMotion;

    //- Lives manager
    LiveSystem liveSystem;

    //- Slowmo effect
    PostProcessingBehaviour postProcessBehavior;

    SFXManager sfxManager;
    GamePlay_UI gamePlayUI;
    Manager_UI managerUI;

    //- VitaIron
    Vector3 originalScale;
    /// <summary>
    /// Only assigned when ballTweener exists, so the ball scale tweens are guarded by the same null
    /// check.
    /// </summary>
    Vector3 ballOriginalScale;

    float originalAnimSpeed;
    public float animSpeed;

    /// <summary>
    /// Timed power-up end handlers subscribe here and each removes itself when called, so one
    /// invocation ends every active timed effect once.
    /// </summary>
    public Action<bool> PowerUpTmrUp;

    /// <summary>
    /// Set by PowerUpEffect before the per-type handler runs, because ShowPowerUpUI and
    /// AddLifePowerUpCollected read it rather than taking a parameter.
    /// </summary>
    private ObjectType pickedPowerUpType = ObjectType.PowerUpShield;

    void Start()
    {
        Init();
    }

    // Gets necessary components
    private void Init()
    {
        sfxManager = ServiceLocator.GetService<SFXManager>();
        managerUI = ServiceLocator.GetService<Manager_UI>();
        levelManager = ServiceLocator.GetService<LevelManager>();
        postProcessBehavior = ServiceLocator.GetService<PostProcessingBehaviour>();

        numOfLanes = Config.numOfLanes;
        spaceBetweenLanes = Config.spaceBetweenLanes;
        rigidBody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        gameOverBoolId = Animator.StringToHash("gameOver");
        gameOnTriggerId = Animator.StringToHash("GameOn");
        jumpTriggerId = Animator.StringToHash("Jump");
        uiManager = ServiceLocator.GetService<UIManager>();
        // initPos and currentPos are read half a second later, after the center-lane snap below
        // has already been applied.
        Invoke("lateStart", 0.5f);
        // Removed again in OnDisable so a disabled player no longer receives swipes.
        LeanTouch.OnFingerSwipe += MovePlayer;

        jumpSpeed = Config.jumpSpeed;
        // Puts the player on the center lane so its x agrees with indexCurrentLane starting at 1.
        this.transform.position = new Vector3(Config.CenterXPos, this.transform.position.y, this.transform.position.z);

        originalScale = this.transform.localScale;
        if (ballTweener != null)
        {
            ballOriginalScale = ballTweener.gameObject.transform.localScale;
        }

        // addLifePanel must be assigned and carry a TextMeshProUGUI, since its color is read here
        // and rebuilt in UpdateAlpha.
        addLifePanelPosition = addLifePanel.transform.position;
        addLifePanelColor = addLifePanel.GetComponent<TextMeshProUGUI>().color;
    }
    void lateStart()
    {
        initPos = transform.position;
        currentPos = initPos;
    }



    private void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= MovePlayer;
        Time.timeScale = 1;
        // Also undoes the slow-motion effect, so disabling the player mid-effect does not leave
        // time at half speed.
        postProcessBehavior.profile.chromaticAberration.enabled = false;
    }
    
    // Move Player on lane according to the swipe direction.
    public void MovePlayer(LeanFinger finger)
    {
        // Swipes are dropped while the level disallows movement or a lane tween is still running.
        if (levelManager.CanMove && !isMoving)
        {
            float xMove = finger.SwipeScreenDelta.x;
            float yMove = finger.SwipeScreenDelta.y;

            // A swipe counts as horizontal only when its x delta is strictly larger; equal deltas
            // fall to the vertical branch.
            if (Mathf.Abs(xMove) > Mathf.Abs(yMove)) //- Horizontal Movment
            {
                //- Right Movment
                if (xMove > 0)
                {
                    // A positive x swipe lowers the index; from the center (1) it goes to 0 and
                    // tweens to Config.RightXPos in 0.2 s, and at 0 a further swipe is ignored.
                    if (indexCurrentLane > 0)
                    {
                        indexCurrentLane--;
                        if (indexCurrentLane == 0)
                        {
                            targetPos = new Vector3(Config.RightXPos, 0, 0);
                        }
                        else if (indexCurrentLane == 1)
                        {
                            targetPos = new Vector3(Config.CenterXPos, 0, 0);
                        }
                        isMoving = true;
                        sfxManager.Right();
                        LeanTween.moveX(gameObject, targetPos.x, 0.2f).setEaseOutBack().setOnComplete(
                        () =>
                    {
                        isMoving = false;
                    }

                        );
                    }
                }
                //- Left Movment
                else if (xMove < 0)
                {
                    // A negative x swipe raises the index up to numOfLanes - 1; from 1 it goes to
                    // 2 and tweens to Config.LeftXPos.
                    if (indexCurrentLane < numOfLanes - 1)
                    {
                        indexCurrentLane++;
                        if (indexCurrentLane == 2)
                        {
                            targetPos = new Vector3(Config.LeftXPos, 0, 0);
                        }
                        else if (indexCurrentLane == 1)
                        {
                            targetPos = new Vector3(Config.CenterXPos, 0, 0);
                        }
                        isMoving = true;
                        sfxManager.Left();
                        LeanTween.moveX(gameObject, targetPos.x, 0.2f).setEaseOutBack().setOnComplete(
                            () =>
                        {
                            isMoving = false;
                        }

                            );
                    }
                }
            }
            else //- Vertical Movment
            {
                // Only an upward swipe jumps; a downward vertical swipe does nothing.
                if (yMove > 0)
                {
                    anim.SetTrigger(jumpTriggerId);
                    sfxManager.Jumped();
                }
            }
        }
    }

    // Griund detection
    bool IsGround()
    {
        // Casts 0.1 units straight down from the player's pivot.
        return Physics.Raycast(transform.position, Vector3.down, 0.1f);
    }

    public void PauseAnim(bool pause)
    {
        if (pause)
        {
            anim.enabled = false;
            // Freezing all position axes holds the player in place while the animator is off.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;

            if (ballTweener != null)
            {
                ballTweener.GetComponent<Rotate>().bRotate = false;
            }
        }
        else
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            // This assignment replaces the previous one, so the body ends up free to move with
            // only rotation frozen.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;

            anim.enabled = true;
            if (ballTweener != null)
            {
                ballTweener.GetComponent<Rotate>().bRotate = true;
            }
        }

    }

    public void Run()
    {
        // The rotation reset waits one second, after the GameOn trigger below has started the
        // animation.
        LeanTween.delayedCall(1f, () =>
        {
            this.transform.rotation = Quaternion.identity;
        });
        if (ballTweener != null)
        {
            ballTweener.GetComponent<Rotate>().bRotate = true;
        }
        ServiceLocator.GetService<CameraController>().GoToGameplayPostion();
        anim.SetTrigger(gameOnTriggerId);
    }
    

    // Called by enemy to destroy it when it's hitted.
    public void DestroyPlayer()
    {
        // Fetched again here in case Init has not run or its lookup found nothing.
        if (levelManager == null)
        {
            levelManager = ServiceLocator.GetService<LevelManager>();
        }
        if (levelManager != null)
        {
            levelManager.Vibrate();
        }

        if (ballTweener != null)
        {
            ballTweener.GetComponent<Rotate>().bRotate = false;
        }
        anim.SetBool(gameOverBoolId, true);
    }


    private void OnTriggerEnter(Collider other)
    {
        // Coins score 3 with VitaIron, 2 with boost, else 1; VitaIron is checked first, so it wins
        // if both flags are set.
        if (other.CompareTag("Coin")) //- Different Between Packs and Yogurt Cup
        {
            if (other.GetComponent<EnemyType>().enemyType == ObjectType.Coin)
            {
                if (hasVitaIron)
                {
                    uiManager.AddCoin(3, ObjectType.Coin);
                }
                else if (boostPacks)
                {
                    uiManager.AddCoin(2, ObjectType.Coin);
                }
                else
                {
                    uiManager.AddCoin(1, ObjectType.Coin);
                }
                // The coin is hidden and its sound played before it is deactivated, in
                // DisableCoin.
                StartCoroutine(DisableCoin(other.gameObject));
            }
            else if (other.GetComponent<EnemyType>().enemyType == ObjectType.Yogurt)
            {
                if (hasVitaIron)
                {
                    uiManager.AddCoin(3, ObjectType.Yogurt);
                }
                else if (boostPacks)
                {
                    uiManager.AddCoin(2, ObjectType.Yogurt);
                }
                else
                {
                    uiManager.AddCoin(1, ObjectType.Yogurt);
                }
                StartCoroutine(DisableCoin(other.gameObject));
            }

            
        }
        else if (other.CompareTag("PowerUp") && other.GetComponent<EnemyType>()) //- Which Power Up it is
        {
            // Timed power-ups are taken only when none is active; otherwise the pickup stays in
            // the scene. Add-life pickups are always taken.
            if (other.GetComponent<EnemyType>().enemyType != ObjectType.PowerUpAddLife)
            {
                if (!hasVitaIron && !hasShield && !boostPacks && !slowMotion)
                {
                    sfxManager.PowerUpCollected();
                    PowerUpEffect(other.GetComponent<EnemyType>().enemyType);
                    other.gameObject.SetActive(false);
                }
            }
            else
            {
                sfxManager.PowerUpCollected();
                PowerUpEffect(other.GetComponent<EnemyType>().enemyType);
                other.gameObject.SetActive(false);
            }
        }
        else if (other.CompareTag("RespawnPoint")) //- Check point
        {
            // Remembered as the checkpoint RespawnPlayer uses.
            currentRespawnPoint = other.transform;
        }
        else if (other.CompareTag("EvadedEnemy")) //- Play evade sound
        {
            sfxManager.EvadedMonster();
        }
    }

	//- Relocate player after Shield effect
	public void RespawnAfterShield(Transform pos)
    {
        // The lane index goes back to center, but x comes from pos, so pos is expected to lie on
        // the center lane.
        indexCurrentLane = 1;
        if (pos != null)
        {
            transform.position = pos.position;
        }
    }

    public void RespawnPlayer()
    {
        anim.SetBool(gameOverBoolId, false);
        anim.SetTrigger(gameOnTriggerId);
        indexCurrentLane = 1;

        // Respawns at the center lane with the checkpoint's y and z; without a checkpoint it stays
        // at its height and moves back 10 units on z.
        if (currentRespawnPoint != null)
        {
            transform.position = new Vector3(Config.CenterXPos, currentRespawnPoint.position.y, currentRespawnPoint.position.z);
        }
        else
        {
            Debug.Log("<color=magenta> [PlayerController] (RespawnPlayer) reference missing \"currentRespawnPoint\"</color>");
            transform.position = new Vector3(Config.CenterXPos, this.transform.position.y, this.transform.position.z - 10);
        }
    }
    // Disable Coin after being collected.
    IEnumerator DisableCoin(GameObject coin)
    {
        // Only the renderer is hidden so the AudioSource keeps playing; it is re-enabled before
        // deactivation so a later reactivation shows the coin again.
        coin.GetComponentInChildren<MeshRenderer>().enabled = false;
        AudioSource coinAudioSource = coin.GetComponent<AudioSource>();
        coinAudioSource.Play();
        while (coinAudioSource.isPlaying)
        {
            yield return null;
        }
        coinAudioSource.Stop();
        coin.GetComponentInChildren<MeshRenderer>().enabled = true;
        coin.SetActive(false);

    }
    public void FinishedFall()
    {
        if (gamePlayUI == null)
        {
            gamePlayUI = ServiceLocator.GetService<GamePlay_UI>();
        }
        // Both high scores keep the larger of the stored and current counts; stored 12 packs and a
        // run of 9 leaves 12.
        gamePlayUI.ShowAddLives(uiManager.packsCount, uiManager.yogurtCount);//- Show add lives panel.

        //- High Score
        int packsScore = PlayerPrefs.GetInt("HighScore_Packs", 0);
        PlayerPrefs.SetInt("HighScore_Packs", packsScore > uiManager.packsCount ? packsScore : uiManager.packsCount);
        int yogurtScore = PlayerPrefs.GetInt("HighScore_Yogurt", 0);
        PlayerPrefs.SetInt("HighScore_Yogurt", yogurtScore > uiManager.yogurtCount ? yogurtScore : uiManager.yogurtCount);
    }
    // Play animation for kick and then return back to the original location.
    public void KickBall()
    {
        if (ballTweener != null)
        {
            ballTweener.GoToTargetThenReturn();
        }
    }

    //- Control Actions of what will be done when each powerup is collected.
    private void PowerUpEffect(ObjectType powerUpType)
    {
        // Stored first because ShowPowerUpUI and the add-life handler read it.
        pickedPowerUpType = powerUpType;
        switch (powerUpType)
        {
            case ObjectType.PowerUpShield:
                managerUI.PowerUpCollected(powerUpType); //- will change the powerup timer UI
                ShieldCollected();
                break;
            case ObjectType.VitaIronPowerUp:
                managerUI.PowerUpCollected(powerUpType);
                VitaIronPowerUpCollected();
                break;
            case ObjectType.PowerUpBoost:
                managerUI.PowerUpCollected(powerUpType);
                BoostPowerUpCollected();
                break;
            case ObjectType.PowerUpSlowMotion:
                managerUI.PowerUpCollected(powerUpType);
                SlowMotionPowerUpCollected();
                break;
            // Add-life does not notify managerUI here; AddLifePowerUpCollected does so only when a
            // life is actually added.
            case ObjectType.PowerUpAddLife:
                AddLifePowerUpCollected();
                break;
            default:
                break;
        }
    }

    private void ShieldCollected()
    {
        hasShield = true;
        ShowPowerUpUI();
    }

    //- Counts how many colllions (with enemies) the shield will endure before getting finished
    public void CountShieldCollisions(bool teleport, Transform newPos)
    {
        // With hitsWhileHasShield 3 the third call ends the shield and resets the counter for the
        // next one; a value of 0 or less ends it on the first call.
        hitsCounter++;

        if (hitsCounter >= hitsWhileHasShield)
        {
            hitsCounter = 0; //- reinitiate value
            StartCoroutine(ShieldEndEffect(teleport, newPos));
        }
    }

    //- Tells what will happen when shield time is up
    private IEnumerator ShieldEndEffect(bool teleport, Transform newPos)
    {
        // Yields once so the rest runs after the caller's current step.
        yield return new WaitForSeconds(0);
        if (teleport)
        {
            RespawnAfterShield(newPos);
        }
        hasShield = false;
        // gamePlayUI is assigned lazily by ShowPowerUpUI or FinishedFall; ShieldCollected calls
        // ShowPowerUpUI, so it is set when a shield was collected here.
        gamePlayUI.HidePowerUp();
        PauseAnim(false);
    }

    //- To stop from hitting the enemy more than once after a shield effect   
    public void WaitToReEnableObstacles(GameObject obstacles)
    {
        StartCoroutine(TempDisable(obstacles));
    }

    public IEnumerator TempDisable(GameObject obstacles)
    {
        // The caller is expected to have deactivated obstacles; they come back after half a
        // second.
        yield return new WaitForSeconds(0.5f);
        obstacles.SetActive(true);
    }

    private void VitaIronPowerUpCollected()
    {
        hasVitaIron = true;
        // The animator and position stay paused for the 1 s grow tween to double scale.
        PauseAnim(true);
        ServiceLocator.GetService<CameraController>().VitaIronPosition();
        LeanTween.scale(gameObject, originalScale * 2f, 1f).setEaseOutBack().setOnComplete(
        () =>
        {
            PauseAnim(false);
            // Set again because an add-life pickup, the only kind allowed while VitaIron is
            // active, may have changed it during the tween.
            pickedPowerUpType = ObjectType.VitaIronPowerUp;
            ShowPowerUpUI();
            // Subscribed only after the grow finishes, so the timer can end the effect only from
            // then on.
            PowerUpTmrUp += VitaIronEnded;
        });
        if (ballTweener != null)
        {
            LeanTween.scale(ballTweener.gameObject, ballOriginalScale, 1f).setEaseOutBack();
        }
    }

    private void VitaIronEnded(bool finished)
    {
        hasVitaIron = false;
        PauseAnim(true);
        ServiceLocator.GetService<CameraController>().NormalPosition();
        LeanTween.scale(gameObject, originalScale, 1f).setEaseOutBack().setOnComplete(
        () =>
        {
            PauseAnim(false);
        });
        if (ballTweener != null)
        {
            LeanTween.scale(ballTweener.gameObject, ballOriginalScale, 1f).setEaseOutBack();
        }
        // Unsubscribing prevents a later PowerUpTmrUp call from shrinking the player again.
        PowerUpTmrUp -= VitaIronEnded;
    }

    private void BoostPowerUpCollected()
    {
        // Only sets the flag that doubles coin value in OnTriggerEnter.
        boostPacks = true;
        ShowPowerUpUI();
        PowerUpTmrUp += BoostPowerUpEnded;
    }
    private void BoostPowerUpEnded(bool finished)
    {
        boostPacks = false;
        PowerUpTmrUp -= BoostPowerUpEnded;
    }

    private void SlowMotionPowerUpCollected() 
    {
        Debug.Log("3");
        slowMotion = true;
        ShowPowerUpUI();
        // Half time scale slows all scaled motion and timers until SlowMotionPowerUpEnded or
        // OnDisable restores 1.
        Time.timeScale = 0.5f;
        postProcessBehavior.profile.chromaticAberration.enabled = true;
        PowerUpTmrUp += SlowMotionPowerUpEnded;
    }
    private void SlowMotionPowerUpEnded(bool finished)
    {
        slowMotion = false;
        Time.timeScale = 1;
        postProcessBehavior.profile.chromaticAberration.enabled = false;
        PowerUpTmrUp -= SlowMotionPowerUpEnded;
    }
    private void AddLifePowerUpCollected()
    {
        if (liveSystem == null)
        {
            liveSystem = ServiceLocator.GetService<LiveSystem>();
        }

        // Lives are capped: the pickup does nothing once liveSystem.livesCount reaches 5.
        if (liveSystem.livesCount < 5)
        {
            managerUI.PowerUpCollected(pickedPowerUpType);

            addLifePanel.SetActive(true);

            // The panel rises 20 units over 1.5 s, then snaps back and hides so it is ready for
            // the next pickup.
            LeanTween.moveY(addLifePanel, addLifePanelPosition.y + 20, 1.5f).setEaseOutBack().setOnComplete(
                () =>
                {
                    addLifePanel.transform.position = addLifePanelPosition;
                    addLifePanel.SetActive(false);
                });
            // Fades the text alpha from 0 to 1 over one second through UpdateAlpha.
            LeanTween.value(addLifePanel, UpdateAlpha, 0, 1, 1);

            ServiceLocator.GetService<LiveSystem>(true).AddLive();
        }
    }

    private void UpdateAlpha(float val)
    {
        // Starts from the color captured in Init so only alpha changes and the RGB never drifts.
        Color color = addLifePanelColor;
        color.a = val;
        addLifePanel.GetComponent<TextMeshProUGUI>().color = color;
    }

    //- Shows UI in the upperRight corner displaying the type of PowerUp and its timer.
    private void ShowPowerUpUI()
    {
        if (gamePlayUI == null)
        {
            gamePlayUI = ServiceLocator.GetService<GamePlay_UI>();
        }
        if (powerUpsInfo != null)
        {
            int infoIndex = -1;
            // The loop does not stop at a match, so with duplicate types the last entry wins.
            for (int i = 0; i < powerUpsInfo.Count; i++)
            {
                if (powerUpsInfo[i].type == pickedPowerUpType)
                {
                    infoIndex = i;
                }
                
            }
            if (infoIndex >= 0)
            {
                gamePlayUI.ShowPowerUP(powerUpsInfo[infoIndex].icon, powerUpsInfo[infoIndex].time);
            }
            else
            {
                // Without a matching entry the UI gets no icon and a 10 second timer.
                gamePlayUI.ShowPowerUP(null, 10f);
            }
        }
        else
        {
            gamePlayUI.ShowPowerUP(null, 10f);
        }
    }

    public void SpeedUp()
    {
        // Speed accumulates per call; from 1 with Config.speedUpAmount 0.1 it becomes 1.1, and
        // animSpeed mirrors it.
        anim.speed += Config.speedUpAmount;
        animSpeed = anim.speed;
    }
}


/// <summary>
/// One row of powerUpsInfo; ShowPowerUpUI matches it by type and passes its icon and time to
/// GamePlay_UI.
/// </summary>
[Serializable]
public class PowerUpInfo
{
    [Tooltip("shown icon in the ui")]
    public Sprite icon;
    [Tooltip("type")]
    public ObjectType type = ObjectType.PowerUpShield;
    [Tooltip("for the ui timer, in case of durability not timing use 0 or -ve value")]
    public float time = -1;
}
