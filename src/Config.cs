/// <summary>
/// Keeps game-wide tuning values as mutable static fields. LevelManager reads speedUpTime and
/// maxSpeed for its speed-up timer. elementsMoveSpeed is the normal scroll speed, and
/// BackgroundGenerator takes initialRoadsNum or initialWallsNum as its starting piece count. A
/// value changed at run time is seen by every later reader.
/// </summary>
public static class Config
{
    public static float speedUpTime = 5f;
    public static float speedUpAmount = 0.06f;
    public static float maxSpeed = 2;
    public static int numOfLanes = 3;
    public static float CenterXPos = 1.12f;
    public static float RightXPos = 9.41f;
    public static float LeftXPos = -7.12f;
    public static float spaceBetweenLanes = 3.625f;
    public static float elementsMoveSpeed = 0.1f;
    public static float jumpSpeed = 8f;
    public static int initialRoadsNum = 4;
    public static int initialWallsNum = 40;
    public static float currentSpawnCycle = 1.5f;

    public static float rangeWithTacklingEnemy = 10f;
    public static float rangeWithIdleEnemy = 30f;
    public static float rangeWithRunningEnemyToRun = 50f;
    public static float rangeWithRunningEnemyToAttack = 20f;
    public static float IxleZoTimer = 10f;
}
