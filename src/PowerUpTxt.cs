using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// To control the power up text that is shown when powerup is collected.
public class PowerUpTxt : MonoBehaviour
{
    private void OnEnable()
    {
    }

    /// <summary>
    /// Hides this object five seconds after the coroutine starts.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(5f);
        this.gameObject.SetActive(false);
    }
}
