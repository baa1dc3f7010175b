/*
 * Drives five boolean parameters on an Animator from the public HintType and HintStrength fields,
 * which are set from outside. On start it caches any IMultiSelect on the same object, registers
 * with the Hinter found through Finder and hashes the configured parameter names. On destroy it
 * unregisters, but only if a Hinter can still be found. Each update, while a Model is bound, turns
 * the hint type and strength into exactly one true parameter, or all false for NONE. GetEntities
 * reports which entities this object stands for.
 */
using System.Collections.Generic;
using solnerex.core.match;
using solnerex.core.match.selection.messages;
using UnityEngine;
using solnerex.core;
using phoenix.match.selection;
using phoenix.util;

namespace phoenix.cards.renderComponents
{
	/** Animates an object based on the hinting data 
	 * 
	 * You should almost never be using this component directly, if you are trying to add a hint to your
	 * card you should be using the AddAnimtedHintRenderers prefab.  This allows the separate hints to be
	 * easily added to all the various parts of the card.
	 * 
	 * Public instance variables list the various hint values and what your animator is expecting to receive.
	 */
	class AnimateHintState : Subscriber<EntityComponent>
	{
		/** what entities to watch
		 */
		public void GetEntities( List<EntityComponent> results )
		{
			// With no IMultiSelect, only the bound Model is reported. Otherwise every current
			// selection is appended and Model is not. The list is appended to, never cleared.
			if( multiSelect == null )
			{
				results.Add( Model );
			}
			else
			{
				foreach( EntityComponent selection in multiSelect.Selections )
				{
					results.Add( selection );
				}
			}
		}

		protected override void start()
		{
			base.start();
			multiSelect = GetComponent<IMultiSelect>();

			var hinter = Finder.FindOrThrow<Hinter>();

			hinter.RegisterHinter( this );

			// Names are hashed once here and setAnimator uses only the hashes, so changing a
			// parameter-name field after start has no effect.
			this.negativeHash = Animator.StringToHash( this.negativeParameter );
			this.weakHash = Animator.StringToHash( this.weakParameter );
			this.strongHash = Animator.StringToHash( this.strongParameter );
			this.forcedHash = Animator.StringToHash( this.forcedParameter );
			this.unselectHash = Animator.StringToHash( this.unselectParameter );
		}

		protected override void onDestroy()
		{
			base.onDestroy();

			Hinter hinter = null;

			if( Finder.TryFind( out hinter ) )
			{
				hinter.UnregisterHinter( this );
			}
		}

		protected override void update()
		{
			// With no Model the animator is left untouched. A MatchHint value other than the three
			// listed also leaves the flags as they were.
			if( this.Model != null )
			{
				switch( this.HintType )
				{
				case proto.match.enums.MatchHint.Select:
					this.setSelectableHint( this.HintStrength );
					break;
				case proto.match.enums.MatchHint.Unselect:
					this.setUnSelectableHint( this.HintStrength );
					break;
				case proto.match.enums.MatchHint.NONE:
					this.setAnimator( false, false, false, false, false );
					break;
				}
			}
		}

		/// <summary>
		/// Negative strength sets the negative flag. Weak and WeirdNeverSeen set weak, and Forced
		/// sets forced. Any other strength falls back to strong.
		/// </summary>
		private void setSelectableHint( TargetStrength hintType )
		{
			switch( hintType )
			{
			case TargetStrength.NegativeTarget: setAnimator( true, false, false, false, false ); break;
			case TargetStrength.WeakTarget:
			case TargetStrength.WeirdNeverSeenTarget: setAnimator( false, true, false, false, false ); break;
			case TargetStrength.ForcedTarget: setAnimator( false, false, false, false, true ); break;
			default: setAnimator( false, false, true, false, false ); break;
			}
		}

		/// <summary>
		/// Matches setSelectableHint, except that the fallback sets unselect instead of strong.
		/// </summary>
		private void setUnSelectableHint( TargetStrength hintType )
		{
			switch( hintType )
			{
			case TargetStrength.NegativeTarget: 
				setAnimator( true, false, false, false, false );
				break;
			case TargetStrength.WeakTarget: 
			case TargetStrength.WeirdNeverSeenTarget:
				setAnimator( false, true, false, false, false );
				break;
			case TargetStrength.ForcedTarget:
				setAnimator( false, false, false, false, true );
				break;
			default:
				setAnimator( false, false, false, true, false );
				break;
			}
		}

		/// <summary>
		/// Argument order is negative, weak, strong, unselect, forced. Forced is the last argument
		/// even though it is written fourth.
		/// </summary>
		private void setAnimator( bool negativeHint, bool weakHint, bool strongHint, bool unselectHint, bool forced )
		{
			this.animator.SetBool( negativeHash, negativeHint );
			this.animator.SetBool( weakHash, weakHint );
			this.animator.SetBool( strongHash, strongHint );
			this.animator.SetBool( forcedHash, forced );
			this.animator.SetBool( unselectHash, unselectHint );
		}


		[SerializeField]
		private Animator animator;
	
		[SerializeField]
		private string forcedParameter = "forcedAttack";

		[SerializeField]
		private string negativeParameter = "negativeHint";

		[SerializeField]
		private string strongParameter = "strongHint";

		[SerializeField]
		private string unselectParameter = "unselectHint";

		[SerializeField]
		private string weakParameter = "weakHint";

		private int forcedHash;
		private int negativeHash;
		private int strongHash;
		private int unselectHash;
		private int weakHash;

		/// <summary>
		/// Inputs read on every update.
		/// </summary>
		public TargetStrength HintStrength;
		public proto.match.enums.MatchHint HintType;

		private IMultiSelect multiSelect;
	}
}
