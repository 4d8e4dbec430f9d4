/*
 * Runs a loop every 0.06 s that spins active coins, the Rotate service and every registered
 * Rotate1. Rotate1 objects register themselves; if the list is empty the loop fills it by scanning
 * the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// Rotate the available coins
public class RotationManager : MonoBehaviour
{
    public List<GameObject> availableCoins;

    List<Rotate1> rotates = new List<Rotate1>();

    LevelManager lvlManager;
    WaitForSeconds wfs;
    Rotate rotate;

    void Start()
    {
        wfs = new WaitForSeconds(0.06f);
        rotate = ServiceLocator.GetService<Rotate>();
        lvlManager = ServiceLocator.GetService<LevelManager>();
        StartCoroutine(wait());
    }

    public void OnAddRotate1(Rotate1 rotate)
    {
        if (!rotates.Contains(rotate))
        {
            rotates.Add(rotate);
        }
    }

    public void OnRemoveRotate1(Rotate1 rotate)
    {
        if (rotates.Contains(rotate))
        {
            rotates.Remove(rotate);
        }
    }

    IEnumerator wait()
    {
        while (true)
        {
            yield return wfs;

            // Uses the last frame's deltaTime, not the 0.06 s interval; at 60 fps that is about
            // 4.7 degrees per tick.
            float rotationValue = 280f * Time.deltaTime;

            if (availableCoins == null)
            {
                availableCoins = new List<GameObject>();
            }
            for (int i = 0; i < availableCoins.Count; i++)
            {
                if (availableCoins[i].activeInHierarchy)
                {
                    availableCoins[i].transform.Rotate(0, rotationValue, 0, Space.World);
                }
            }
            
            if (rotate == null)
            {
                rotate = ServiceLocator.GetService<Rotate>();
            }
            rotate.RotateNow();
            GetRotates1();
            for (int i = 0; i < rotates.Count; i++)
            {
                rotates[i].RotateNow();
            }
        }
        
    }

    private void GetRotates1()
    {
        // Scans the scene only when nothing is registered; later registrations skip duplicates
        // through OnAddRotate1.
        if (rotates.Count == 0)
        {
            Rotate1[] Rotate1s = GameObject.FindObjectsOfType<Rotate1>();
            for (int i = 0; i < Rotate1s.Length; i++)
            {
                rotates.Add(Rotate1s[i]);
            }
        }
    }
}
