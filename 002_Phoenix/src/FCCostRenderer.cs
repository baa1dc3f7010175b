/*
 * Whenever its cost data changes, enables the required text area, shows the optional background
 * mesh to match, and writes fixed text into the area.
 */
using UnityEngine;
using phoenix.data.Cards;

[RequireComponent(typeof(FreeTypePluginTextArea))]
public sealed class FCCostRenderer : VersionedSubscriber<CardCostData>
{
	[SerializeField]
	private MeshRenderer backgroundMesh;
	private FreeTypePluginTextArea Cost;

	private void Awake()
	{
		Cost = GetComponent<FreeTypePluginTextArea>();
	}

	protected override void dirtyUpdate()
	{
		Cost.enabled = true;
		// The background is optional, so a missing reference skips it instead of throwing.
		if(backgroundMesh != null)
		{
			backgroundMesh.gameObject.SetActive(Cost.enabled);
		}
		Cost.Text = "#### FC";
	}
}
