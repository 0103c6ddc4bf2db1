/*
 * Scales a root canvas so that a reference Resolution fits the screen. The factor is the smaller
 * of the width and height ratios, multiplied by the adjustable CanvasScale. It is recomputed on
 * enable, on every Update (in edit mode too), and whenever CanvasScale is set. Disabling the
 * component resets the base factor to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof (Canvas))]
    public class OverlayCanvasScaler : UIBehaviour
    {
        private Canvas canvas;

        private double prevScaleFactor;

        private float prevCanvasScale;

        public Vector2 Resolution;

        private float canvasScale = 1f;

        public float CanvasScale
        {
            get => canvasScale;
            set
            {
                canvasScale = value;
                Handle();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.canvas = GetComponent<Canvas>();
            Handle();
        }

        protected override void OnDisable()
        {
            Scale(1f);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            if ((canvas != null) && canvas.isRootCanvas)
            {
                Vector2 screenSize = new Vector2(Screen.width, Screen.height);
                float widthScale = screenSize.x / Resolution.x;
                float heightScale = screenSize.y / Resolution.y;
                // Example: a 1920x1200 screen with a Resolution of 1280x720 gives a width ratio of
                // 1.5 and a height ratio of about 1.667. The smaller value, 1.5, is used so that
                // the whole reference area fits on screen.
                Scale((widthScale > heightScale) ? heightScale : widthScale);
            }
        }

        protected void Scale(float scaleFactor)
        {
            // The canvas is written only when the base factor or CanvasScale has changed since the
            // last write. The cached values start at 0, so the first call with nonzero factors
            // always writes.
            if ((scaleFactor != prevScaleFactor) || (CanvasScale != prevCanvasScale))
            {
                this.canvas.scaleFactor = scaleFactor * canvasScale;
                prevScaleFactor = scaleFactor;
                prevCanvasScale = CanvasScale;
            }
        }
    }
}
