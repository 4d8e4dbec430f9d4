// Replaces Lean Touch, an input library: a LeanTouch component placed in the scene watches the
// pointer and reports a quick drag, once released, as a swipe.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 StartScreenPosition;
        public Vector2 ScreenPosition;
        public float Age;

        public Vector2 SwipeScreenDelta { get { return ScreenPosition - StartScreenPosition; } }
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerSwipe;

        // In pixels and in seconds of unscaled time.
        public float SwipeThreshold = 50f;
        public float TapThreshold = 0.5f;

        LeanFinger finger;

        void Update()
        {
            if (Input.GetMouseButton(0))
            {
                if (finger == null)
                    finger = new LeanFinger { StartScreenPosition = Input.mousePosition };
                else
                    finger.Age += Time.unscaledDeltaTime;
                finger.ScreenPosition = Input.mousePosition;
            }
            else if (finger != null)
            {
                LeanFinger released = finger;
                finger = null;
                if (released.Age <= TapThreshold && released.SwipeScreenDelta.magnitude >= SwipeThreshold && OnFingerSwipe != null)
                    OnFingerSwipe(released);
            }
        }
    }
}
