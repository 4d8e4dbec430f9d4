/*
 * Keeps this object at a fixed Z offset from the player, or for powerUpTxt at an offset on all
 * three axes, and the boolean flags pick the role. Start looks once for the PlayerController
 * through the ServiceLocator. If it is absent, a coroutine retries at the end of every frame until
 * it appears, and Update does nothing until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FixPosition : MonoBehaviour {

    public bool destroyer;
    public bool spawner;
    public bool cam;
    public bool earth;
    public bool powerUpTxt;
    public bool CoinsSensor;

    private PlayerController player;
    private Transform playerTransform;

    void Start () {
        player = ServiceLocator.GetService<PlayerController>();
        if (player != null)
        {
            playerTransform = player.GetComponent<Transform>();
        }
        // The coroutine starts even when the player was already found, in which case its loop
        // exits at once.
        StartCoroutine(GetPlayerTransform());
	}

    IEnumerator GetPlayerTransform()
    {
        while (playerTransform == null)
        {
            yield return new WaitForEndOfFrame();
            player = ServiceLocator.GetService<PlayerController>();
            if (player != null)
            {
                playerTransform = player.GetComponent<Transform>();
            }
        }
    }

    void Update () {
        if (playerTransform == null)
            return;
 
		// Flags are checked in the order destroyer, spawner, earth, CoinsSensor, powerUpTxt, so
		// only the first one set takes effect.
		if(destroyer)
        {
            // X and Y keep their current values and only Z follows the player: 160.6 behind here,
            // and 40, 120.6 and 170 ahead in the branches below.
            transform.position = new Vector3(transform.position.x, transform.position.y, playerTransform.position.z  - 160.6f);
        }
        else if (spawner)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, playerTransform.position.z + 40f);

        }
        else if (earth)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, playerTransform.position.z + 120.6f);
        }
        else if(CoinsSensor)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, playerTransform.position.z + 170f);
        }
        else if (powerUpTxt)
        {
            transform.position = new Vector3(playerTransform.position.x - 5, playerTransform.position.y + 4f, playerTransform.position.z);
        }
    }
}
