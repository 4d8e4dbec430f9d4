/*
 * Holds the lives cap and the refill interval in minutes; with clearSavedData set, Awake deletes
 * all PlayerPrefs, saved lives included.
 */
using UnityEngine;

public class LiveSystemConfiguration : MonoBehaviour
{
    public bool clearSavedData;
    [HeaderAttribute("Lives Related")]
    public int MaximumLivesCount = 5;
    [Tooltip("Time needs to pass to add live, in minutes.")]
    public int LiveAdditionTime = 30;
    
    void Awake()
    {
        if (clearSavedData)
            PlayerPrefs.DeleteAll();
    }
}
