/*
 * On each cost data change, enables the required text area, shows the optional background mesh to
 * match, and writes fixed text in place of a cost value.
 */
using phoenix.data.Cards;
using UnityEngine;

[RequireComponent(typeof(FreeTypePluginTextArea))]
public sealed class RMTCostRenderer : VersionedSubscriber<CardCostData>
{
    private FreeTypePluginTextArea Cost;
    [SerializeField]
    private MeshRenderer backgroundMesh;

    private void Awake()
    {
        Cost = GetComponent<FreeTypePluginTextArea>();
    }

    protected override void dirtyUpdate()
    {
        Cost.enabled = true;
        if (backgroundMesh != null)
        {
            backgroundMesh.gameObject.SetActive(Cost.enabled);
        }

        Cost.Text = "#### RMT";
    }
}
