/*
 * Shows one prompt at a time for the modal scopes listed in the inspector. Prompt is a coroutine
 * with a fixed order of steps: it waits until no prompt is current, marks the new one as current
 * and raises onPromptingStarted. It then instantiates a prefab picked through the PrefabLoader,
 * hands it the prompt's data and initializes its PromptBehaviours. Finally it waits for the prompt
 * to resolve, destroys the instance, clears CurrentPrompt and raises onPromptingEnded. The
 * destroyed flag set in OnDestroy lets each waiting loop stop.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.behaviours;
using solnerex.core.ui.prompt.prompters;
using solnerex.core.ui.prompt.prompts;
using solnerex.core.util;
using phoenix.match;
using phoenix.match.prefabs;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;

namespace phoenix.UI.prompt
{
    [RequireComponent(typeof(PrefabLoader))]
    public class GenericPrompter : MonoBehaviour, IScopedModalPrompter<PhoenixModalScope>
    {
        [SerializeField]
        private List<PhoenixModalScope> scopes;

        [SerializeField]
        private UnityEventIPrompt onPromptingStarted;

        [SerializeField]
        private UnityEventIPrompt onPromptingEnded;

		/// <summary>
		/// A non-null CurrentPrompt acts as the lock that holds back later calls to Prompt.
		/// </summary>
		public bool IsPrompting { get { return CurrentPrompt != null; } }

		public IPrompt CurrentPrompt { get; protected set; }
		 
		private bool destroyed;

		/// <summary>
		/// Looked up on each access; RequireComponent keeps a PrefabLoader on this object.
		/// </summary>
		private PrefabLoader prefabLoader { get { return GetComponent<PrefabLoader>(); } }

        public UnityEventIPrompt OnAnyPromptingStarted { get { return onPromptingStarted; } }

        public UnityEventIPrompt OnPromptingEnded { get { return onPromptingEnded; } }

        void Start()
        {
        }

        void OnDestroy()
        {
            destroyed = true;
        }
	        
		public bool HandlesScope(PhoenixModalScope scope)
		{
			return scopes.Contains(scope);
		}

		IEnumerator IModalPrompter<IPrompt>.Prompt(IPrompt prompt)
		{
			// Calls that arrive while a prompt is up poll each frame until the current prompt is
			// cleared.
			while (IsPrompting) 
			{
				if (destroyed) 
				{
					Debug.LogErrorFormat("GenericPrompter destroyed before showing prompt {0}!", 
						prompt.GetType().Name);
					yield break;
				}
				yield return null;
			}
			// Set with no yield after the free check, so another waiting call rechecks IsPrompting
			// only after this one has taken the slot.
			CurrentPrompt = prompt;
			
			this.onPromptingStarted.Invoke(prompt);

			var prototypeForPrompt = this.getPrototypeForPrompt(prompt);

			var protoInstance = Instantiate(prototypeForPrompt, this.transform, false);

			var promptData = getDataForPrompt(prompt);
			if (promptData != null) 
			{
				// Prompts implementing IPromptWithData have their DataComposition set as the Data
				// of the instance's SubscriptionProvider, obtained through GetComponentForced.
				GameObjectUtil.GetComponentForced<SubscriptionProvider>(protoInstance).Data = promptData;
			}

			foreach (var behaviour in protoInstance.GetComponents<PromptBehaviour>())
			{
				behaviour.Initialize(prompt);
			}
			// Resolution comes from outside this loop, for example Spinner resolves through Stop.
			while (!prompt.Resolved)
			{
				if (destroyed) 
				{
					Debug.LogErrorFormat("GenericPrompter destroyed while waiting for prompt {0} to be dismissed!",
						prompt.GetType().Name);
					yield break;
				}
				yield return null;
			}

			// One more frame passes after resolution before teardown.
			yield return null;

			// If the prompter is destroyed in the meantime, CurrentPrompt stays set and
			// onPromptingEnded is not raised.
			if (!destroyed)
			{
				Destroy(protoInstance.gameObject);
				this.CurrentPrompt = null;
				this.onPromptingEnded.Invoke(prompt);
			}
		}

		private GameObject getPrototypeForPrompt (IPrompt prompt)
		{
			string lookup;
			// A prompt implementing IPrefabPrompt uses its PrefabLookupTag; otherwise the type
			// name is used, so a Spinner is looked up as "Spinner".
			var prefabPrompt = prompt as IPrefabPrompt;
			if (prefabPrompt != null)
			{
				lookup = prefabPrompt.PrefabLookupTag;
			}
			else 
			{
				lookup = prompt.GetType().Name;
			}

			// The single lookup tag is refined with platform and locale override context before
			// the loader picks a prefab.
			PrefabContext context = new PrefabContext(SOLNEREXEnumerable.Only(lookup)).WithPlatformContext().WithLocaleOverrideContext();
			PrefabMetadata prefab = prefabLoader.GetPrefab(context);

			return prefab != null ? prefab.gameObject : null;
		}
			
		/// <summary>
		/// Prompts without IPromptWithData return null, and their instance gets no data.
		/// </summary>
		private static DataComposition getDataForPrompt(IPrompt prompt) 
		{
			var solnerexPrompt = prompt as IPromptWithData;
			if (solnerexPrompt != null)
			{
				return solnerexPrompt.PromptData;
			}

			return null;
		}
    }
}
