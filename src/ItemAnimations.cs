/*
 * Loops tween animations on an item's local position, scale or rotation, each step heading to the
 * starting value plus the next offset in a list. While animate is on, Update starts every entry
 * not yet running, and each tween's completion callback starts the next step, so a chain keeps
 * going by itself. After animate turns off, Update runs ResetAnimations once, which cancels all
 * tweens on the object and sends each entry to its first offset. The resetable flag pairs the two
 * paths so each switch of animate is handled once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemAnimations : MonoBehaviour
{
    public bool debug;
    public bool animate = true;
    [Space]
    public List<ItemAnimation> pickedAnimations;
    [Space]
    public LeanTweenType movingType = LeanTweenType.linear;
    public LeanTweenType rotatingType = LeanTweenType.linear;
    public LeanTweenType scalingType = LeanTweenType.linear;
    /// <summary>
    /// Captured in Start; every target is this baseline plus an offset, so offsets do not
    /// accumulate.
    /// </summary>
    Vector3 initialPosition;
    Vector3 initialScale;
    Quaternion initialRotation;
    /// <summary>
    /// True after Animate has cancelled old tweens and false after ResetAnimations.
    /// </summary>
    bool resetable;
    // Start is called before the first frame update
    void Start()
    {
        initialPosition = transform.localPosition;
        initialScale = transform.localScale;
        initialRotation = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (animate)
            Animate();
        else if (resetable)
            ResetAnimations();
    }

    void Animate() {

        if (!resetable)
        {
            // Cancels every tween on this object, including reset tweens still running, before new
            // chains start.
            LeanTween.cancel(gameObject);
            resetable = true;
        }
            
        for (int i = 0; i < pickedAnimations.Count; i++) {
            // isRunning keeps one chain per entry; starting a running entry again would add a
            // second, competing chain.
            if (!pickedAnimations[i].isRunning)
            {
                Animate(pickedAnimations[i]);
                pickedAnimations[i].isRunning = true;
            }
        }
    }

    /// <summary>
    /// reset is passed on to the axis method, which also keeps it for its completion callback.
    /// </summary>
    void Animate(ItemAnimation itemAnimation, bool reset = false) {
        switch (itemAnimation.animation)
        {
            case Animations.MoveX: MoveX(itemAnimation, reset); break;
            case Animations.MoveY: MoveY(itemAnimation, reset); break;
            case Animations.MoveZ: MoveZ(itemAnimation, reset); break;
            case Animations.ScaleX: ScaleX(itemAnimation, reset); break;
            case Animations.ScaleY: ScaleY(itemAnimation, reset); break;
            case Animations.ScaleZ: ScaleZ(itemAnimation, reset); break;
            case Animations.RotateX: RotateX(itemAnimation, reset); break;
            case Animations.RotateY: RotateY(itemAnimation, reset); break;
            case Animations.RotateZ: RotateZ(itemAnimation, reset); break;
        }
    }

    #region Animations
    #region Moving
    void MoveX(ItemAnimation itemAnimation, bool reset)
    {
        // Without reset the index advances and wraps: with four offsets it goes 1, 2, 3, 0, 1, so
        // the first step targets values[1]. values must hold at least one entry, since values[0]
        // is read after wrapping.
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;           

        float time = itemAnimation.time;
        // Example: start x 2 with offsets {-1, 0, 1, 0} gives targets 2, 3, 2, 1, then 2 again.
        float position = initialPosition.x + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, position, time);

        // The next step starts only while animate is on; otherwise isRunning is cleared so Animate
        // can restart the entry later.
        LeanTween.moveLocalX(gameObject, position, time).setOnComplete(() =>
        {
            if (animate)
                MoveX(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(movingType);

    }
    /// <summary>
    /// Same stepping as MoveX, on local y.
    /// </summary>
    void MoveY(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;

        float time = itemAnimation.time;
        float position = initialPosition.y + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, position, time);

        LeanTween.moveLocalY(gameObject, position, time).setOnComplete(() =>
        {
            if (animate)
                MoveY(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(movingType);

    }
    /// <summary>
    /// Same stepping as MoveX, on local z.
    /// </summary>
    void MoveZ(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1; 
        
        float time = itemAnimation.time;
        float position = initialPosition.z + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, position, time);

        LeanTween.moveLocalZ(gameObject, position, time).setOnComplete(() =>
        {
            if (animate)
                MoveZ(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(movingType);

    }
    #endregion

    #region Scaling
    void ScaleX(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;

        float time = itemAnimation.time;
        // The offset is added to the starting scale, so offset -1 on scale 1 tweens to 0.
        float scale = initialScale.x + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, scale, time);

        // Scale tweens use scalingType while moves use movingType, so each kind can ease
        // differently.
        LeanTween.scaleX(gameObject, scale, time).setOnComplete(() =>
        {
            if (animate)
                ScaleX(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(scalingType);

    }
    void ScaleY(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;

        float time = itemAnimation.time;
        float scale = initialScale.y + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, scale, time);

        LeanTween.scaleY(gameObject, scale, time).setOnComplete(() =>
        {
            if (animate)
                ScaleY(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(scalingType);

    }
    void ScaleZ(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;

        float time = itemAnimation.time;
        float scale = initialScale.z + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, scale, time);

        LeanTween.scaleZ(gameObject, scale, time).setOnComplete(() =>
        {
            if (animate)
                ScaleZ(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(scalingType);

    }
    #endregion

    #region Rotating
    void RotateX(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;

        float time = itemAnimation.time;
        // eulerAngles reports degrees from 0 to 360, so a start read back as 350 with offset 10
        // gives 360.
        float angle = initialRotation.eulerAngles.x + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, angle, time);

        LeanTween.rotateX(gameObject, angle, time).setOnComplete(() =>
        {
            if (animate)
                RotateX(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(rotatingType);

    }
    /// <summary>
    /// Same stepping as RotateX, about y.
    /// </summary>
    void RotateY(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;

        float time = itemAnimation.time;
        float angle = initialRotation.eulerAngles.y + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, angle, time);

        LeanTween.rotateY(gameObject, angle, time).setOnComplete(() =>
        {
            if (animate)
                RotateY(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(rotatingType);

    }
    /// <summary>
    /// Same stepping as RotateX, about z.
    /// </summary>
    void RotateZ(ItemAnimation itemAnimation, bool reset)
    {
        if (reset)
            itemAnimation.currentIndex = 0;
        else if (itemAnimation.currentIndex >= itemAnimation.values.Count - 1)
            itemAnimation.currentIndex = 0;
        else
            itemAnimation.currentIndex += 1;

        float time = itemAnimation.time;
        float angle = initialRotation.eulerAngles.z + itemAnimation.values[itemAnimation.currentIndex];

        if (debug) DebugAnimationValues(itemAnimation, angle, time);

        LeanTween.rotateZ(gameObject, angle, time).setOnComplete(() =>
        {
            if (animate)
                RotateZ(itemAnimation, reset);
            else
                itemAnimation.isRunning = false;
        }).setEase(rotatingType);

    }
    #endregion

    /// <summary>
    /// Logs the value and time computed for this step before its tween starts.
    /// </summary>
    void DebugAnimationValues(ItemAnimation itemAnimation, float value, float time) {
        Debug.Log("(Animate)"
                + "\n\t animation:" + itemAnimation.animation
                + "\n\t time:" + itemAnimation.time
                + "\n\t isRunning:" + itemAnimation.isRunning
                + "\n\t calculated value:" + value
                + "\n\t calculated time:" + time);
    }
    void ResetAnimations() {
        // Cleared first so the next switch back on cancels these reset tweens in Animate.
        resetable = false;

        LeanTween.cancel(gameObject);

        for (int i = 0; i < pickedAnimations.Count; i++)
        {
            // Each entry tweens to its first offset, not to the bare baseline; with the default
            // list that is baseline minus 1.
            Animate(pickedAnimations[i], true);
            // Cleared so Animate restarts the entry when animate turns on again.
            pickedAnimations[i].isRunning = false;
        }
    }
    #endregion
}
/// <summary>
/// One animation entry: which property and axis, the offsets to cycle through, and seconds per
/// step.
/// </summary>
[Serializable]
public class ItemAnimation {
    public Animations animation;
    /// <summary>
    /// Offsets from the starting value, visited in order and wrapping around.
    /// </summary>
    public List<float> values = new List<float> { -1.0f, 0.0f, 1.0f, 0.0f };
    public float time = 0.5f;
    public bool initialStop = true;
    [HideInInspector]
    public bool isRunning;
    [HideInInspector]
    public int currentIndex;
}
