using solnerex.core;
using solnerex.core.audio;
using solnerex.core.session;
using phoenix.commerce;
using phoenix.commerce.messages.sell;
using phoenix.context;
using phoenix.DeckEditor.composition.logic;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.composition.renderer
{
	public class CommerceButtonLabel : MonoBehaviour
	{
	}
}
