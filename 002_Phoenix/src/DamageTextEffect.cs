/*
 * Drives a damage-text animation: Start sets one of two animator bools depending on
 * IsP1EntityDamaged, and Text forwards to a FreeType text area.
 */
using solnerex.core.util;
using UnityEngine;

public class DamageTextEffect : MonoBehaviour
{
	[SerializeField]
	private FreeTypePluginTextArea TextArea;

	public bool IsP1EntityDamaged;		//Did Player 1 or Player 2 cause damage

	void Awake()
	{
		Complete = false;
		animator = gameObject.GetComponent<Animator>();
	}

	public bool Complete { get; private set; }

	// Called on Instantiate
	void Start()
	{
		// Relies on Awake having cached the animator.
		if (IsP1EntityDamaged)
			animator.SetBool("IsP1EntityDamaged", true);
		else
			animator.SetBool("IsP2EntityDamaged", true);
	}

	public string Text { set { TextArea.Text = value; } }
    private Animator animator;
}
