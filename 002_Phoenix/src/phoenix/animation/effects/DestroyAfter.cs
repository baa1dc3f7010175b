using UnityEngine;

namespace phoenix.animation.effects
{
    /// An effect that removes its GameObject once it has played for its seconds.
    public class DestroyAfter : MonoBehaviour
    {
        [SerializeField]
        private float seconds = 1f;

        private float elapsed;

        private void Update()
        {
            elapsed += Time.deltaTime;
            if (elapsed >= seconds)
            {
                Destroy(gameObject);
            }
        }
    }
}
