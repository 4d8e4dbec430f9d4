/*
 * Moves this object between positions with LeanTween, with inspector options to play on start,
 * hide on start and react on arrival. Start records the position that Reset later tweens back to,
 * hiding the object once it arrives. GoToTarget shows the object, optionally after a delay, and
 * raises OnReachedTarget when the move completes.
 */
using UnityEngine;
using UnityEngine.Events;

public class LeanTweener : MonoBehaviour
{
    public float tweenTime = 1;
    [Space]
    public Transform TargetPosition;
    public Transform InitialPosition;
    public LeanTweenType tweenType;
    [Space]
    public bool playAutomatically;
    public bool hideOnStart;
    [Space]
    public UnityEvent OnReachedTarget;

    private Vector3 originalPos;

    // Use this for initialization
    void Start()
    {
        originalPos = transform.position;

        // GoToTarget only schedules its work, so the hide below runs first.
        if(playAutomatically)
            GoToTarget();

        if (hideOnStart)
            gameObject.SetActive(false);
    }

    public void Reset()
    {
        LeanTween.move(gameObject, originalPos, tweenTime).setEase(tweenType).setOnComplete(() => { gameObject.SetActive(false); });
    }

    public void GoToTarget(float after = 0)
    {
        LeanTween.delayedCall(after, () => {

            // Activating inside the callback means an object hidden earlier becomes visible as the
            // move begins.
            gameObject.SetActive(true);

            LeanTween.move(gameObject, TargetPosition, tweenTime).setEase(tweenType).setOnComplete(()=>
                {
                    OnReachedTarget.Invoke();
                });

        });
    }

    public void GoToTargetThenReturn()
    {
        // Unlike GoToTarget, this applies no ease type, activation or event, and it returns to
        // InitialPosition rather than the recorded start position.
        LeanTween.move(gameObject, TargetPosition, tweenTime).setOnComplete(() =>
        {
            LeanTween.move(gameObject, InitialPosition, tweenTime);
        });
    }

    public void ClickPulse(float scale)
    {
        if(scale == 0)
            Debug.LogError("Scale with zero value has no effect");

        // A punch ease kicks the scale toward the given value and back, so scale sets the size of
        // the pulse. A zero is logged but still tweened.
        LeanTween.scale(gameObject, new Vector3(scale, scale, scale), 0.35f).setEasePunch();
    }
}
