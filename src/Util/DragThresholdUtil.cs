/*
 * Scales the event system's pixel drag threshold by screen dpi over 160, once at startup.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Util
{
    public class DragThresholdUtil : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            Int32 defaultValue = EventSystem.current.pixelDragThreshold;

            // Max keeps the default when dpi is below 160 or reported as zero; a default of 10 at
            // 320 dpi gives 20.
            EventSystem.current.pixelDragThreshold =
                Mathf.Max(defaultValue, (Int32)(defaultValue * Screen.dpi / 160f));
        }
    }
}
