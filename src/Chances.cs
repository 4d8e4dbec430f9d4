using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class Chances : ScriptableObject {

    /// <summary>
    /// Plain integers with no range check here; entries are matched by objectType.
    /// </summary>
    public List<ChancesBehavior> chancesList;
}

// For the ObjectType: how many times it will appear, and the chance out of ten that it is selected.
[System.Serializable]
public class ChancesBehavior
{
    public ObjectType objectType;
    public int howManyTime;
    public int chanceOutOfTen;
}
