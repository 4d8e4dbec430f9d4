/*
 * Registers with RotationManager while enabled, which calls RotateNow to spin it about world or
 * local axes.
 */
using UnityEngine;

public class Rotate1 : MonoBehaviour {

    public float rotation;
    public Space space;
    public bool randomRotation = false;
    public bool rocket; //- Mainly used to know if it is a rotation of a rocket in one axis or a bird on the others axes.

    public void OnEnable()
    {
        // If the lookup throws NotImplementedException, the object simply stays unregistered.
        try
        {
            ServiceLocator.GetService<RotationManager>().OnAddRotate1(this);
        }
        catch (System.NotImplementedException)
        {
        }
    }

    public void OnDisable()
    {
        try
        {
            ServiceLocator.GetService<RotationManager>().OnRemoveRotate1(this);
        }
        catch (System.NotImplementedException)
        {
        }
    }

    public void RotateNow()
    {
        if (randomRotation == true)
        {
            // Adds an integer jitter from -10 to 9 to the rate; rockets turn about z with the
            // rotation negated, others about y.
            int value = Random.Range(-10,10);

            if (rocket)
            {
                transform.Rotate(0, 0, (-rotation + value) * Time.deltaTime, space);
                return;
            }
            else
            {
                transform.Rotate(0, (rotation + value) * Time.deltaTime, 0, space);
                return;
            }
        }
		else
		{
            transform.Rotate(0, rotation * Time.deltaTime, 0, Space.World);
        }
        
    }
}
