/*
 * Decides when MOZ content appears for the current source. As a registered render requester it
 * receives card configurations. When the content is inactive and no start is pending, it records
 * the source's MOZConfig. The next Update turns that config into a coroutine, which waits the
 * configured delay, activates the content, repositions it and raises OnMozStarted. Changing the
 * source or the content deactivates the content and cancels any pending start.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.ui.moz.implementations;
using solnerex.core.rendererManagement;
using solnerex.core.data.composition;
using phoenix.renderer.configData;
using solnerex.core.rendererManagement.configData;
using solnerex.core.ui.moz;
using solnerex.core;
using solnerex.core.ui.moz.canvasspace;

namespace phoenix.UI.MOZ{
	using UnityEvent = UnityEngine.Events.UnityEvent;

	public sealed class PhoenixMozContentController : MozContentPositioner, solnerex.core.rendererManagement.IRenderRequester
	{
		[SerializeField]
		BaseMozContentAggregated startingContentInstance;

		public UnityEventForDataComp OnMozStarted;

		public UnityEvent OnMozEnded;

		Coroutine queuedMozStart;
		public int Layer
		{
			get
			{
				return 512;
			}
		}
		//---------- IRenderRequester
		public void UpdateCards ( IDictionary< DataComposition, VisibilityConfiguration > cards )
		{
			// Configurations for cards other than the current source are ignored.
			if( CurrentContent == null || CurrentSource == null)
				return;
			if( !cards.ContainsKey(CurrentSource.SourceData))
				return;
			var vizConfig = cards[CurrentSource.SourceData];

			if(CurrentContent.Active)
			{
				// nothing...
			}
			else 
			{
				if(isAnyMozStartQueued())
				{
					// wait.
				}
				else
				{
					// Only recorded here; Update consumes and clears it, so each recorded config
					// leads to at most one queued start.
					configToMoz = vizConfig.GetOne<MOZConfig>();
				}
			}
		}

		RendererManager manager;
		protected override void Start()
		{
			if(startingContentInstance != null)
				CurrentContent = startingContentInstance;
			
			if(CurrentContent != null)
				CurrentContent.Deactivate();
			
			manager = Finder.FindOrThrow<RendererManager>();
			// It is unregistered again in OnDestroy, which checks manager for null.
			manager.Register(this);
		}

		MOZConfig configToMoz;
		protected override void Update()
		{
			base.Update();

			if(configToMoz != null)
			{
				queueMozStart(configToMoz);
				configToMoz = null;
			}
		}

		private void OnDestroy()
		{
			stopAnyQueuedMozStart();
			if(manager != null)
				manager.Unregister(this);
		}

		protected override void onCurrentSourceChanged(IMozSource currentSource)
		{
			base.onCurrentSourceChanged(currentSource);

			// end moz
			if( CurrentContent != null)
			{
				CurrentContent.Deactivate();
				// OnMozEnded fires on every source change while content exists, even if the
				// content was not active.
				OnMozEnded.Invoke();
			}
			stopAnyQueuedMozStart();
		}

		protected override void onCurrentContentChanged(IMozContent currentContent)
		{
			base.onCurrentContentChanged(currentContent);

			if( CurrentContent != null && CurrentContent.Active)
			{
				CurrentContent.Deactivate();
			}
			stopAnyQueuedMozStart();
		}

		void queueMozStart(MOZConfig mozConfig)
		{
			// Cancelling first means at most one start coroutine is ever pending.
			stopAnyQueuedMozStart();
			queuedMozStart = StartCoroutine(activateMozWithConfig(CurrentSource, mozConfig));
		}
		void stopAnyQueuedMozStart()
		{
			if(queuedMozStart != null)
			{
				StopCoroutine(queuedMozStart);
				queuedMozStart =  null;
			}
		}
		bool isAnyMozStartQueued()
		{
			return queuedMozStart != null;
		}
		IEnumerator activateMozWithConfig(IMozSource source, MOZConfig mozConfig)
		{
			// A Type of None never activates content, and the coroutine finishes at once.
			if( mozConfig.Type == MOZType.None)
				yield break;

			if(mozConfig.Delay > 0f)
				yield return new WaitForSeconds(mozConfig.Delay);
			
			// The source may have changed during the delay, so the captured source is compared
			// with CurrentSource and a stale start is dropped.
			if(CurrentSource == null || source != CurrentSource)
				yield break;

			CurrentContent.Activate(source.SourceData);
			updateContentScreenPosition();
			OnMozStarted.Invoke(source.SourceData);
		}
	}
}
