/*
 * Show or hide, animated, or at once when animate is false.
 */
namespace Assets.Scripts.UI.Components
{
    public interface IHideShowAnimation
    {
        void Show(bool animate);

        void Hide(bool animate);
    }
}
