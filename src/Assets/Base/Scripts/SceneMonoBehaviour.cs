using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Base.Scripts
{
    // Calls AllScenesLoaded once the scenes loaded along with this one (additively) are all in:
    // after the first frame in which no further scene finished loading.
    public abstract class SceneMonoBehaviour : MonoBehaviour
    {
        private int loadedScenes;

        protected virtual void Awake()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            StartCoroutine(WaitForScenes());
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            loadedScenes++;
        }

        private IEnumerator WaitForScenes()
        {
            int seen;
            do
            {
                seen = loadedScenes;
                yield return null;
            } while (seen != loadedScenes);

            SceneManager.sceneLoaded -= OnSceneLoaded;
            AllScenesLoaded();
        }

        protected abstract void AllScenesLoaded();
    }
}
