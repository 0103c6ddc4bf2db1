/*
 * Builds one medal icon per campaign medal at the end of a level and picks how each appears by
 * comparing the level's per-medal time thresholds with the previous and current times. Medals the
 * previous time already earned appear at once. Medals only the current time earns get a staggered
 * AnimateMedal coroutine that reveals the icon and plays its sound. The background is enabled only
 * if any medal is shown.
 */
using System.Collections;
using Assets.Core.Extensions;
using Assets.Scripts.Model;
using Assets.Scripts.Sounds;
using Assets.Scripts.UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components {
    [RequireComponent(typeof(GridLayoutGroup))]
    public class Medals : MonoBehaviour {
        public Transform MedalBackground;
        public Transform MedalPrefab;

        public void Show(float previousTime, float currentTime) {
            var cm = Singleton<DataLayer>.Instance.CampaignManager;
            var medals = cm.Campaign.byName(LevelLoader.LoadedLevel).Medals;
            var campaignMedals = cm.Campaign.Medals;
            int showCounter = 0;
            bool show = false;
            int showedMedals = 0;

            foreach (var medal in campaignMedals) {
                var instance = transform.InstantiateChild(MedalPrefab);
                var script = instance.GetComponentInChildren<MedalAnimation>();
                script.Init(medal.Value);
                // A time at or under the threshold earns the medal, so a threshold met by the
                // previous time means the medal was already held.
                if (medals[medal.Key] >= previousTime) {
                    show = true;
                    script.Show(false);
                } else if (medals[medal.Key] >= currentTime) {
                    show = true;
                    // Only animated medals advance showCounter, giving delays of 0.5s, 1s and so
                    // on; pitch follows the position among all medals, e.g. the first is 0.6 and
                    // the third 0.8.
                    StartCoroutine(AnimateMedal(script, ++showCounter * 0.5f, 0.8f + (showedMedals - 2) * 0.1f));
                }
                showedMedals++;
            }
            MedalBackground.gameObject.SetActive(show);
        }

        private IEnumerator AnimateMedal(MedalAnimation medal, float delay, float pitch) {
            yield return new WaitForSeconds(delay);
            medal.Show(true);
            var audioSource = medal.GetComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = Singleton<SoundManager>.Instance.UiGroup;
            audioSource.pitch = pitch;
            audioSource.Play();
        }
    }
}
