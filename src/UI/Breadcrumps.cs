/*
 * Shows a breadcrumb trail as a row of uppercase text objects and binds it to a sequence of
 * strings. Assigning Value stores the sequence, rebuilds the children and then raises
 * OnValueChanged.
 */
using Assets.Core.Extensions;
using Assets.Core.Scripts.Ui.Binding;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class Breadcrumps : MonoBehaviour, UiBinding<IEnumerable<string>>
    {
        public Text BoldText;
        public Text NormalText;

        private IEnumerable<string> _value;

        public void Build(IEnumerable<string> breadcrumps)
        {
            // Old children are removed first so that repeated builds replace the trail instead of
            // adding to it.
            transform.DestroyChildren();
            // The first group of the split uses the bold template, and each item in the second
            // group uses the normal template with a " / " separator in front.
            var p = breadcrumps.PartitionByIndex(1);
            foreach (var bolded in p.Item1)
            {
                var text = transform.InstantiateChild(BoldText);
                text.text = bolded.ToUpper();
            }
            foreach (var normal in p.Item2)
            {
                var text = transform.InstantiateChild(NormalText);
                text.text = " / " + normal.ToUpper();
            }
        }

        /// <summary>
        /// Starts with an empty handler, so invoking it does nothing when no subscriber is
        /// attached.
        /// </summary>
        public event Action<IEnumerable<string>> OnValueChanged = (IEnumerable<string> enumerable) => { };
        public IEnumerable<string> Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                Build(value);
                OnValueChanged?.Invoke(value);
            }
        }
    }
}
