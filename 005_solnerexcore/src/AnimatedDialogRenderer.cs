using System.Collections;
using UnityEngine;

/// A dialog that opens and closes through its animator ("Open"), telling where it stands in DialogState.
public class AnimatedDialogRenderer : MonoBehaviour
{
    public enum State
    {
        Closed,
        Opening,
        Open,
        Closing,
    }

    private const string OpenParam = "Open";

    [SerializeField] private bool suppressable;

    public State DialogState { get; private set; }

    /// Whether the dialog may be put away (suppressed) while a choice is still open.
    public bool IsSuppressable
    {
        get { return suppressable; }
    }

    public IEnumerator ShowDialog()
    {
        DialogState = State.Opening;
        gameObject.SetActive(true);
        yield return animate(true);
        DialogState = State.Open;
    }

    public IEnumerator CloseDialog(bool suppress = false)
    {
        if (DialogState == State.Closed) yield break;
        DialogState = State.Closing;
        yield return animate(false);
        DialogState = State.Closed;
        gameObject.SetActive(false);
    }

    private IEnumerator animate(bool open)
    {
        var animator = GetComponent<Animator>();
        if (animator == null) yield break;
        animator.SetBool(OpenParam, open);
        yield return null;
    }
}
