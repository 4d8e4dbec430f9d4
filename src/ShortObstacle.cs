/*
 * Obstacle with no behaviour of its own; all collision handling comes from Obstacles.
 */
using UnityEngine;

public class ShortObstacle : Obstacles
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
