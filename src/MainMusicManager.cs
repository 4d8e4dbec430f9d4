/*
 * Mutes the attached AudioSource when LevelManager's music setting is off and follows later
 * changes through MusicTriggered; without a LevelManager the source is left as it is.
 */
using UnityEngine;

public class MainMusicManager : MonoBehaviour {

    private AudioSource mainAudioSource;

	void Start () {
        mainAudioSource = GetComponent<AudioSource>();
        LevelManager lvlManager = ServiceLocator.GetService<LevelManager>();
        if (lvlManager != null)
        {
            mainAudioSource.mute = !lvlManager.IsMusicOn;
            lvlManager.MusicTriggered += (state) => { mainAudioSource.mute = !state; };
        }
    }
}
