/*
 * Inspector settings for a formation: position count, spacing and colour.
 */
using UnityEngine;

public class Formation : MonoBehaviour
{
    public int formationPositionsCount;
    public float formationPositionsDistance;
    public Color formationColor = Color.green;
}
