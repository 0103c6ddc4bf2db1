/*
 * Stores a JSON string in Unity PlayerPrefs under the configured Key.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class PreferenceJsonLayer : MonoBehaviour, JsonIoLayer
    {
        [SerializeField] public string Key;

        public string Read()
        {
            return PlayerPrefs.GetString(Key);
        }

        public void Write(string json)
        {
            PlayerPrefs.SetString(Key, json);
            // Save writes preferences to storage right away instead of waiting for the application
            // to quit.
            PlayerPrefs.Save();
        }

        public void Delete()
        {
            PlayerPrefs.DeleteKey(Key);
        }
    }
}
