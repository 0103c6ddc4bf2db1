/*
 * Builds the options menu. Awake registers an Options navigation node with five child nodes, adds
 * a NavLink to this panel and to each sub-panel, hides the sub-panels, wires each button to
 * navigate to its node, and finally hides the menu itself. The remove-ads button is shown only
 * while a RemoveAdsProduct exists in the scene and reports itself available, and it is refreshed
 * after a purchase and each time the menu is enabled.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Core.Extensions;
using Assets.Scripts.UI.Navigation;
using Assets.Scripts.Ads;

namespace Assets.Scripts.UI
{
    public class OptionsUi : MonoBehaviour
    {
        public GameObject Constrols;
        public GameObject Video;
        public GameObject Audio;
        public GameObject GamePlay;
        public GameObject Reset;

        public ButtonUi ConstrolsButton;
        public ButtonUi VideoButton;
        public ButtonUi AudioButton;
        public ButtonUi GamePlayButton;
        public ButtonUi ResetButton;
        public ButtonUi RemoveAdsButton;

        RemoveAdsProduct removeAds;

        void Awake()
        {
            removeAds = FindObjectOfType<RemoveAdsProduct>();

            var navigation = NavManager.Instance;

            navigation.AddNode("Options", null);
            navigation.AddNode("Controls", "Options");
            navigation.AddNode("Video", "Options");
            navigation.AddNode("Audio", "Options");
            navigation.AddNode("HUD", "Options");
            navigation.AddNode("Reset", "Options");

            gameObject.AddComponent<NavLink>().Register("Options", null);

            Constrols.AddComponent<NavLink>().Register("Controls", null);
            Constrols.SetActive(false);

            Video.AddComponent<NavLink>().Register("Video", null);
            Video.SetActive(false);

            Audio.AddComponent<NavLink>().Register("Audio", null);
            Audio.SetActive(false);

            // The gameplay panel is reached through the node named HUD, which is also the node
            // GamePlayButton navigates to below.
            GamePlay.AddComponent<NavLink>().Register("HUD", null);
            GamePlay.SetActive(false);

            Reset.AddComponent<NavLink>().Register("Reset", null);
            Reset.SetActive(false);

            ConstrolsButton.OnSelected += delegate 
            {
                navigation.Navigate("Controls");
            };

            VideoButton.OnSelected += delegate 
            {
                navigation.Navigate("Video");
            };

            AudioButton.OnSelected += delegate
            {
                navigation.Navigate("Audio");
            };

            GamePlayButton.OnSelected += delegate 
            {
                navigation.Navigate("HUD");
            };

            ResetButton.OnSelected += delegate
            {
                navigation.Navigate("Reset");
            };

            // Without a product in the scene, no purchase handler is attached and the remove-ads
            // button is never wired up.
            if (removeAds != null)
            {
                removeAds.OnProductPurchased += updateRemoveAdsButton;

                RemoveAdsButton.OnSelected += delegate 
                {
                    removeAds.Purchase();
                };

                // Sets the button's visibility straight away, before any purchase event has fired.
                updateRemoveAdsButton();
            }

            // The menu is deactivated only after all registration above has run, so it starts
            // hidden until navigation shows it.
            gameObject.SetActive(false);
        }

        void OnEnable()
        {
            // Rechecks availability each time the menu is enabled, in case it changed while the
            // menu was hidden.
            updateRemoveAdsButton();
        }

        void updateRemoveAdsButton()
        {
            // The null-conditional comparison gives false when removeAds is null, so this can run
            // with no product and the button stays hidden.
            RemoveAdsButton.gameObject.SetActive(removeAds?.IsAvailable == true);
        }

        void OnDestroy()
        {
            if (removeAds != null)
            {
                // Unsubscribes so that a later purchase does not call into this destroyed
                // component.
                removeAds.OnProductPurchased -= updateRemoveAdsButton;
            }
        }
    }
}
