// Stands in for TextMeshPro, a text renderer: the text and its colour, nothing drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = string.Empty;
    }
}
