/*
 * Extension that refreshes a Dropdown's shown caption by reassigning its caption text.
 */
namespace phoenix.UI {
	using UnityEngine.UI;

	public static class ComboBoxUtils {
		public static void HackRefreshShownValue(this Dropdown thisDropdown) {
			thisDropdown.captionText = thisDropdown.captionText;
		}
	}
}
