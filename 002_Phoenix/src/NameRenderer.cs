/*
 * Shows a name lookup's name on the FreeType or UGUI text component attached to the same object,
 * clearing both when the object wakes.
 */
using solnerex.core.data.composition;
using solnerex.core.attributes;
using solnerex.core.match;




public class NameRenderer : VersionedSubscriber<NameLookup> {
    private FreeTypePluginTextArea FTPText;
    protected UnityEngine.UI.Text UGUIText = null;

    void Awake() {
        FTPText = GetComponent<FreeTypePluginTextArea>();
        if (FTPText != null) {
            FTPText.Text = string.Empty;
        }

        UGUIText = GetComponent<UnityEngine.UI.Text>();
        if (UGUIText != null) {
            UGUIText.text = string.Empty;
        }
    }

    protected override void dirtyUpdate() {
        string name = model.Name;
        // A null name leaves the currently shown text in place rather than clearing it.
        if (name != null) {
            if (FTPText != null) {
                FTPText.Text = name;
            }

            if (UGUIText != null) {
                UGUIText.text = name;
            }
        }
    }
}
