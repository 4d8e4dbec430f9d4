using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// CreateAssetMenu lets this list be created as an asset.
/// </summary>
[CreateAssetMenu]
public class Mods : ScriptableObject {

    public List<Mod> modsList;
}
