/*
 * Abstract text and colour, set by the switchbox label and items.
 */
using UnityEngine;

namespace Assets.Core.Scripts.Ui
{
    public abstract class CommonText : MonoBehaviour
    {
        public abstract string Text { get; set; }
        public abstract Color Color { get; set; }
    }
}
