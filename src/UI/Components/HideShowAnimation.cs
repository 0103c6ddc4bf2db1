/*
 * Turns one tween into a reusable show/hide pair whose end states can also be reached at once.
 */
using DG.Tweening;

namespace Assets.Scripts.UI.Components
{
    // Plays a paused, reusable tween forwards to show and backwards to hide.
    public class HideShowAnimation : IHideShowAnimation
    {
        private readonly Tween tween;

        public HideShowAnimation(Tween tween)
        {
            this.tween = tween;
            // Without this the tween would be killed on completion and could not be replayed
            // backwards.
            tween.SetAutoKill(false);
            tween.Pause();
        }

        public void Show(bool animate)
        {
            tween.PlayForward();
            if (!animate) tween.Complete();
        }

        public void Hide(bool animate)
        {
            tween.PlayBackwards();
            // Goto(0) jumps to the start and leaves the tween paused.
            if (!animate) tween.Goto(0);
        }
    }
}
