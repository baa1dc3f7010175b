/*
 * Drives a tutorial arrow's open and open-at-bottom animator flags and tracks the render
 * requesters of individual arrows by ID. Start runs a loop that follows ClickAndDrag to track
 * whether a card is being dragged, and Show uses that flag to suppress the arrow during drags.
 * showArrow is cleared by setAnimatorDelayed at the end of every frame. Show must therefore be
 * called each frame to keep the arrow open, and the animator is written only when a flag changes.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.eventTriggers;
using solnerex.core.rendererManagement;
using phoenix.compositional.text;
using phoenix.match.clickanddrag;
using phoenix.match.tutorial;
using UnityEngine;

[RequireComponent(typeof(ObjectText))]
public class TutorialArrow : MonoBehaviour
{
   private Animator animator;
   private ObjectText objectText;
   private int openHash;
   private int openBottomHash;
   private bool dragging;
   private bool showArrow;
   private bool reverse;
   private Dictionary<ArrowID, ObjectlessRenderRequester> arrowRequesters = new Dictionary<ArrowID, ObjectlessRenderRequester>();

   public void AddArrow(ArrowID arrowID, ObjectlessRenderRequester requester)
   {
      ObjectlessRenderRequester oldRequester;
      // Replacing an arrow disposes the previous requester for that ID, unless the same requester
      // is being set again.
      if (arrowRequesters.TryGetValue(arrowID, out oldRequester) && oldRequester != requester)
         oldRequester.Dispose();
      arrowRequesters[arrowID] = requester;
   }

   public void RemoveArrow(ArrowID arrowID)
   {
      ObjectlessRenderRequester requester;
      // Removing an unknown ID does nothing.
      if (arrowRequesters.TryGetValue(arrowID, out requester))
      {
         requester.Dispose();
         arrowRequesters.Remove(arrowID);
      }
   }
   
   private IEnumerator Start()
   {
      ClickAndDrag drag = Finder.FindOrThrow<ClickAndDrag>();
      animator = GetComponent<Animator>();
      objectText = GetComponent<ObjectText>();
      openHash = Animator.StringToHash("open");
      openBottomHash = Animator.StringToHash("openbottom");
      StartCoroutine(setAnimatorDelayed());

      //Synchronize arrow being shown to when card stops being dragged or starts being dragged 
      while (drag != null)
      {
         // dragging is reset only here at the top of the loop. It therefore stays true for 0.5
         // seconds after a drag ends, which is the wait at the loop's end.
         dragging = false;
         while (drag.DraggedCard == null)
            yield return null;

         dragging = true;
         while (drag.DraggedCard != null)
            yield return null;

         yield return new WaitForSeconds(0.5f);
      }
   }
   
   public void SetText(string text, Vector3? optionalTextOffset)
   {
      objectText.Text = text;
      // The offset is applied only when one is given. Otherwise the text box keeps its current
      // position.
      if (optionalTextOffset != null)
         GetComponent<PositionTutorialArrowTextBox>().SetPosition((Vector3)optionalTextOffset);
   }

   public void Show(bool showWhileDragging = false)
   {
      // A call made during a drag leaves the arrow closed, unless showWhileDragging is true.
      showArrow = !dragging || showWhileDragging;
   }

   public void Reverse(bool reverse = false)
   {
      this.reverse = reverse;
   }

   private IEnumerator setAnimatorDelayed()
   {
      animator.SetBool(openHash, false);
      animator.SetBool(openBottomHash, false);
      WaitForEndOfFrame waitForEnd = new WaitForEndOfFrame();
      var lastState = false;
      var lastBottomState = false;
      while (animator != null)
      {
         // Both flags are pushed together, and only when either one differs from the values last
         // written.
         if (lastState != showArrow || lastBottomState != reverse)
         {
            animator.SetBool(openHash, showArrow);
            animator.SetBool(openBottomHash, reverse);
            lastBottomState = reverse;
            lastState = showArrow;
         }
         // Cleared after each check, so the arrow closes one frame after Show stops being called.
         showArrow = false;
         yield return waitForEnd;
      }
   }
}
