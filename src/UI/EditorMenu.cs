/*
 * Loads the Settings scene additively alongside this one and reacts to every navigation change.
 * When no navigation chunks remain, the editor UI and toast canvas are shown and time runs;
 * otherwise time is paused and both are hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
using UnityEngine.UI;
using Assets.Scripts.UI.Components.Generic;
using Assets.Scripts.UI.Navigation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.UI 
{
    public class EditorMenu : MonoBehaviour
    {
        [SerializeField]
        GameObject Ui;

        void Awake()
        {
            SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
            NavManager.Instance.OnNavigationChange += NavChange;
        }

        void NavChange(NavLink navlink, IEnumerable<string> chunks)
        {
            // An empty chunk list means no menu page is open: zero chunks gives show true and
            // timeScale 1.
            var show = chunks.Count() == 0;
            Time.timeScale = show ? 1 : 0;
            Ui.SetActive(show);
            Toasts.Instance.gameObject.GetComponent<Canvas>().enabled = show;
        }

        void OnDestroy()
        {
            // Time.timeScale is global, so leaving restores normal speed.
            Time.timeScale = 1;
        }

    }
}
