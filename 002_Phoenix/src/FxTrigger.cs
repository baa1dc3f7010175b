/*
 * Turns on one of two effect objects when a collider whose GameObject name matches the configured
 * mask name enters this trigger.
 */
using UnityEngine;

public class FxTrigger : MonoBehaviour {

	public  GameObject FxSystemOne;
	public  GameObject FxSystemTwo;

	public string FxMaskOneName;
	public string FxMaskTwoName;

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name == FxMaskOneName)
		{
			FxSystemOne.SetActive(true);
			Debug.Log("I entered mask area ONE");
		}

		// This check is separate from the first, so if both names are equal one entry activates
		// both systems.
		if(col.gameObject.name == FxMaskTwoName)
		{
			FxSystemTwo.SetActive(true);
			Debug.Log("I entered the mask area TWO");
		}
	}

}
