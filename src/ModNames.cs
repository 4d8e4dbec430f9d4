/*
 * Serializable enum with two values, Male and Female, for Inspector selection.
 */
using UnityEngine;

[System.Serializable]
public enum ModNames
{
    Male, Female
}
