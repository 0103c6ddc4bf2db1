/*
 * Registers the Play menu as a NavLink with Chapters, Arena and Practice children, wires its three
 * buttons to those nodes, then hides itself.
 */
using Assets.Scripts.UI.Navigation;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class PlayMenu : MonoBehaviour
    {
        [SerializeField] private ButtonUi singlePlayerButton;
        [SerializeField] private ButtonUi multiplayerButton;
        [SerializeField] private ButtonUi practiceButton;

        private void Awake()
        {
            var nav = gameObject.AddComponent<NavLink>();
            nav.Register("Play");

            var navigate = NavManager.Instance;
            
            navigate.AddNode("Play");
            navigate.AddNode("Chapters", "Play");
            navigate.AddNode("Arena", "Play");
            navigate.AddNode("Practice", "Play");

            singlePlayerButton.OnSelected += () => navigate.Navigate("Chapters");
            multiplayerButton.OnSelected += () => navigate.Navigate("Arena");
            practiceButton.OnSelected += () => navigate.Navigate("Practice");

            // The menu is hidden once setup is done; GameNavigation.NavChange reactivates a
            // NavLink's object when navigation reaches it.
            gameObject.SetActive(false);
        }
    }
}
