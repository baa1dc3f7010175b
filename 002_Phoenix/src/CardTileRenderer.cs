/*
 * A Unity component whose Start and Update hooks run no code.
 */
using phoenix.data.Cards;
using UnityEngine;

public class CardTileRenderer : MonoBehaviour
{
	#region MonoBehaviour Methods

	private void Start()
	{
	}

	private void Update()
	{
	}

	#endregion
}
