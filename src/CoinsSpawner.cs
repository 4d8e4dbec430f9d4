/*
 * Holds a road piece's spawn markers; ReEnableSpawners, called by Destroyer when the piece is
 * recycled, clears the Spawned flag of each marker that has one so CoinsSensor can fill it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinsSpawner : MonoBehaviour
{
    public List<GameObject> CoinsEnemiesSpawners;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ReEnableSpawners()
    {
        for(int i = 0; i < CoinsEnemiesSpawners.Count; i++)
        {
            if(CoinsEnemiesSpawners[i].GetComponent<Spawned>())
            CoinsEnemiesSpawners[i].GetComponent<Spawned>().spawned = false;
        }
    }
}
