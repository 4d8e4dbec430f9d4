using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// CreateAssetMenu lets this list be created as an asset.
/// </summary>
[CreateAssetMenu]
public class Mods : ScriptableObject {

    public List<Mod> modsList;
}

// The pieces and pools of one mod: roads and walls for BackgroundGenerator, pool entries for ObjectPooling.
[System.Serializable]
public class Mod
{
    public ModNames modName;
    public List<GameObject> roads;
    public List<GameObject> walls;
    public List<ModType> types;
}

[System.Serializable]
public class ModType
{
    public ObjectType type;
    public List<GameObject> prefabs;
    public int amountToPool;
}
