/*
 * Each frame, pushes the public Dim value to an IDimmableMaterial on the same object, so a change
 * to Dim shows on the next Update.
 */
using UnityEngine;
using phoenix.util;
using phoenix.cards.renderComponents;
using phoenix.data.Cards;
using solnerex.core;
using phoenix.match.data;
using phoenix.match.data.player;
using solnerex.core.match;
using phoenix.enums;

namespace phoenix.cards.renderComponents {
	class ImageDimming : MonoBehaviour {
		private void Awake() {
			material = GetComponent<IDimmableMaterial>();
		}

		private void Update() {
			// The value is reapplied every frame, even when it has not changed.
			material.SetDimLevel( Dim );
		}

		private IDimmableMaterial material;
		public float Dim = 1.0f;
	}
}
