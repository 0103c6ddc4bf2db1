/*
 * Shows one button per item, labelled by its ToString, plus Cancel. Any button destroys the
 * dialog, and item buttons then raise OnSelected with their item.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Extensions;
using UnityEngine;

namespace Assets.Scripts.Builder.Ui
{
    public class SelectDialog : MonoBehaviour
    {
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<object> OnSelected = item => { };

        public IEnumerable<object> Value
        {
            set
            {
                transform.DestroyChildren();
                foreach (var item in value)
                {
                    UiElements.AddButton(transform, item.ToString(), () => {
                        Destroy(gameObject);
                        OnSelected(item);
                    });
                }
                UiElements.AddButton(transform, "Cancel", () => Destroy(gameObject));
            }
        }
    }
}
