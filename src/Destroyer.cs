/*
 * Trigger volume that returns passed road pieces to the front of their generator and deactivates
 * coins, power-ups and spawned obstacles so their pools can hand them out again.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Road"))
        {
            // A road's parent chain must hold BackgroundGenerator and the road itself
            // CoinsSpawner, since both are used without null checks.
            col.GetComponentInParent<BackgroundGenerator>().RespawnObject(col.gameObject);
            col.GetComponent<CoinsSpawner>().ReEnableSpawners();
        }
        else if (col.CompareTag("Coin"))
        {
            col.gameObject.SetActive(false);
        }
        else if (col.CompareTag("PowerUp"))
        {
            col.gameObject.SetActive(false);
        }
        else if (col.CompareTag("Obstacle") && col.GetComponent<Obstacles>().isSpawn)
        {
            // Only obstacles with isSpawn set are reset and hidden; other obstacles pass through
            // untouched.
            col.GetComponent<Obstacles>().ResetEnemy();
            col.gameObject.SetActive(false);
        }
    }
}
