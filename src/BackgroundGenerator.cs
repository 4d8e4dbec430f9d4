/*
 * Lays out background pieces, either roads or walls, end to end along +Z under this object and
 * registers them with ElementsMover. Start first has CheckMod pick the prefab list for
 * LevelManager's current mod. It then instantiates the starting count from Config, and
 * RespawnObject places each piece right after the previous one. RespawnObject is also the
 * recycling path: Destroyer calls it for a road that has passed, moving it to the front of the
 * chain that lastObject tracks.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundGenerator : MonoBehaviour
{
    private List<GameObject> objectsToBeSpawned = new List<GameObject>();
    public Mods mods;
    public bool grounds;
    public bool walls;

    private LevelManager lvlManager;
    private ElementsMover elementsMover;
    private List<GameObject> currentSpawnedObjects = new List<GameObject>();
    private float spawningNum;
    private GameObject lastObject;

    private void Start()
    {
        lvlManager = ServiceLocator.GetService<LevelManager>();
        elementsMover = ServiceLocator.GetService<ElementsMover>();
        // Seeding lastObject with this object puts the first piece just ahead of the generator, so
        // this object needs a BoxCollider for RespawnObject to read.
        lastObject = this.gameObject;
        CheckMod();
        if (grounds)
        {
            spawningNum = Config.initialRoadsNum;
        }
        else
        {
            spawningNum = Config.initialWallsNum;
        }

        for (int i = 0; i < spawningNum; i++)
        {
            // The first piece draws from index 1 onward, so prefab 0 is never chosen first. This
            // piece is also not added to currentSpawnedObjects, so it is never registered with the
            // mover.
            if(i == 0)
            {
                GameObject firstPiece = Instantiate(objectsToBeSpawned[Random.Range(1, objectsToBeSpawned.Count)], this.transform.position,
                Quaternion.identity);
                RespawnObject(firstPiece);
                continue;
            }
            GameObject piece = Instantiate(objectsToBeSpawned[Random.Range(0, objectsToBeSpawned.Count)], this.transform.position,
                Quaternion.identity);
            RespawnObject(piece);
            currentSpawnedObjects.Add(piece);
        }

        for(int i = 0; i < currentSpawnedObjects.Count; i++)
        {
            elementsMover.AddMoveableObject(currentSpawnedObjects[i].transform);
        }

    }

    private void CheckMod()
    {
        for(int i = 0; i < mods.modsList.Count; i++)
        {
            // When grounds is set, the matching mod's roads list is taken. Walls apply only when
            // grounds is false. With no match, the list stays as initialised.
            if(lvlManager.CurrentMod == mods.modsList[i].modName && grounds)
            {
                objectsToBeSpawned = mods.modsList[i].roads;
            }
            else if(lvlManager.CurrentMod == mods.modsList[i].modName && walls)
            {
                objectsToBeSpawned = mods.modsList[i].walls;
            }
        }
    }

    public void RespawnObject(GameObject obj)
    {
        // The new centre is the last centre plus half of each piece's scaled Z length, so the two
        // meet face to face. A last piece with size.z 10 and scale 1, followed by a new piece with
        // size.z 20 and scale 0.5, gives an offset of 5 + 5 = 10.
        obj.transform.position = lastObject.transform.position + new Vector3(0f, 0f, lastObject.GetComponent<BoxCollider>().size.z / 2f * lastObject.transform.localScale.z +
            obj.GetComponent<BoxCollider>().size.z /2f * obj.transform.localScale.z);
        obj.transform.parent = this.transform;
        // Updating lastObject here is what makes the next call stack onto this piece.
        lastObject = obj;
    }
}
