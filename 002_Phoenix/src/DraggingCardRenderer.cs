/*
 * Makes a drag preview follow the pointer while a card is dragged. `dirtyUpdate` passes the
 * dragged card's composition, or null, to the `DragRenderRequester`. Every frame while the drag
 * state is not Off, it places the preview at the pointer, projected into the world in front of the
 * main camera.
 */
using solnerex.core;
using phoenix.data.DeckEditor.render;
using phoenix.deckeditor.data;
using UnityEngine;

/// <summary>
/// Injects state into a DragRenderRequester gameobject
/// </summary>
[RequireComponent(typeof(DragRenderRequester))]
public sealed class DraggingCardRenderer : VersionedSubscriber<ArchetypeDragState>
{
    private Camera dragCam;
    private DragRenderRequester renderRequester;

    public float ZDepth = 30f;

    protected override void start()
    {
        base.start();
        dragCam = Camera.main;

		renderRequester = GetComponent<DragRenderRequester>();
    }


    protected override void dirtyUpdate()
    {
        renderRequester.DragComposition = model.DraggingCard != null ? model.DraggingCard.Composition : null;
    }


    protected override void update()
    {
        base.update();
        if (model != null && model.State != ArchetypeDragState.DragStates.Off)
        {
            var mousePosition = PlatformInput.Get();

            // For `ScreenToWorldPoint`, z is distance from the camera, so the preview sits
            // `ZDepth` units beyond the near clip plane.
            mousePosition.z = dragCam.nearClipPlane + ZDepth;

            var realPos = dragCam.ScreenToWorldPoint(mousePosition);

            renderRequester.Position = new GlobalTransform(realPos, transform.lossyScale,Quaternion.identity);
        }
    }
}
