using UnityEngine;

namespace phoenix.match.animation.effects
{
    /// An effect playing in the scene (or none, when its object is null). It blocks while its BlockingAnimation
    /// blocks, hides the entity it plays on meanwhile, and is complete once its object is gone or inactive.
    public class EffectObject
    {
        public readonly GameObject gameObject;
        private readonly BlockingAnimation blocker;

        public EffectObject(GameObject gameObject)
        {
            this.gameObject = gameObject;
            // The BlockingAnimation is read once, here, from the effect's own object.
            this.blocker = gameObject != null ? gameObject.GetComponent<BlockingAnimation>() : null;
        }

        public bool Complete
        {
            // A destroyed or inactive object counts as complete.
            get { return gameObject == null || !gameObject.activeInHierarchy; }
        }

        public bool Blocking
        {
            // Never blocks once complete, whatever the BlockingAnimation says.
            get { return !Complete && blocker != null && blocker.Blocking; }
        }

        public bool Hidden
        {
            // The entity stays hidden exactly while the effect blocks.
            get { return Blocking; }
        }

        public void Destroy()
        {
            // Does nothing when there is no object.
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
            }
        }
    }
}
