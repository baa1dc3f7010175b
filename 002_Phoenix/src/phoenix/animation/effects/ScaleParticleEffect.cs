/*
 * Keeps the particle size of this object's child particle systems proportional to its scale. Start
 * records each system's original start size multiplier, including systems on inactive children.
 * Update then sets every multiplier to that original times localScale.x, so with an original of
 * 0.5 and a scale of 2 the multiplier becomes 1.0. Only the x axis is read, and a system is
 * written only when its size has actually changed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.animation.effects
{
   /// <summary>
   /// This component should be used in concert with the PlaymatCardAnimationAdapter to scale the
   /// playmat animation.  This component will scale the particles by the correct amount.
   /// </summary>
   public class ScaleParticleEffect : MonoBehaviour
   {
      private List<ParticleSystem> particles = new List<ParticleSystem>();
      private Dictionary<ParticleSystem, float> initialSizes = new Dictionary<ParticleSystem, float>();
      private Dictionary<ParticleSystem, float> currentSizes = new Dictionary<ParticleSystem, float>();

      private void Start()
      {
         // Passing true includes particle systems on inactive children, so they are scaled too
         // once they are enabled.
         ParticleSystem[] childParticles = GetComponentsInChildren<ParticleSystem>(true);

         foreach (ParticleSystem system in childParticles)
         {
            particles.Add(system);
            initialSizes.Add(system, system.main.startSizeMultiplier);
            currentSizes.Add(system, system.main.startSizeMultiplier);
         }
      }

      private void Update()
      {
         foreach (ParticleSystem system in particles)
         {
            float newSize = initialSizes[system] * transform.localScale.x;

            // Comparing against the last value written skips redundant writes while the scale is
            // unchanged.
            if (Mathf.Approximately(newSize, currentSizes[system]) == false)
            {
               currentSizes[system] = newSize;
               // MainModule is a struct, but setting a property through this local copy still
               // updates the particle system.
               ParticleSystem.MainModule main = system.main;
               main.startSizeMultiplier = newSize;
            }
         } 
      }
   }
}
