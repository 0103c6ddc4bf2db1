/*
 * Builds a debug panel at startup from copies of a button prefab, each wired to a cheat. The
 * cheats end the level as a win or a fail, load the sandbox, nudge the level timer, toggle
 * tap-to-teleport or invincibility on the tagged actor, and close the panel. Buttons that need the
 * level are hidden when no LevelStrategy sits on the object tagged "Lifecycle". It also binds the
 * first player's type to the input preview.
 */
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Logic;
using Assets.Scripts.Model;
using Assets.Scripts.Player;
using Assets.Scripts.debug;
using Assets.Shared.Scripts;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Core.Extensions;

namespace Assets.Scripts.UI.Components {
    public class DebugConsole : MonoBehaviour {
        [SerializeField]
        private Button ButtonPrfab;
        [SerializeField]
        private InputPreview inputPreview;

        private void Start() {
            var FinishBtn = createButton("Finish");
            var FailBtn = createButton("Fail");
            var ArenaBtn = createButton("Arena");
            var SandboxBtn = createButton("Sandbox");
            var AddBtn = createButton("10");
            var SubBtn = createButton("-10");
            var AddBtn2 = createButton("1");
            var SubBtn2 = createButton("-1");
            var Teleport = createButton("Teleport");
            var Invincible = createButton("Invincible");
            var closeBtn = createButton("x");
            // FindGameObjectWithTag returns null when nothing carries the tag, so the
            // null-conditional leaves lifecycle null instead of throwing.
            var lifecycle = GameObject.FindGameObjectWithTag("Lifecycle")?.GetComponent<LevelStrategy>();
            // The listeners below are still registered and capture a possibly null lifecycle, so
            // they rely on these buttons being inactive and never clicked.
            if(!lifecycle) {
                FinishBtn.gameObject.SetActive(false);
                FailBtn.gameObject.SetActive(false);
                AddBtn.gameObject.SetActive(false);
                SubBtn.gameObject.SetActive(false);
                AddBtn2.gameObject.SetActive(false);
                SubBtn2.gameObject.SetActive(false);
            }

            FinishBtn.onClick.AddListener(() => lifecycle.EndStrategy(State.Win));
            FailBtn.onClick.AddListener(() => lifecycle.EndStrategy(State.Failed));
            ArenaBtn.onClick.AddListener(() => {
                var campaignManager = Singleton<DataLayer>.Instance.CampaignManager;
            });
            SandboxBtn.onClick.AddListener(() => {
                Singleton<LevelLoader>.Instance.LoadLevel("Sandbox", new GameplaySettings(GameplayType.None, PlayerType.P1)); 
            });
            // The Timer is looked up on the same object as the LevelStrategy at click time, and
            // each button shifts its Time by the amount shown on its label.
            AddBtn.onClick.AddListener(() => lifecycle.GetComponent<Shared.Scripts.Timer>().Time += 10);
            SubBtn.onClick.AddListener(() => lifecycle.GetComponent<Shared.Scripts.Timer>().Time -= 10);
            AddBtn2.onClick.AddListener(() => lifecycle.GetComponent<Shared.Scripts.Timer>().Time += 1);
            SubBtn2.onClick.AddListener(() => lifecycle.GetComponent<Shared.Scripts.Timer>().Time -= 1);
            // Destroys the whole root hierarchy, not just this panel.
            closeBtn.onClick.AddListener(() => Destroy(transform.root.gameObject));
            Teleport.onClick.AddListener(() => {
                Ball player = GameObject.FindGameObjectWithTag("Actor").GetComponent<Ball>();
                
                // Each click toggles the component. DestroyImmediate is used so that the label
                // check below already sees it gone in the same click, whereas Destroy would only
                // remove it at the end of the frame.
                if(player.GetComponent<TouchInWorld>()) {
                    Object.DestroyImmediate(player.GetComponent<TouchInWorld>());
                } else {
                    player.gameObject.AddComponent<TouchInWorld>().OnTouch += position => {
                        // Lifts the ball by half its collider's bounds along z so it lands at the
                        // touched point instead of sinking into it.
                        player.transform.position = position + Vector3.up * player.GetComponent<Collider>().bounds.size.z/2;
                    };
                }

                // The label reflects the state after the toggle, not before it.
                Teleport.GetComponentInChildren<Text>().text = $"Teleport [{(!player.GetComponent<TouchInWorld>() ? "off" : "on")}]";
            });
            Invincible.onClick.AddListener(() => {
                var player = GameObject.FindGameObjectWithTag("Actor").GetComponent<Ball>();
                var shatter = player.GetComponent<BallShatterManager>();
                shatter.Invincible = !shatter.Invincible;
                Invincible.GetComponentInChildren<Text>().text = $"Invincible [{(!shatter.Invincible ? "off" : "on")}]";
            });

            // The getter reads the PlayerType of the first entry in AllPlayers each time the
            // binding evaluates it.
            new PropertyBinding<PlayerType>( () => Singleton<DataLayer>.Instance.Players.AllPlayers.First().Value.PlayerType ).BindProperty(inputPreview);
        }

        /// <summary>
        /// Clones the prefab under this transform and shows the label in upper case.
        /// </summary>
        private Button createButton(string text) {
            var Btn = transform.InstantiateChild(ButtonPrfab);
            Btn.GetComponentInChildren<Text>().text = text.ToUpper();
            return Btn;
        }
    }
}
