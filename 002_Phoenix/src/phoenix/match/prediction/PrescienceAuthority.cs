using System.Collections.Generic;
using System.Linq;
using solnerex.core.commands;
using solnerex.core.prediction;
using UnityEngine;

namespace phoenix.match.prediction
{
	/// <summary>
	/// Keeps the plays the client shows before the server confirms them, so that a choice taken back also takes them back.
	/// </summary>
	public class PrescienceAuthority : MonoBehaviour
	{
		private readonly List<IPrediction> predictions = new List<IPrediction>();

		public void Add(IPrediction prediction)
		{
			// Kept in showing order; GetRewindCommandAndClear walks them backwards.
			predictions.Add(prediction);
		}

		/// <summary>
		/// The command taking back every prediction kept, in the reverse order of their showing, or null when none is kept;
		/// they are forgotten.
		/// </summary>
		public Command GetRewindCommandAndClear()
		{
			if (predictions.Count == 0)
			{
				return null;
			}
			// ToList builds the rewinds now; the reversed sequence is lazy and would read the list
			// only after the Clear below.
			var rewinds = Enumerable.Reverse(predictions).Select(p => (System.Collections.IEnumerator)p.GetRewindCommand()).ToList();
			predictions.Clear();
			return new ExecuteSerial(rewinds);
		}
	}
}
