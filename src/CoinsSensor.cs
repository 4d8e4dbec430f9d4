/*
 * Acts as a trigger volume that fills the track ahead as spawn markers pass into it. A CoinSpawner
 * marker gets a pooled coin on each of its child points, and an EnemySpawner marker gets a pooled
 * enemy of the type its EnemyType names. A PowerUpSpawner marker may get a pooled power-up. Every
 * marker that carries Spawned is then flagged, so it is skipped until
 * CoinsSpawner.ReEnableSpawners clears the flag when its road piece is recycled.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinsSensor : MonoBehaviour
{
    private PlayerController playerController;
    private List<GameObject> coins;

    private void Start()
    {
        playerController = ServiceLocator.GetService<PlayerController>();
        coins = new List<GameObject>();
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // A CoinSpawner-tagged collider must carry Spawned, because it is read without a null
        // check. Coins appear on only half of eligible passes, since Random.Range(0, 2) excludes
        // its upper bound.
        if(other.CompareTag("CoinSpawner") && other.GetComponent<Spawned>().spawned == false && Random.Range(0, 2) == 0)
        {
            Transform[] trans = other.GetComponentsInChildren<Transform>();

            // Starting at 1 skips the marker's own transform, which GetComponentsInChildren
            // returns first, so only the child points receive coins.
            for (int i = 1; i < trans.Length; i++)
            {
                GameObject coin = ObjectPooling.SharedInstance.GetPooledObject(ObjectType.Coin);
                // A null from the pool leaves that point without a coin.
                if(coin != null)
                {
                    coin.transform.position = trans[i].position;
                    coin.SetActive(true);
                }
            }
        }

        if (other.CompareTag("EnemySpawner") && other.GetComponent<EnemyType>() && other.GetComponent<Spawned>().spawned == false && Random.Range(0, 2) == 0)
        {
            GameObject enemy = ObjectPooling.SharedInstance.GetPooledObject(other.GetComponent<EnemyType>().enemyType);
            if (enemy != null)
            {
                enemy.transform.position = other.transform.position;
                enemy.SetActive(true);
            }
        }

        if(other.CompareTag("PowerUpSpawner") && other.GetComponent<Spawned>().spawned == false)
        {
            // Values 0 to 3 out of ten give a 4 in 10 chance of any power-up on a pass.
            int spawnChance = Random.Range(0, 10);
            if(spawnChance == 0 || spawnChance == 1 || spawnChance == 2 || spawnChance == 3)
            {
                GameObject powerUp = null;
                int typeChance = Random.Range(0, 10);
                // 3 in 10 of those are IxleZo, which is 12% of all passes.
                if(typeChance == 7 || typeChance == 8 || typeChance == 9)
                {
                    powerUp = ObjectPooling.SharedInstance.GetPooledObject(ObjectType.VitaIronPowerUp);
                }
                else
                {
                    switch (Random.Range(0, 4))
                    {
                        case 0:
                            powerUp = ObjectPooling.SharedInstance.GetPooledObject(ObjectType.PowerUpShield);
                            break;
                        case 1:
                            powerUp = ObjectPooling.SharedInstance.GetPooledObject(ObjectType.PowerUpShield);
                            break;
                        case 2:
                            powerUp = ObjectPooling.SharedInstance.GetPooledObject(ObjectType.PowerUpShield);
                            break;
                        case 3:
                            powerUp = ObjectPooling.SharedInstance.GetPooledObject(ObjectType.PowerUpShield);
                            break;
                    }
                }

                if(powerUp != null)
                {
                    powerUp.transform.localPosition = other.transform.position;
                    powerUp.SetActive(true);
                }

            }
        }

        // Flagging happens after all three checks, whatever the tag, so a marker that lost its
        // roll is also spent until re-enabled.
        if (other.GetComponent<Spawned>())
            other.GetComponent<Spawned>().spawned = true;

    }
}
