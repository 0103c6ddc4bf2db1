/*
 * Builds one palette button per prefab placeholder; clicking it asks the builder to create that
 * prefab by ID. The button shows a 128×128 preview that the scene's RenderMesh renders from the
 * placeholder. Previews are cached by ID in a static dictionary that all cards share until
 * ClearCache empties it. The placeholder object is destroyed once its preview is set or skipped.
 */
using System.Collections.Generic;
using Assets.Scripts.LevelEditor;
using Assets.Scripts.Lifecycle;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Builder.Ui
{
    public class PrefabCard : MonoBehaviour
    {
        private static readonly Dictionary<string, Texture2D> previews = new Dictionary<string, Texture2D>();

        public static void ClearCache()
        {
            previews.Clear();
        }

        public static void Create(Transform parent, Block placeholder)
        {
            var id = placeholder.ID;
            var button = UiElements.AddButton(parent, "Add " + id, () => BuilderManager.Instance.CreatePrefab(id));
            var image = button.gameObject.AddComponent<RawImage>();
            var renderMesh = FindObjectOfType<RenderMesh>();
            // A cached preview is reused without rendering. With no RenderMesh in the scene and
            // nothing cached, preview stays null and the button shows no texture.
            if (previews.TryGetValue(id, out var preview) || !renderMesh)
            {
                image.texture = preview;
                Destroy(placeholder.gameObject);
                return;
            }

            renderMesh.Render(new RenderMesh.MeshJob {
                Width = 128,
                Height = 128,
                GameObject = placeholder.gameObject,
                Callback = texture => {
                    previews[id] = texture;
                    // The card may be destroyed before the render callback runs, so the image is
                    // checked first; the cache is filled either way.
                    if (image) image.texture = texture;
                    Destroy(placeholder.gameObject);
                }
            });
        }
    }
}
