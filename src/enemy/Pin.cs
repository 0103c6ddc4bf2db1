/*
 * On each Repeat, toggles the object's scale between its starting scale and the configured scale,
 * tweening over the inherited delay.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.enemy
{
    class Pin : RepeatingBehavior
    {
        private bool active;
        private Vector3 originalScale;
        public Vector3 scale;
        public Ease easeType = Ease.Linear;

        protected new virtual void Start()
        {
            base.Start();
            // Captured after base.Start, so the starting scale is the one in place when Start
            // runs.
            originalScale = transform.localScale;
        }

        protected override void Repeat()
        {
            // active starts false, so the first call grows to scale and the next returns to the
            // original.
            gameObject.transform.DOScale(active ? originalScale : scale, delay).SetEase(easeType);
            active = !active;
        }
    }
}
