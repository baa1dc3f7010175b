using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;

namespace phoenix.login
{
    /// <summary>
    /// A root object that contains information that should persist between scenes.
    /// </summary>
    public class AppPersistenceObject : MonoBehaviour 
    {
        // Data that exists for the duration of the application
        public DataComposition AppPersistentData { get; private set; }

        void Awake()
        {
            // Unity keeps only root objects across loads, hence the root check below.
            DontDestroyOnLoad(gameObject);
            // Each Awake starts with an empty composition.
            AppPersistentData = new DataComposition();

            if (transform.parent != null)
            {
                Debug.LogError("AppPersistenceObject only works on root transforms");
            }
        }

        public T AddComponentIfMissing<T>() where T : Component
        {
            return GameObjectUtil.GetComponentForced<T>(gameObject);
        }
    }
}
