/*
 * A command that asks the scene's SceneChangeEndorser whether a scene change may go ahead, and
 * records a failure status if the request is denied.
 */
namespace phoenix.UI.globalNav
{
	using System;
	using System.Collections;

	using solnerex.core.commands;
	using solnerex.core;

	using phoenix.scenes;

	public class EndorseSceneTransition : Command, IFailable, IEnumerator
	{
		ErrorInfo info = ErrorInfo.NONE;

		bool IFailable.Completed { get { return base.Completed; } }

		protected override IEnumerator execute()
		{
			SceneChangeEndorser endorser = Finder.FindOrThrow<phoenix.scenes.SceneChangeEndorser>();
			SceneChangeRequest request = new SceneChangeRequest();
			yield return endorser.Endorse(request);

			if (request.Denied)
			{
				// Code -1 marks the denial; if the request is not denied, Status keeps returning
				// ErrorInfo.NONE.
				info = new ErrorInfo
				{
					Code = -1,
					Exception = new Exception("Request cancelled")
				};
				yield break;
			}

		}

		public ErrorInfo Status()
		{
			return info;
		}
	}
}
