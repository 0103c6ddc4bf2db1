using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using UnityEngine;

namespace Assets.Scripts.Builder.Ui
{
    public class SelectDialog : MonoBehaviour
    {
        private IEnumerable<object> items = Enumerable.Empty<object>();

        public event Action<object> OnSelected = item => { };

        public IEnumerable<object> Value
        {
            get => items;
            set
            {
                items = value;
                transform.DestroyChildren();
                foreach (var item in items)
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
