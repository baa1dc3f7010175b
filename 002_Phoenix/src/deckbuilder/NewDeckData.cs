/*
 * Declares an empty data component type that carries no fields.
 */
using UnityEngine;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core;

namespace deckbuilder
{
	public class NewDeckData : DataComponent
	{

	}
}
