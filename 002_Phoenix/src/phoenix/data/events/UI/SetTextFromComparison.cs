/*
 * Base for labels whose text is picked once at Start: the subclass's comparison result selects
 * between the pass and fail localization keys, and the text is not refreshed later.
 */
namespace phoenix.data.events.UI
{
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public abstract class SetTextFromComparison : MonoBehaviour
{
	[SerializeField] private string comparisonPassLocKey = string.Empty;
	[SerializeField] private string comparisonFailLocKey = string.Empty;

	private void Start()
	{
        GetComponent<Text>().text = comparison()? L.LT(comparisonPassLocKey): L.LT(comparisonFailLocKey);
	}

	protected abstract bool comparison();
}
}
