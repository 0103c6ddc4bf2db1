/*
 * Fills this object with one PrefabCard per placeholder from the builder's current prefab
 * provider, and checks again on each hierarchy change.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Lifecycle;
using UnityEngine;

namespace Assets.Scripts.Builder.Ui
{
    public class PrefabPalette : MonoBehaviour
    {
        private PrefabProvider provider;

        private void Start()
        {
            var builder = BuilderManager.Instance;
            builder.OnHierarchyChanged += root => Refresh(builder);
            Refresh(builder);
        }

        private void Refresh(BuilderManager builder)
        {
            // Rebuilds only when the provider instance has changed, so ordinary hierarchy edits
            // keep the existing cards.
            if (builder.PrefabProvider == provider)
                return;
            provider = builder.PrefabProvider;
            transform.DestroyChildren();
            foreach (var placeholder in provider.CreateAllPrefab())
                PrefabCard.Create(transform, placeholder);
        }
    }
}
