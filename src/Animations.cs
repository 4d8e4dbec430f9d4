/*
 * Serializable choice of animation: move, rotate or scale along the X, Y or Z axis.
 */
using UnityEngine;

[System.Serializable]
public enum Animations
{
    MoveX, MoveY, MoveZ,
    RotateX, RotateY, RotateZ,
    ScaleX, ScaleY, ScaleZ
}
