using UnityEngine;

namespace phoenix.match.arrows
{
	/// The model of a targeting arrow: the points it goes from and to.
	public interface IArrowModel
	{
		Vector3 StartPoint { get; set; }

		Vector3 EndPoint { get; set; }
	}
}
