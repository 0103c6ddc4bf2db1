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

        public string PrefabId { get; private set; }

        public static void ClearCache()
        {
            previews.Clear();
        }

        public static PrefabCard Create(Transform parent, Block placeholder)
        {
            var id = placeholder.ID;
            var button = UiElements.AddButton(parent, "Add " + id, () => BuilderManager.Instance.CreatePrefab(id));
            var card = button.gameObject.AddComponent<PrefabCard>();
            card.PrefabId = id;
            var image = button.gameObject.AddComponent<RawImage>();
            var renderMesh = FindObjectOfType<RenderMesh>();
            if (previews.ContainsKey(id) || !renderMesh)
            {
                image.texture = previews.ContainsKey(id) ? previews[id] : null;
                Destroy(placeholder.gameObject);
                return card;
            }

            renderMesh.Render(new RenderMesh.MeshJob {
                Width = 128,
                Height = 128,
                GameObject = placeholder.gameObject,
                Callback = texture => {
                    previews[id] = texture;
                    if (image) image.texture = texture;
                    Destroy(placeholder.gameObject);
                }
            });
            return card;
        }
    }
}
