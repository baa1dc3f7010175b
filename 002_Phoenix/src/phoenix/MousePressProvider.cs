using System;
using System.Collections.Generic;
using solnerex.core.input;
using solnerex.core.input.provider;
using UnityEngine;

namespace phoenix
{
	/// <summary>
	/// This class handles figuring out which mouse events actually happened, detecting the following scenario:
	/// Player clicks and holds mouse down.
	/// A frame passes due to an orientation change.
	/// Player releases mouse.
	/// Game registers mouse down, then mouse up.
	/// </summary>
	public class MousePressProvider : MonoBehaviour, IMousePressProvider
	{
		public void GetMouseActions(IList<PressAction> actions, MouseButton button, InputSample sample, Action updatePressesCallback, ref MutableMousePress activePress)
		{
			bool isPressActive = !(activePress == null);
			bool mouseDown = MouseManager.GetMouseButton(button);
			bool mouseDownThisFrame = MouseManager.GetMouseButtonDown(button);
			bool mouseUpThisFrame = MouseManager.GetMouseButtonUp(button);

			// Press state agrees with the button, yet a down or up edge fired this frame, so a
			// whole press or release happened between samples and both actions are synthesized.
			if (isPressActive == mouseDown)
			{
				if (!(mouseDownThisFrame || mouseUpThisFrame)) // A frame might have passed that the press was skipped
				{
					return;
				}

				if (mouseDown)
				{
					// Still held: the old press ended and a new one began, so up is emitted before
					// down.
					actions.Add(MousePressInterpreter.GetActionUp(sample, ref activePress));
					actions.Add(MousePressInterpreter.GetActionDown(button, sample, updatePressesCallback, out activePress));
				}
				else
				{
					// Released again: the skipped down goes first so the up has a press to close.
					actions.Add(MousePressInterpreter.GetActionDown(button, sample, updatePressesCallback, out activePress));
					actions.Add(MousePressInterpreter.GetActionUp(sample, ref activePress));
				}
			}
			else if (mouseDown)
			{
				actions.Add(MousePressInterpreter.GetActionDown(button, sample, updatePressesCallback, out activePress));
			}
			else
			{
				actions.Add(MousePressInterpreter.GetActionUp(sample, ref activePress));
			}
		}
	}
}
