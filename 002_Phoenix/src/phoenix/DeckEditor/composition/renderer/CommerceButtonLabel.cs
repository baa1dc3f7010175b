/*
 * An empty Unity component with no fields or behaviour of its own.
 */
using solnerex.core;
using solnerex.core.audio;
using solnerex.core.session;
using phoenix.commerce;
using phoenix.context;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.composition.renderer
{
	public class CommerceButtonLabel : MonoBehaviour
	{
	}
}
