/*
 * Sets the Canvas plane distance from the screen height, both when the component is enabled and
 * when its rect dimensions change.
 */
namespace Assets.Scripts.UI
{
    using global::UnityEngine;

    [RequireComponent(typeof(Canvas))]
    public class PlaneDistanceFixer : MonoBehaviour
    {
        void OnEnable()
        {
            this.fixPlaneDistance();
        }

        void OnRectTransformDimensionsChange()
        {
            this.fixPlaneDistance();
        }

        private void fixPlaneDistance()
        {
            var canvas = this.GetComponent<Canvas>();
            var screen = new Vector2(Screen.width, Screen.height);
            // Example: a screen 1080 pixels high gives a plane distance of 5.4.
            canvas.planeDistance = screen.y / 200;
        }
    }
}
