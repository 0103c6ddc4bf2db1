/*
 * On start, reloads every stored level and rewrites each of its block groups. Each group is built
 * into a temporary object that keeps its saved GUIDs, serialized back to a tree, and then
 * destroyed. The level is saved once all of its groups are rewritten.
 */
using System.Linq;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Navigation;
using UnityEngine;

namespace Assets.Scripts.Builder
{
    public class ResaveAllLevels : MonoBehaviour
    {
        private void Start()
        {
            var dataLayer = Singleton<DataLayer>.Instance;

            foreach (var level in 
                dataLayer.LevelsData.Levels
                .Select(name => dataLayer.LevelsData.LoadLevel(name)))
            {
                // Iterates a copy because the loop assigns into level.BlockGroups.
                foreach (var groups in level.BlockGroups.ToDictionary(pair => pair.Key, pair => pair.Value))
                {
                    var materialProvider = new MaterialProvider(level);
                    var guidManager = new BlockGuidManager();
                    var mapDeserializer = new MapDeserializer(materialProvider, guidManager);
                    var serializer = new MapSerializer(guidManager);
                    // Groups rebuilt later in the loop expand references against entries that were
                    // already replaced.
                    var deserializedGameObject = mapDeserializer.BuildLevel(level.BlockGroups, groups.Value, null, RegisterStrategy.WithSameIds);
                    var treeNode = serializer.GetNodes(deserializedGameObject);
                    DestroyImmediate(deserializedGameObject);

                    level.BlockGroups[groups.Key] = treeNode;
                }

                dataLayer.LevelsData.SaveLevel(level.Name, level);
            }
        }
    }
}
