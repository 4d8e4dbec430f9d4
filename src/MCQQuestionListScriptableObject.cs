/*
 * ScriptableObject asset holding multiple-choice questions; each stores its answer strings and the
 * index of the right one, -1 when unset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewMCQList", order = 1)]
public class MCQQuestionList : ScriptableObject
{
    public List<MCQQuestionInfo> questions;
}

[System.Serializable]
public class MCQQuestionInfo
{
    public string question;
    public List<string> answers;
    public int rightAnswerIndex = -1;

    public MCQQuestionInfo()
    {
        answers = new List<string>();
    }
}
