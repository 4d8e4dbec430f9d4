/*
 * Keeps a set of transforms, registered by BackgroundGenerator, along with a current speed vector.
 * Speed starts at Config.elementsMoveSpeed on Z, and ChangeSpeed replaces it; LevelManager calls
 * ChangeSpeed when play stops and for speed changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementsMover : MonoBehaviour {
    private PlayerController playerController;
    private List<Transform> moveableObjects = new List<Transform>();

    private Vector3 originalSpeed;
    private Vector3 speed;
    private Transform trans;

    void Start()
    {
        playerController = ServiceLocator.GetService<PlayerController>();
        originalSpeed = new Vector3(0, 0, Config.elementsMoveSpeed);
        speed = originalSpeed;
    }

    public void AddMoveableObject(Transform trans)
    {
        // The Contains check keeps each transform in the list at most once, so registering the
        // same one twice is harmless.
        if (!moveableObjects.Contains(trans))
        {
            moveableObjects.Add(trans);
        }
    }

    public void RemoveObject(Transform trans)
    {
        if (moveableObjects.Contains(trans)) {
            moveableObjects.Remove(trans);
        }
    }


    public void ChangeSpeed(Vector3 newSpeed)
    {
        speed = newSpeed;
    }
}
