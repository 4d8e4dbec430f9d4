/*
 * Matches the coin's AudioSource mute state to LevelManager's SFX setting at start and keeps it in
 * step through SFXTriggered; each time the coin is enabled, it also turns its child MeshRenderer
 * back on.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    void Start()
    {
        AudioSource myAudioSource = GetComponent<AudioSource>();
        LevelManager lvlManager = ServiceLocator.GetService<LevelManager>();
        if (lvlManager != null)
        {
            myAudioSource.mute = !lvlManager.IsSFXOn;
            lvlManager.SFXTriggered += (state) => { myAudioSource.mute = !state; };
        }
    }

    private void OnEnable()
    {
        GetComponentInChildren<MeshRenderer>().enabled = true;    
    }


}
