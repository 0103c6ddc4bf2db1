/*
 * Polls this object's x scale every frame and raises OnValueChanged when it differs from the
 * stored value. The stored scale starts at 0, so the first nonzero scale is reported once.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Components.Generic
{
    public class CanvasScaleSettings : MonoBehaviour
    {
        public event Action<float> OnValueChanged = scale => { };

        private float scale;

        private void Update()
        {
            if (Mathf.Approximately(scale, transform.localScale.x)) return;
            scale = transform.localScale.x;
            OnValueChanged(scale);
        }
    }
}
