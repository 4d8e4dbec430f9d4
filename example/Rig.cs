/*
 * Two small components. PlayerRig reads the Animator's GameOn, gameOver and Jump flags every
 * Update, moves the transform, and sends FinishedFall and KickBall messages on its own clocks.
 * MusicStarter plays its AudioSource at Start.
 */
using UnityEngine;

// Stands in for the player's animation clips: run moves the player forward (faster with
// Animator.speed), jump lifts it, the fall ends with the FinishedFall event, each stride kicks the ball.
public class PlayerRig : MonoBehaviour
{
    public float runSpeed = 20f;
    public float jumpHeight = 3f;
    public float jumpTime = 0.6f;
    public float fallTime = 1f;
    public float strideTime = 0.5f;

    static readonly int GameOn = Animator.StringToHash("GameOn");
    static readonly int GameOver = Animator.StringToHash("gameOver");
    static readonly int Jump = Animator.StringToHash("Jump");

    Animator anim;
    bool running;
    bool fallen;
    float fallClock;
    float strideClock;
    float jumpClock = -1f;
    float baseY;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // While the Animator is disabled, everything stops, including the fall clock.
        if (!anim.enabled)
            return;
        // Running, strides and jumps use time scaled by anim.speed, but the fall clock below uses
        // raw deltaTime, so the fall takes the same time whatever the speed.
        float dt = Time.deltaTime * anim.speed;

        if (anim.GetBool(GameOn))
        {
            // The trigger is reset as soon as it is read, so one GameOn starts the run only once;
            // running then lasts until gameOver is set.
            anim.ResetTrigger(GameOn);
            running = true;
        }

        if (anim.GetBool(GameOver))
        {
            running = false;
            fallClock += Time.deltaTime;
            if (!fallen && fallClock >= fallTime)
            {
                fallen = true;
                SendMessage("FinishedFall");
            }
        }
        else
        {
            // Leaving gameOver re-arms the fall, so the next game over sends FinishedFall again.
            fallen = false;
            fallClock = 0f;
        }

        if (running)
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x, p.y, p.z + runSpeed * dt);
            strideClock += dt;
            if (strideClock >= strideTime)
            {
                // The leftover time is dropped, not carried over: with strideTime 0.5 at speed 1,
                // KickBall is sent about every 0.5 s.
                strideClock = 0f;
                SendMessage("KickBall");
            }
        }

        if (anim.GetBool(Jump))
        {
            anim.ResetTrigger(Jump);
            // A Jump that arrives while a jump is already under way is used up but ignored.
            if (jumpClock < 0f)
            {
                jumpClock = 0f;
                baseY = transform.position.y;
            }
        }
        if (jumpClock >= 0f)
        {
            jumpClock += dt;
            float y = baseY;
            if (jumpClock < jumpTime)
                y += jumpHeight * Mathf.Sin(Mathf.PI * jumpClock / jumpTime);
            else
                jumpClock = -1f;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x, y, p.z);
        }
    }
}

// Starts the music once MainMusicManager has set its mute from the saved setting.
public class MusicStarter : MonoBehaviour
{
    void Start()
    {
        GetComponent<AudioSource>().Play();
    }
}
