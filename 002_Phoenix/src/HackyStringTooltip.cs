using UnityEngine;

/// <summary>
/// Hacky simple tooltip to show only a string. Not to be part of production product, but rather a way to experience the basic layout of things via a live demo.
/// </summary>
public class HackyStringTooltip : MonoBehaviour
{
    [SerializeField]
    private FreeTypePluginTextArea label;
    private string _Data;

    private void Awake()
    {
        // Pushes the current Data into the label at load, before any value has been set.
        updateLabel();
    }

    public string Data
    {
        get { return _Data; }
        set
        {
            // Skips the label write when the text is unchanged, so repeated assignment of the same
            // string costs nothing.
            if (_Data != value)
            {
                _Data = value;
                updateLabel();
            }
        }
    }

    private void updateLabel()
    {
        label.Text = Data;
    }
}
