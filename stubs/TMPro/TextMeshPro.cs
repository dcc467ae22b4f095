// Stand-in for TextMesh Pro's UI text (TMP_Text, TextMeshProUGUI), written for this project.
// What it really does: keeps the text, font size and colour (alpha is the colour's alpha) the game
// sets and reads on a UI text component. Nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public virtual string text { get; set; }

        public float fontSize { get; set; } = 36f;

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
