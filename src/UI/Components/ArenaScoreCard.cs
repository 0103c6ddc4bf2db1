/*
 * Score card tinted for one entity and named after its team, which shows and hides by scaling.
 */
using Assets.Base.Scripts;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components {
    public class ArenaScoreCard : MonoBehaviour, IHideShowAnimation {
        public TextMeshProUGUI Text;
        public Transform Player;
        [SerializeField]
        private Image background;

        private Tween tween;

        public void LinkPlayer(GameEntity entity, Color color) {
            name = entity.Team.ToString();
            background.color = color;
        }

        public void Show(bool animate) {
            scale(true, animate);
        }

        public void Hide(bool animate) {
            scale(false, animate);
        }

        private void scale(bool show, bool animate) {
            // Killing the previous tween stops its OnComplete from later switching the card to an
            // outdated active state.
            tween?.Kill();
            // The tween runs for an animated show, or an animated hide of a visible card; hiding
            // an inactive card just keeps it inactive.
            bool run = animate && (show || gameObject.activeSelf);
            gameObject.SetActive(show || run);
            // An animated show starts from zero scale; every other case starts, or stays, at full
            // scale.
            transform.localScale = show && run ? Vector3.zero : Vector3.one;
            if (!run) return;
            // SetUpdate(true) uses unscaled time, so the tween still plays while Time.timeScale is
            // 0.
            tween = transform.DOScale(show ? Vector3.one : Vector3.zero, 0.3f)
                .SetEase(show ? Ease.OutBack : Ease.InCubic)
                .SetUpdate(true)
                .OnComplete(() => gameObject.SetActive(show));
        }
    }
}
