using TMPro;
using UnityEngine;

/// <summary>
/// Writes into the TextMeshProUGUI beside it.
/// </summary>
public class UIText : MonoBehaviour
{
    public string Text
    {
        set { GetComponent<TextMeshProUGUI>().text = value; }
    }
}
