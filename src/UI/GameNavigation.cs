/*
 * Keeps the shared navigation UI in step with NavManager. On each navigation change it shows the
 * target NavLink's object and runs its callback, toggles GoBack by path depth, rebuilds the
 * Breadcrumps, and shows a snapshot background while the path is non-empty.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class GameNavigation : MonoBehaviour
    {
        public Breadcrumps Breadcrumps;
        public RawImage Background;
        public ButtonUi GoBack;
        /// <summary>
        /// The number of path chunks at which GoBack appears; with the default of 1, any non-root
        /// path shows it and the empty root path hides it.
        /// </summary>
        public int GoBackNesting = 1;

        private void Awake()
        {
            NavManager navigation = NavManager.Instance;
            navigation.OnNavigationChange += NavChange;

            GoBack.OnSelected += () => navigation.NavigateBack();
            GoBack.gameObject.SetActive(false);

            Background.enabled = false;

            if (Debug.isDebugBuild)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Debug Console", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
        }

        private void NavChange(NavLink navlink, IEnumerable<string> chunks)
        {
            // Unity's bool conversion is false for a null or destroyed link.
            if (navlink)
            {
                navlink.gameObject.SetActive(true);
                navlink.callback?.Invoke();
            }

            GoBack.gameObject.SetActive(chunks.Count() >= GoBackNesting);

            if (chunks.Any())
            {
                Camera cam = CameraManager.Instance.Cameras[0];
                Camera cloneCam = Instantiate(cam);
                // The camera clone lives until the snapshot callback destroys it.
                cam.GetComponent<EffectSnapshot>().Render(texture =>
                {
                    Background.enabled = true;
                    Background.texture = texture;
                    Destroy(cloneCam.gameObject);
                });
            }
            else
            {
                Background.enabled = false;
            }

            Breadcrumps.Build(chunks);
        }
    }
}
