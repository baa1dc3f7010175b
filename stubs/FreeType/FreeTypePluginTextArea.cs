// Stand-in for the FreeType plugin's text area component: no glyphs are drawn; it holds the text it is given.
using UnityEngine;

public class FreeTypePluginTextArea : MonoBehaviour
{
    [SerializeField]
    private string text = string.Empty;

    /// The colour the glyphs are drawn in.
    public Color InitialColor = Color.white;

    public string Text
    {
        get { return text; }
        set { text = value ?? string.Empty; }
    }
}
