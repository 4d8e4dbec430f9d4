/*
 * Base component for anything the player can hit. On contact with an object tagged Player, it
 * decides the outcome from the player's state: the shield is checked before VitaIron, and with
 * neither the game ends. Subclasses override ResetEnemy to re-arm their behaviour before a spawned
 * instance is deactivated and goes back to the pool.
 */
using System.Collections;
using UnityEngine;

public class Obstacles : MonoBehaviour
{
    public LevelManager lvlManager;
    public bool isSpawn;
    public bool isBridge;
    public Transform bridgePos;

    private SFXManager sfxManager;

    /// <summary>
    /// Empty by default; it is called only for spawned obstacles, just before they are deactivated.
    /// </summary>
    public virtual void ResetEnemy() { }

    protected void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController playerCtrl = other.GetComponent<PlayerController>();
            if (playerCtrl.hasShield)
            {
                
                playerCtrl.CountShieldCollisions(isBridge, bridgePos);

                // Spawned obstacles are re-armed and deactivated, which sends them back to the pool;
                // placed ones are handed to the player so they can be turned back on later.
                if (isSpawn)
                {
                    ResetEnemy();
                    gameObject.SetActive(false);
                }

                else
                {
                    playerCtrl.WaitToReEnableObstacles(gameObject);
                    gameObject.SetActive(false);
                }
            }

            else if(playerCtrl.hasVitaIron)
            {
                if(isSpawn)
                {
                    ResetEnemy();
                    gameObject.SetActive(false);
                }

                else
                {
                    StopCoroutine(waitToReEnableCollider(playerCtrl));
                    // Placed obstacles stay active under VitaIron. Instead, the player's gravity
                    // and capsule collider are switched off so it passes through, and the
                    // coroutine turns both back on after 0.2 seconds.
                    playerCtrl.GetComponent<Rigidbody>().useGravity = false;
                    playerCtrl.GetComponent<CapsuleCollider>().enabled = false;
                    StartCoroutine(waitToReEnableCollider(playerCtrl));
                }
            }
                
            else
            {
                // Fetched on demand when it was not set in the inspector.
                if (lvlManager == null)
                {
                    lvlManager = ServiceLocator.GetService<LevelManager>(false);
                }
                lvlManager.GameOver = true;
                ServiceLocator.GetService<SFXManager>(false).Lost();
            }
        }
    }

    IEnumerator waitToReEnableCollider(PlayerController player)
    {
        yield return new WaitForSeconds(.2f);
        player.GetComponent<CapsuleCollider>().enabled = true;
        player.GetComponent<Rigidbody>().useGravity = true;
    }
}
