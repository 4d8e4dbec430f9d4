/*
 * Plays button sounds and spoken commentary on one AudioSource, muted to follow the level's SFX
 * setting and paused with the game. Menu clips play in order before the game starts; during play,
 * a random comment is attempted every three seconds while movement is allowed, and gameplay events
 * call in for their own clips. Most comment calls play only when the source is silent, so they
 * never cut each other off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// Play sounds and commentary from user or random
public class SFXManager : MonoBehaviour
{
    public AudioClip buttonClickSound;
    public AudioClip startBtn;
    [Header("Commentary")]
    public bool enableCommentary = true;

    public List<AudioClip> menuClips;
    public AudioClip startComment;
    public List<AudioClip> jumped;
    public List<AudioClip> evadedEnemies;
    public List<AudioClip> powerUpCollected;
    public List<AudioClip> left;
    public List<AudioClip> right;
    public AudioClip lost;

    public List<AudioClip> random;

    private AudioSource audioSrc;
    private LevelManager lvlManager;

    private bool gameStarted;
    private float randomCommentTimer;
    private float TimerForRandomComment = 3f;

    private void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        lvlManager = ServiceLocator.GetService<LevelManager>();
        lvlManager.PausedEvent += GamePaused;

        if (lvlManager != null)
        {
            audioSrc.mute = !lvlManager.IsSFXOn;
            // Keeps the mute state in step with later SFX toggles.
            lvlManager.SFXTriggered += (state) => audioSrc.mute = !state;
        }

        StartCoroutine(MenuClips());
    }

    private void OnDestroy()
    {
        lvlManager.PausedEvent -= GamePaused;
    }

    private void GamePaused(bool paused)
    {
        if (paused)
        {
            audioSrc.Pause();
        }
        else
        {
            audioSrc.UnPause();
        }
    }

    private void Update()
    {
        if (!enableCommentary)
            return;

        if (gameStarted == false && lvlManager.GameOn)
        {
            gameStarted = true;
        }
        if (gameStarted && lvlManager.CanMove)
        {
            // Counts only while movement is allowed, so pauses and game-over do not advance the 3
            // s timer.
            randomCommentTimer += Time.deltaTime;
            if (randomCommentTimer >= TimerForRandomComment)
            {
                randomCommentTimer = 0;
                RandomClip();
            }
        }
    }

    private IEnumerator MenuClips()
    {
        if (enableCommentary)
        {
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < menuClips.Count; i++)
            {
                // Once the game starts, remaining clips are skipped without waiting.
                if (lvlManager.GameOn == false)
                {
                    audioSrc.clip = menuClips[i];
                    audioSrc.Play();

                    yield return new WaitForSeconds(audioSrc.clip.length);
                }
            }
        }
    }

    public void StartBtnClicked()
    {
        StartCoroutine(StartGameSounds());
    }

    private IEnumerator StartGameSounds()
    {
        if (enableCommentary && startComment != null)
        {
            audioSrc.clip = startComment;
            audioSrc.Play();
            // The start button sound follows after the comment has finished.
            yield return new WaitForSeconds(startComment.length);
        }
        if (startBtn != null)
        {
            audioSrc.clip = startBtn;
            audioSrc.Play();
        }
    }

    public void BtnClicked()
    {
        if (buttonClickSound == null)
            return;

        // Button clicks interrupt whatever is playing.
        audioSrc.clip = buttonClickSound;
        audioSrc.Play();
    }

    private void RandomClip()
    {
        if (!enableCommentary)
            return;

        // Random.Range with ints excludes the upper bound, so 0 to 2 gives a one-in-two chance;
        // Right and Left use 0 to 3 for one in three.
        if (!audioSrc.isPlaying && Random.Range(0, 2) == 0 && random.Count > 0)
        {
            audioSrc.clip = random[Random.Range(0, random.Count)];
            audioSrc.Play();
        }
    }

    public void Jumped()
    {
        if (!enableCommentary)
            return;

        if (!audioSrc.isPlaying && Random.Range(0, 2) == 0 && jumped.Count > 0)
        {
            audioSrc.clip = jumped[Random.Range(0, jumped.Count)];
            audioSrc.Play();
        }
    }

    public void Right()
    {
        if (!enableCommentary)
            return;

        if (!audioSrc.isPlaying && Random.Range(0, 3) == 0 && right.Count > 0)
        {
            audioSrc.clip = right[Random.Range(0, right.Count)];
            audioSrc.Play();
        }
    }

    public void Left()
    {
        if (!enableCommentary)
            return;

        if (!audioSrc.isPlaying && Random.Range(0, 3) == 0 && left.Count > 0)
        {
            audioSrc.clip = left[Random.Range(0, left.Count)];
            audioSrc.Play();
        }
    }

    public void Lost()
    {
        if (!enableCommentary)
            return;

        if (lost == null)
            return;

        // Unlike the other comments, this does not check isPlaying, so it can cut off a current
        // clip.
        if (Random.Range(0, 2) == 0)
        {
            audioSrc.clip = lost;
            audioSrc.Play();
        }
    }

    public void EvadedMonster()
    {
        if (!enableCommentary)
            return;

        if (!audioSrc.isPlaying && evadedEnemies.Count > 0)
        {
            audioSrc.clip = evadedEnemies[Random.Range(0, evadedEnemies.Count)];
            audioSrc.Play();
        }
    }

    public void PowerUpCollected()
    {
        if (!enableCommentary)
            return;

        if (!audioSrc.isPlaying && powerUpCollected.Count > 0)
        {
            audioSrc.clip = powerUpCollected[Random.Range(0, powerUpCollected.Count)];
            audioSrc.Play();
        }
    }

    
}
