using UnityEngine;
using UnityEngine.UI;

namespace phoenix.login.eula {
	/// The scrolling area that shows the EULA's text.
	public class EulaTextArea : MonoBehaviour {
		[SerializeField]
		private Text content;

		/// <summary>
		/// Goes straight to the serialized Text, so content must be assigned in the inspector.
		/// </summary>
		public string Text {
			get { return content.text; }
			set { content.text = value; }
		}
	}
}
