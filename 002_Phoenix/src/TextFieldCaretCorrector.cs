/*
 * One frame after start, optionally overrides the scale and pivot of the InputField's first child
 * RectTransform. When scaling, the X and Y values from the inspector replace the current ones
 * while the existing Z scale is kept.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class TextFieldCaretCorrector : MonoBehaviour
{
    [SerializeField] private bool adjustCaretScale;
    [SerializeField] private bool adjustCaretPivot;
    [SerializeField] private float caretScaleX = float.NaN;
    [SerializeField] private float caretScaleY = float.NaN;
    [SerializeField] private float caretPivotX = float.NaN;
    [SerializeField] private float caretPivotY = float.NaN;

    IEnumerator Start()
    {
        yield return null;
        var pivotRect = getPivotRectTransform();
        if (adjustCaretScale)
        {
            pivotRect.localScale = new Vector3(caretScaleX, caretScaleY, pivotRect.localScale.z);
        }
        if (adjustCaretPivot)
        {
            pivotRect.pivot = new Vector2(caretPivotX, caretPivotY);
        }
    }

    private RectTransform getPivotRectTransform()
    {
        // Requires a first child that is a RectTransform; the cast throws otherwise.
        var trans = this.transform.GetChild(0);
        var result = (RectTransform)trans;
        return result;
    }

}
