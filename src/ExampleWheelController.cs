/*
 * Spins a rigidbody wheel about its local X axis from the arrow keys and passes the resulting spin
 * to a material as a motion amount. Up applies negative torque and Down positive, and Up wins when
 * both are held.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once, so SetFloat avoids a string lookup every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    #region Unity Messages
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raising maxAngularVelocity to 100 lets the wheel spin well past the physics engine's
        // default cap.
        m_Rigidbody.maxAngularVelocity = 100.0f;
    }

    void Update ()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // Dividing by 100 and then clamping to ±0.25 means an X angular velocity of -20 gives 0.2,
        // while anything beyond 25 either way saturates.
        float amount = -m_Rigidbody.angularVelocity.x / 100;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -0.25f, 0.25f));
        }
    }
    #endregion
}
