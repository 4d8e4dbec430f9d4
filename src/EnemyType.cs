/*
 * Component that tags a scene object with an ObjectType value set in the inspector.
 */
using UnityEngine;

public class EnemyType : MonoBehaviour
{
    public ObjectType enemyType;
}
