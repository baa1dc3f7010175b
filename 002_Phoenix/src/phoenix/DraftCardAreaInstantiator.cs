/*
 * On each change to the subscribed GameModeData, instantiates the Draft or Forge prefab under this
 * object's transform. Any other mode throws an exception.
 */
using phoenix.data;
using phoenix.enums;
using UnityEngine;

namespace phoenix
{
	public class DraftCardAreaInstantiator : Subscriber<GameModeData>
	{
		public GameObject Draft;

		public GameObject Forge;

		protected override void modelChanged()
		{
			GameObject config = getConfig(model.Mode);
			// A null prefab for a supported mode is skipped instead of instantiated.
			if (config != null)
			{
				GameObjectUtil.Instantiate(config, base.transform);
			}
		}

		private GameObject getConfig(GameModes mode)
		{
			switch (mode)
			{
			case GameModes.Draft:
				return Draft;
			case GameModes.Forge:
				return Forge;
			default:
				throw new System.Exception($"{mode} is not a supported game mode.");
			}
		}
	}
}
