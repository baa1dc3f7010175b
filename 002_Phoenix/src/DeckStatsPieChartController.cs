using System.Collections.Generic;
using solnerex.core.archetypes;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;
using deckeditor.data;

/// <summary>
/// Lays pie slices end to end. Each child slice starts where the previous one ended, and the first
/// starts at PI radians.
/// </summary>
public sealed class DeckStatsPieChartController : VersionedSubscriber<DeckAndSideboardCards>
{
	private DeckStatsPieSliceRenderer[] slices;

	#region Subscriber Methods

	override protected void start()
	{
		base.start();
		// Slices are collected once here; slice children added later are not drawn.
		slices = this.GetComponentsInChildren<DeckStatsPieSliceRenderer>();
	}
	
	override protected void dirtyUpdate()
	{
		// EndingRadians is read right after SetFillAmount, so a slice renderer must set it inside
		// that call.
		float[] startings = new float[slices.Length];
		for(int n = 0;n < slices.Length;n++)
		{
			//Make the starting radians be the same as the previous slice's ending radians
			float starting = n <= 0 ? 
								Mathf.PI : 
								startings[n-1];
			
			//tell the renderer to draw its slice
			slices[n].SetFillAmount(model.GetSourceItems(ArchetypeSourceData.Sources.Deck).ConvertAll(stack => stack.Composition),starting,n <= 0);
			startings[n] = slices[n].EndingRadians;
		}
	}

	#endregion
}

public abstract class DeckStatsPieSliceRenderer : MonoBehaviour
{
	public Text CountLabel;
	
	//This renderer can choose to use SliceColor as it's gui tint, or as it's colorable shader mask color
	public Color SliceColor;
	
	public float EndingRadians;
	
	protected float startingRadians;
	
	//Generic materials are shared between objects in the same scene
	//They can be used on multiple objects, but when you change a material's shader settings you change it for ALL objects using that material
	//In order to control the shader settings individually, create our own instance of this material
	protected Material imageMaterial;

	abstract public void SetFillAmount(List<DataComposition> items,float previousEndingRadians,bool initialPieSlice);

	private void Awake()
	{
		//setup instance of the image material
		imageMaterial = (Material)Object.Instantiate(this.GetComponent<Image>().material);
		// Requires an Image on the same object. It then renders with its own copy of the material,
		// so SliceColor affects only this slice.
		this.GetComponent<Image>().material = imageMaterial;
	}
	
	private void OnDestroy()
	{
		// Destroys only the copy made in Awake, not the shared material.
		Object.Destroy(imageMaterial);
	}
	
	private void Update()
	{
		//If the material's tint doesn't match our slice color, recolor the material for it!
		if(imageMaterial.color != SliceColor)
		{
			imageMaterial.color = SliceColor;
		}
	}
}
