/*
 * On each pending-commerce change, sets two animator bools from the sign of PendingDelta:
 * CreateUndo when it is positive, DestroyUndo when it is negative, and both false at zero. The
 * writes are queued as a command that waits until the Animator is initialized.
 */
using UnityEngine;
using solnerex.core.commands;

namespace phoenix.commerce.renderers
{
  [RequireComponent(typeof(Animator))]
  public sealed class CommerceUndoAnimator : VersionedSubscriber<PendingCommerceData>
  {
    private Animator animator;

    [SerializeField]
    private string CreateUndoParam = "CreateUndo";

    [SerializeField]
    private string DestroyUndoParam = "DestroyUndo";

    private void Awake()
    {
      animator = GetComponent<Animator>();
    }

    protected override void dirtyUpdate()
    {
      if (animator != null)
      {
        //needs to occur after Awake has fired
        CommandUtil.Execute(new WaitUntil(() => animator.isInitialized).Then(() => {
          animator.SetBool(CreateUndoParam, model.PendingDelta > 0);
          animator.SetBool(DestroyUndoParam, model.PendingDelta < 0);
        }));
      }
    }


  }
  }
