/*
 * Builds pools of inactive instances for each ObjectType used by the current mod and hands them
 * out on request. Start creates the empty lists. CheckMod then finds the mod whose name matches
 * LevelManager.CurrentMod and passes each of its type entries to FirstSpawn, which instantiates
 * the objects and files them into the list for that type. GetPooledObject later returns an
 * instance whose GameObject is inactive, because being inactive is what marks an instance as free.
 * Callers activate it to use it and deactivate it to give it back, and the coin list is also
 * shared with RotationManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooling : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if the scene holds more than one ObjectPooling, the last one to run Awake
    /// is the one stored.
    /// </summary>
    public static ObjectPooling SharedInstance;

    /// <summary>
    /// Mod list whose names are matched against the current mod; its counts set the loop bounds in
    /// CheckMod.
    /// </summary>
    public Mods modsData;

    /// <summary>
    /// One list per ObjectType holding every instance created for it; an entry counts as free while
    /// its GameObject is inactive.
    /// </summary>
    private List<GameObject> pooledShortObstacles;
    private List<GameObject> pooledDeadObstacles;
    private List<GameObject> pooledCoins;
    private List<GameObject> pooledRightEnemies;
    private List<GameObject> pooledLeftEnemies;
    private List<GameObject> pooledIdleEnemies;
    private List<GameObject> pooledRunnerEnemies;
    private List<GameObject> pooledPowerUpShields;
    private List<GameObject> pooledVitaIronPowerUp;
    private LevelManager lvlManager;
    private RotationManager rotationManager;

    /// <summary>
    /// Prefab lists of the current mod, one per type, recorded by CheckMod before the matching pool
    /// is filled.
    /// </summary>
    private List<GameObject> shortObstaclesToBeSpawned;
    private List<GameObject> deadObstaclesToBeSpawned;
    private List<GameObject> coinsToBeSpawned;
    private List<GameObject> leftEnemiesToBeSpawned;
    private List<GameObject> rightEnemiesToBeSpawned;
    private List<GameObject> IdleEnemiesToBeSpawned;
    private List<GameObject> RunnerEnemiesToBeSpawned;
    private List<GameObject> PowerUpShieldsToBeSpawned;
    private List<GameObject> VitaIronPowerUpToBeSpawned;

    void Awake()
    {
        SharedInstance = this;
    }

    void Start()
    {
        // Services are looked up and the lists created before CheckMod runs, because FirstSpawn
        // adds to these lists and writes the coin list into RotationManager.
        lvlManager = ServiceLocator.GetService<LevelManager>(false);
        rotationManager = ServiceLocator.GetService<RotationManager>(false);
        pooledShortObstacles = new List<GameObject>();
        pooledDeadObstacles = new List<GameObject>();
        pooledCoins = new List<GameObject>();
        pooledRightEnemies = new List<GameObject>();
        pooledLeftEnemies = new List<GameObject>();
        pooledIdleEnemies = new List<GameObject>();
        pooledRunnerEnemies = new List<GameObject>();
        pooledPowerUpShields = new List<GameObject>();
        pooledVitaIronPowerUp = new List<GameObject>();
        CheckMod();
    }

    void CheckMod()
    {
        // The name match and the loop bounds use modsData, but the type entries are read from
        // lvlManager.mods at the same indexes i and idx, so the two lists must line up entry for
        // entry. If no name matches, no pool is filled and every later GetPooledObject call
        // returns null.
        List<Mod> modsList = lvlManager.mods.modsList;

        for (int i = 0; i < modsData.modsList.Count; i++)
        {
            if (lvlManager.CurrentMod == modsData.modsList[i].modName)
            {
                for (int idx = 0; idx < modsData.modsList[i].types.Count; idx++)
                {
                    // Each case records the prefab list and fills the matching pool. If a mod
                    // lists the same type twice, the second prefab list replaces the first in the
                    // field, but FirstSpawn appends, so the pool ends up holding the instances
                    // from both entries.
                    switch (modsList[i].types[idx].type)
                    {
                        case ObjectType.ShortObstacle:
                            shortObstaclesToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(shortObstaclesToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.ShortObstacle);
                            break;
                        case ObjectType.DeadObstacle:
                            deadObstaclesToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(deadObstaclesToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.DeadObstacle);
                            break;
                        case ObjectType.Coin:
                            coinsToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(coinsToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.Coin);
                            break;
                        case ObjectType.LeftEnemy:
                            leftEnemiesToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(leftEnemiesToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.LeftEnemy);
                            break;
                        case ObjectType.RightEnemy:
                            rightEnemiesToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(rightEnemiesToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.RightEnemy);
                            break;
                        case ObjectType.IdleEnemy:
                            IdleEnemiesToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(IdleEnemiesToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.IdleEnemy);
                            break;
                        case ObjectType.RunnerEnemy:
                            RunnerEnemiesToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(RunnerEnemiesToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.RunnerEnemy);
                            break;
                        case ObjectType.PowerUpShield:
                            PowerUpShieldsToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(PowerUpShieldsToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.PowerUpShield);
                            break;
                        case ObjectType.VitaIronPowerUp:
                            VitaIronPowerUpToBeSpawned = modsList[i].types[idx].prefabs;
                            FirstSpawn(VitaIronPowerUpToBeSpawned, modsList[i].types[idx].amountToPool, ObjectType.VitaIronPowerUp);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates prefabs.Count times amountToPool instances, each from a prefab chosen at random, so
    /// the mix is not even. With 3 prefabs and amountToPool 4, the outer loop runs 3 times and the
    /// inner loop 4 times, giving 12 instances in any proportion of the three prefabs. An empty
    /// prefab list or an amountToPool of 0 or less creates nothing.
    /// </summary>
    void FirstSpawn(List<GameObject> prefabs, int amountToPool, ObjectType objType)
    {
        foreach (GameObject prefab in prefabs)
        {
            for (int i = 0; i < amountToPool; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so the index runs from
                // 0 to prefabs.Count - 1.
                int randomSpawn = Random.Range(0, prefabs.Count);
                GameObject obj = Instantiate<GameObject>(prefabs[randomSpawn]);
                // Deactivated at once, because GetPooledObject treats inactive objects as free.
                obj.SetActive(false);
                
                if (objType == ObjectType.ShortObstacle)
                {
                    pooledShortObstacles.Add(obj);
                }
                else if (objType == ObjectType.DeadObstacle)
                {
                    pooledDeadObstacles.Add(obj);
                }
                else if (objType == ObjectType.Coin)
                {
                    pooledCoins.Add(obj);
                    // Hands RotationManager a reference to this same list, so it sees every coin
                    // added here. The assignment repeats for each coin but always passes the same
                    // list.
                    rotationManager.availableCoins = pooledCoins;
                }
                else if(objType == ObjectType.LeftEnemy)
                {
                    pooledLeftEnemies.Add(obj);
                }
                else if(objType == ObjectType.RightEnemy)
                {
                    pooledRightEnemies.Add(obj);
                }
                else if(objType == ObjectType.IdleEnemy)
                {
                    pooledIdleEnemies.Add(obj);
                }
                else if(objType == ObjectType.RunnerEnemy)
                {
                    pooledRunnerEnemies.Add(obj);
                }
                else if(objType == ObjectType.PowerUpShield)
                {
                    pooledPowerUpShields.Add(obj);
                }
                else if(objType == ObjectType.VitaIronPowerUp)
                {
                    pooledVitaIronPowerUp.Add(obj);
                }
            }
        }
    }

    /// <summary>
    /// Returns a free instance of the requested type, or null when none is free or the type has no
    /// case. It should not be called before this component's Start has created the lists, since
    /// they are null until then.
    /// </summary>
    public GameObject GetPooledObject(ObjectType objType)
    {
        // Collects the free instances for every type that is picked at random.
        List<GameObject> availableObjects = new List<GameObject>();
        switch (objType)
        {
            case ObjectType.ShortObstacle:
                // Short and dead obstacles, left and right enemies and both power-ups take the
                // first inactive instance in list order, so the lowest-index free object is reused
                // first.
                for (int i = 0; i < pooledShortObstacles.Count; i++)
                {
                    if (!pooledShortObstacles[i].activeInHierarchy)
                    {
                        return pooledShortObstacles[i];
                    }
                }
                return null;
            case ObjectType.DeadObstacle:
                for (int i = 0; i < pooledDeadObstacles.Count; i++)
                {
                    if (!pooledDeadObstacles[i].activeInHierarchy)
                    {
                        return pooledDeadObstacles[i];
                    }
                }
                return null;
            case ObjectType.Coin:
                for (int i = 0; i < pooledCoins.Count; i++)
                {
                    if(!pooledCoins[i].activeInHierarchy)
                    {
                        // These picks have no fixed reuse order. For example, with 5 coins of
                        // which 2 are free, Random.Range(0, 2) returns index 0 or 1 of those two.
                        availableObjects.Add(pooledCoins[i]);
                    }
                }
                // An empty list means every coin is active, so null is returned rather than
                // indexing into nothing.
                if(availableObjects.Count != 0)
                {
                    int randomCoinPull = Random.Range(0, availableObjects.Count);
                    return availableObjects[randomCoinPull];
                }
                return null;
            case ObjectType.LeftEnemy:
                for (int i = 0; i < pooledLeftEnemies.Count; i++)
                {
                    if (!pooledLeftEnemies[i].activeInHierarchy)
                    {
                        return pooledLeftEnemies[i];
                    }
                }
                return null;
            case ObjectType.RightEnemy:
                for (int i = 0; i < pooledRightEnemies.Count; i++)
                {
                    if (!pooledRightEnemies[i].activeInHierarchy)
                    {
                        return pooledRightEnemies[i];
                    }
                }
                return null;
            case ObjectType.IdleEnemy:
                for(int i = 0; i < pooledIdleEnemies.Count; i++)
                {
                    if(!pooledIdleEnemies[i].activeInHierarchy)
                    {
                        availableObjects.Add(pooledIdleEnemies[i]);
                    }
                }
                if(availableObjects.Count != 0)
                {
                    int randomEnemyPull = Random.Range(0, availableObjects.Count);
                    return availableObjects[randomEnemyPull];
                }
                return null;
            case ObjectType.RunnerEnemy:
                for(int i = 0; i < pooledRunnerEnemies.Count; i++)
                {
                    if(!pooledRunnerEnemies[i].activeInHierarchy)
                    {
                        availableObjects.Add(pooledRunnerEnemies[i]);
                    }
                }
                if(availableObjects.Count != 0)
                {
                    int randomRunnerPull = Random.Range(0, availableObjects.Count);
                    return availableObjects[randomRunnerPull];
                }
                return null;
            case ObjectType.PowerUpShield:
                for(int i=0; i < pooledPowerUpShields.Count; i++)
                {
                    if(!pooledPowerUpShields[i].activeInHierarchy)
                    {
                        return pooledPowerUpShields[i];
                    }
                }
                return null;
            case ObjectType.VitaIronPowerUp:
                for (int i = 0; i < pooledVitaIronPowerUp.Count; i++)
                {
                    if (!pooledVitaIronPowerUp[i].activeInHierarchy)
                    {
                        return pooledVitaIronPowerUp[i];
                    }
                }
                return null;
        }
        // Reached only for an ObjectType with no case above.
        return null;
    }
}
