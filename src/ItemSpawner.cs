/*
 * Spawns prefab clones on a timer, cycling through a pool of prefab indexes built in Start. Clones
 * are created until there is one per pool entry, then the oldest clone is reused and moved to a
 * random spawn point. Spawning runs only while isGameRunning and spawn are both true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    [Header("References")]
    public List<GameObject> itemsToBeSpawned;
    public List<Transform> spawnTransforms;
    public Transform spawnedObjectsParent;
    [Header("Spawning Options")]
    public TriggerType triggerType;
    public float timeGabValue = 5.0f;
    public Vector2 timeGabMinMax = new Vector2(5.0f, 7.0f);
    public float firstSpawnAfter = 5.0f;
    public int poolSize = 20;
    [Space]
    public bool itemsSpawnedOnlyOnce;
    /// <summary>
    /// Copy of itemsSpawnedOnlyOnce from the last rebuild; Update compares the two to rebuild when
    /// the option changes.
    /// </summary>
    bool itemsSpawnedOnlyOnceState;
    public bool isGameRunning;


    List<GameObject> spawnedObjects = new List<GameObject>();
    /// <summary>
    /// Queue of prefab indexes; SpawnItem takes the front one and puts it back at the end.
    /// </summary>
    List<int> itemsToBeSpawnedIndexes = new List<int>();
    [NonSerialized]
    public bool spawn;
    Action<GameObject> OnItemCreated;
    float timeToSpawnNext;
    // Start is called before the first frame update
    void Start()
    {
        InitializeSpawnableItems();
        StartSpawner(null);
    }

    #region Spawning Mechanism
    public void StartSpawner(Action<GameObject> onItemCreated_Callback)
    {
        OnItemCreated = onItemCreated_Callback;
        spawn = true;
    }

    void InitializeSpawnableItems()
    {
        // setting initial values
        itemsSpawnedOnlyOnceState = itemsSpawnedOnlyOnce;
        timeToSpawnNext = firstSpawnAfter;

        //clear spawned objects
        while (spawnedObjects.Count > 0)
        {
            DestroyImmediate(spawnedObjects[0]);
            spawnedObjects.RemoveAt(0);
        }

        //Clear Pool
        itemsToBeSpawnedIndexes = new List<int>();

        // add items to pool
        if (itemsToBeSpawned.Count <= poolSize)
        {
            for (int i = 0; i < itemsToBeSpawned.Count; i++)
                itemsToBeSpawnedIndexes.Add(i);


            // Example: 3 prefabs and pool size 5 add indexes 0, 1, 2 once; only-once stops here,
            // otherwise the loop below adds two random ones.
            if (itemsSpawnedOnlyOnce) return;
        }

        // With only-once and more prefabs than the pool size, distinct random indexes are drawn
        // until the pool is full: 8 prefabs and size 5 give 5 distinct.
        while (itemsToBeSpawnedIndexes.Count < poolSize)
        {
            var randomItemIndex = UnityEngine.Random.Range(0, itemsToBeSpawned.Count);

            if (itemsSpawnedOnlyOnce)
            {
                if (!itemsToBeSpawnedIndexes.Contains(randomItemIndex))
                {
                    itemsToBeSpawnedIndexes.Add(randomItemIndex);
                }
                if (itemsToBeSpawnedIndexes.Count == itemsToBeSpawned.Count)
                    return;
            }
            else {
                itemsToBeSpawnedIndexes.Add(randomItemIndex);
            }
        }
    }
    #endregion

#region Updating
    // Update is called once per frame
    void Update()
    {
        if (itemsSpawnedOnlyOnce != itemsSpawnedOnlyOnceState)
            InitializeSpawnableItems();


        if (!isGameRunning) return;

        SpawningUpdate();

    }

    void SpawningUpdate()
    {
        if (!spawn) return;

        // Counts down each frame; at zero or below it clamps, spawns, and SpawnItem sets the next
        // delay.
        timeToSpawnNext -= Time.deltaTime;

        if (timeToSpawnNext > 0) return;
        
        timeToSpawnNext = 0;
        SpawnItem();
    }

    void SpawnItem()
    {
        spawn = false;
        if (spawnedObjects == null)spawnedObjects = new List<GameObject>();

        Transform spawnedObj = null;
        // With pool [0, 1, 2], the first three spawns create clones of prefabs 0, 1 and 2; the
        // fourth reuses the clone of 0, which then moves to the back.
        if (spawnedObjects.Count < itemsToBeSpawnedIndexes.Count)
        {
            if (spawnedObjectsParent != null)
                spawnedObjects.Add(Instantiate(itemsToBeSpawned[itemsToBeSpawnedIndexes[0]], spawnedObjectsParent));
            else
                spawnedObjects.Add(Instantiate(itemsToBeSpawned[itemsToBeSpawnedIndexes[0]]));

            spawnedObj = spawnedObjects[spawnedObjects.Count - 1].transform;
            itemsToBeSpawnedIndexes.Add(itemsToBeSpawnedIndexes[0]);
            itemsToBeSpawnedIndexes.RemoveAt(0);

        }
        else
        {
            spawnedObj = spawnedObjects[0].transform;
            spawnedObjects.RemoveAt(0);
            spawnedObjects.Add(spawnedObj.gameObject);
        }

        // The callback sees the object before it is moved and activated; Start passes null, so
        // none runs unless StartSpawner is called again.
        if (OnItemCreated != null)
            OnItemCreated(spawnedObj.gameObject);

        // With no spawn points the object keeps its current position.
        if (spawnTransforms != null && spawnTransforms.Count > 0)
            spawnedObj.position = spawnTransforms[UnityEngine.Random.Range(0, spawnTransforms.Count)].position;
        
        spawnedObj.gameObject.SetActive(true);

        switch (triggerType)
        {
            case TriggerType.TimeGab: timeToSpawnNext = timeGabValue; break;
            // Random.Range on floats can return either bound, so the default gives 5 to 7 seconds
            // inclusive.
            case TriggerType.RandomBetweenTwoValues: timeToSpawnNext = UnityEngine.Random.Range(timeGabMinMax.x, timeGabMinMax.y); break;
        }
        spawn = true;
    }
#endregion

#region EventActions
    /// <summary>
    /// How SpawnItem picks the delay before the next spawn.
    /// </summary>
    public enum TriggerType { TimeGab, RandomBetweenTwoValues }
#endregion
}
