/*
 * Shows the campaign chapters as cards, plus a Continue button. Awake registers the "Chapters"
 * navigation target and hides the panel. It also wires Continue to load the continue level as a
 * campaign game with the saved race player settings, and shows Continue only when such a level
 * exists. Start builds one card per chapter, using the thumbnail of the chapter's first level, its
 * unlock state and its medal. A successful selection navigates to the chapter's name and plays the
 * button sound. OnEnable gives the backdrop its own material and resets its hue.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Navigation;
using Assets.Scripts.Sounds;
using System.Collections.Generic;
using System.Linq;
using System.Extensions;
using Assets.Scripts.UI.Components;


namespace Assets.Scripts.UI
{
    public class Chapters : LevelPreview
    {
        [SerializeField]
        RectTransform cardContainer;
        [SerializeField]
        ButtonUi Continue;

        public RawImage RawImage;

        NavManager navigation;
        CampaignManager campaignManager;
        Material backdropMaterial;

        void Awake()
        {
            campaignManager = Singleton<DataLayer>.Instance.CampaignManager;
            navigation = NavManager.Instance;

            var navLink = gameObject.AddComponent<NavLink>();
            navLink.Register("Chapters", null);

            gameObject.SetActive(false);

            Continue.OnSelected += () =>
            {
                Singleton<LevelLoader>.Instance.LoadLevel(campaignManager.ContinueLevel, new GameplaySettings(GameplayType.Campaign, Singleton<DataLayer>.Instance.SettingsDataManager.Value.PlayerSettings[LevelType.Race]));
            };
            Continue.gameObject.SetActive(campaignManager.ContinueLevel != null);
        }

        /// <summary>
        /// Start empties this once the chapter cards have been created.
        /// </summary>
        public Dictionary<string, ChapterResults> animateChanges = new Dictionary<string, ChapterResults>();

        void Start()
        {
            createChapters();
            animateChanges.Clear();
        }

        void createChapters()
        {
            foreach (var campaignChapter in campaignManager.Campaign.Chapters)
            {
                var newObject = createCard(cardContainer);
                var unlocked = campaignManager.Progress.getChapter(campaignChapter.Name).Unlocked;
                var medalType = campaignManager.Progress.getChapter(campaignChapter.Name).Medal;
                // A chapter whose medal is MedalType.None passes null, so no medal is shown on its
                // card.
                createChapterCard(unlocked, medalType == MedalType.None ? null : Singleton<DataLayer>.Instance.CampaignManager.Campaign.Medals[medalType], newObject, campaignChapter);

                newObject.OnLevelSelected += (success) =>
                {
                    if (success)
                    {
                        navigation.Navigate(campaignChapter.Name);
                        Singleton<SoundManager>.Instance.UIButton();
                    }
                };
            }
        }

        void createChapterCard(bool unlocked, Medal medal, LevelCard card, CampaignChapter campaignChapter)
        {
            var image = new Texture2D(2, 2);
            image.LoadImage(Singleton<DataLayer>.Instance.LevelsData.LoadLevel(campaignChapter.Levels.First().Name).Thumbnail);
            card.Setup(image, campaignChapter.Name.ToUpper());

            if (unlocked)
            {
                // Only unlocked chapters get the unlock animation, wired to the Unlocked flag of
                // that chapter's campaign progress.
                card.Unlock(gainUnlock(progress => progress.Campaign.getChapter(campaignChapter.Name).Unlocked, (progress, b) => progress.Campaign.getChapter(campaignChapter.Name).Unlocked = b));
            }

            if (medal != null)
            {
                // The medal animation uses the chapter's Medal progress entry in the same getter
                // and setter form.
                card.ShowMedal(gainUnlock(progress => progress.Campaign.getChapter(campaignChapter.Name).Medal, (progress, b) => progress.Campaign.getChapter(campaignChapter.Name).Medal = b), medal);
            }
        }

        void OnEnable()
        {
            // The material is copied only once, so setting _HueAmount changes this backdrop and
            // not other graphics that share the original material.
            if (backdropMaterial == null) RawImage.material = backdropMaterial = Instantiate(RawImage.material);
            RawImage.material.SetFloat("_HueAmount", 0f);
        }
    }

}
