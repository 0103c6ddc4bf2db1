/*
 * Pauses gameplay while a menu page is open and resumes it when navigation returns to no chunks,
 * hiding the HUD and toast canvas meanwhile. The Settings scene is loaded additively on wake, and
 * the HUD is looked up by tag in AllScenesLoaded.
 */
using Assets.Scripts.UI.Components.Generic;
using Assets.Scripts.UI.Navigation;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.UI
{
    public class GameMenu : Base.Scripts.SceneMonoBehaviour
    {
        HUD hud;

        protected override void Awake()
        {
            base.Awake();

            SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
            NavManager.Instance.OnNavigationChange += NavChange;
        }

        protected override void AllScenesLoaded()
        {
            // NavChange dereferences hud, so this must run before the first navigation change.
            hud = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();
        }

        void NavChange(NavLink navlink, IEnumerable<string> chunks)
        {
            var show = chunks.Count() == 0;
            Time.timeScale = show ? 1 : 0;
            hud.gameObject.SetActive(show);
            Toasts.Instance.gameObject.GetComponent<Canvas>().enabled = show;
        }

        void OnDestroy()
        {
            // Clears any pause left by an open menu.
            Time.timeScale = 1;
        }
    }
}
