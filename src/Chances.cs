using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class Chances : ScriptableObject {

    /// <summary>
    /// Plain integers with no range check here; entries are matched by objectType.
    /// </summary>
    public List<ChancesBehavior> chancesList;
}

// The  For the ObjectType there will be howmany times it will appear and the possibility that this object will be selected (chanceOutOfTen)
[System.Serializable]
public class ChancesBehavior
{
    public ObjectType objectType;
    public int howManyTime;
    public int chanceOutOfTen;
}
