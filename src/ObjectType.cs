/*
 * Kinds of obstacles, coins, enemies and power-ups; VitaIronPowerUp shares IxleZoPowerUp's value,
 * so the two compare equal.
 */
using UnityEngine;

[System.Serializable]
public enum ObjectType
{
    ShortObstacle,
    DeadObstacle,
    Coin,
    LeftEnemy,
    RightEnemy,
    IdleEnemy,
    RunnerEnemy,
    PowerUpShield,
    IxleZoPowerUp,
    PowerUpBoost,
    PowerUpAddLife,
    PowerUpSlowMotion,
    Yogurt,
    VitaIronPowerUp = IxleZoPowerUp
}
