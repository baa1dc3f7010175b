/*
 * Drives one projectile effect. Play instantiates the prefab and, when the prefab has a
 * PathSource, a private copy of its path whose duration becomes Duration. Position is called
 * repeatedly with start and end transforms; it either evaluates the path at the elapsed time or
 * snaps the instance to the end. Complete ends the flight, while Terminate destroys everything and
 * turns later Play and Complete calls into no-ops. A completed projectile refuses to play again.
 */
using System;

using UnityEngine;

using solnerex.core;
using solnerex.core.animation.paths;

using phoenix.animation.modules;
using phoenix.animation.paths;
using phoenix.audio.commands;

namespace phoenix.animation.effects.targeted
{
  // The vfx that moves from a "source" to a "target".
  public class Projectile
  {

    private readonly GameObject prefab;
    private readonly string audioItemID;

    private GameObject instance;
    private PathAnimator path;
    private bool playing;
    private float startTime;
    private bool completed;
    private bool terminated;
    public float Duration;
    /// <summary>
    /// The first start passed to Position, kept so that Play can place a freshly made instance
    /// before the next Position call.
    /// </summary>
    private GlobalTransform? startPointFound;

    public Projectile(GameObject projectileObject, string audioItemID)
    {
      prefab = projectileObject;
      this.audioItemID = audioItemID;
    }

    public bool InFlight
    {
      get
      {
        // True before Play and while the elapsed time is under Duration; with Duration left at 0,
        // as when there is no PathSource, it turns false right after Play.
        var result = !playing || (Time.time - startTime) < Duration;
        return result;
      }
    }

    public void Position(GlobalTransform start, GlobalTransform end)
    {
      if (!startPointFound.HasValue)
      {
        startPointFound = start;
      }

      if (instance != null)
      {
        if (path != null)
        {
          path.StartTransform = start;
          path.EndTransform = end;
          // Time since Play picks the point on the path between the current endpoints.
          path.GetTransformAtTime(Time.time - startTime)
              .ApplyToTransform(instance.transform);
        }
        else
        {
          end.ApplyToTransform(instance.transform);
        }
      }
    }

    public void Complete()
    {
      if (terminated) return;

      destroy(path);
      if (instance != null)
      {
        var component = instance.GetComponent<Animator>();
        if (component != null)
        {
          // An animated instance is left to its Animator's Complete trigger instead of being
          // destroyed.
          component.SetTrigger("Complete");
        }
        else
        {
          destroy(instance);
        }
      }
      completed = true;
    }

    public void Play()
    {
      if(terminated) return;
      if (completed)
      {
        Debug.LogErrorFormat("Projectile {0} is trying to play but was completed already; this will result in missing vfx.", prefab != null ? prefab.name : "with null prefab");
        return;
      }
      startTime = Time.time;
      playing = true;

      if (prefab != null)
      {
        instance = GameObjectUtil.Instantiate(prefab);

        // The source-to-target path is in the instance's PathSource.
        var component = instance.GetComponent<PathSource>();
        if (component != null)
        {
          // We need to copy the path to the instance to edit it.
          path = GameObjectUtil.Instantiate(component.GetPath());

          // Calculate how long this will take.
          Duration = path.GetDuration();
        }

        if (startPointFound.HasValue)
        {
          startPointFound.Value.ApplyToTransform(instance.transform);
        }

        // Initialize the projectile instance with audio info.
        // (This has to be a forced GetComponent because the module only sometimes exists.) 
        if (!string.IsNullOrEmpty(audioItemID))
        {
          var module = GameObjectUtil.GetComponentForced<AbilityAudioModule>(instance);
          module.Initialize(audioItemID, CardVOAudioType.AbilityProjectile);
        }
      }
    }

    public void Terminate()
    {
      terminated = true;

      destroy(path);
      destroy(instance);
    }

    private static void destroy(Component component)
    {
      // Destroys the whole GameObject that holds the component, not just the component.
      if(component != null) UnityEngine.Object.Destroy(component.gameObject);
    }

    private static void destroy(UnityEngine.Object gameObject)
    {
      if (gameObject != null) UnityEngine.Object.Destroy(gameObject);
    }
  }
}
