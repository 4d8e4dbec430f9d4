using UnityEngine;

/// <summary>
/// Set once the sensor has rolled this spawner marker; cleared when its road piece is re-armed.
/// </summary>
public class Spawned : MonoBehaviour
{
    public bool spawned;
}
