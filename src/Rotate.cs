/*
 * Spins around rotationAxis by speed times deltaTime per RotateNow call while bRotate holds.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed;
    public bool bRotate;
    public Vector3 rotationAxis;

	public void RotateNow()
	{
		if (bRotate)
		{
			transform.Rotate(rotationAxis, speed * Time.deltaTime);
		}
	}
}
