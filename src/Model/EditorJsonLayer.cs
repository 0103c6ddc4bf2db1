/*
 * Serves JSON from a TextAsset assigned in the Unity inspector as a read-only JsonIoLayer: Read
 * returns the asset's text, while Write and Delete always throw InvalidOperationException.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class EditorJsonLayer : MonoBehaviour, JsonIoLayer
    {
        [SerializeField] public TextAsset Asset;

        public string Read()
        {
            return Asset.text;
        }

        public void Write(string json)
        {
            throw new System.InvalidOperationException("You do not have permission to modify this file.");
        }

        public void Delete()
        {
            throw new System.InvalidOperationException("You do not have permission to modify this file.");
        }
    }
}
