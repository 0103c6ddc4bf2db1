/*
 * The first instance to run Awake claims the static slot and marks itself to survive scene loads.
 * Until then, Instance falls back to searching the scene and may still return null. Subclasses
 * hide Awake, call base.Awake, and continue only when it returns true.
 */
using UnityEngine;

namespace Assets.Scripts
{
    // One instance per type, kept across scenes; later duplicates destroy themselves.
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<T>();
                return instance;
            }
        }

        protected bool Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return false;
            }

            instance = (T) this;
            DontDestroyOnLoad(gameObject);
            // OnAwake runs only for the surviving instance, after it is stored and marked
            // persistent.
            OnAwake();
            return true;
        }

        protected virtual void OnAwake()
        {
        }
    }
}
