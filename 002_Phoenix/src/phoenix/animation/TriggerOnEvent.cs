/*
 * Forwards event values to the one Animator parameter named by Trigger, as a float, int, bool or
 * trigger. The Animator is fetched in Start, so these methods must not run before then.
 */
using System;
using Vectrosity;
using UnityEngine;

namespace phoenix.animation
{
	[RequireComponent(typeof (Animator))]
	internal class TriggerOnEvent : MonoBehaviour
	{
		public string Trigger=string.Empty;
	    private Animator animator;	

		// Use this for initialization
		void Start ()
		{
			animator = GetComponent<Animator>();	
		}

	    public void SetFloat(float i)
	    {
	        animator.SetFloat(Trigger, i);
	    }
	    
	    public void SetInt(int i)
	    {
	        animator.SetInteger(Trigger, i);
	    }
	    
	    public void SetBool(string i)
	    {
	       // The match against "true" ignores case, so "TRUE" sets true and any other text, such
	       // as "1", sets false.
	       bool b = bool.TrueString.ToLower().Equals(i.ToLower());
	        animator.SetBool(Trigger, b);
	    }    
		
	    public void SetTrigger()
	    {
	        animator.SetTrigger(Trigger);
	    }
	}
}
