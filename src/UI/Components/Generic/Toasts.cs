/*
 * Toasts keeps the most recently awakened instance in a static Instance, and other code reaches
 * its Left group through it. ToastGroup.Show creates a toast from the prefab under the group's
 * transform and fills its three texts. It then starts a coroutine on the group that destroys the
 * toast's GameObject after the given seconds.
 */
using System.Collections;
using Assets.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components.Generic
{
    [RequireComponent(typeof(Canvas))]
    public class Toasts : MonoBehaviour
    {
        public static Toasts Instance { get; private set; }

        public ToastGroup Left;

        private void Awake()
        {
            Instance = this;
        }
    }

    public class ToastGroup : MonoBehaviour
    {
        [SerializeField] private Toast toastPrefab;

        public void Show(string icon, string title, string message, float seconds)
        {
            var toast = transform.InstantiateChild(toastPrefab);
            toast.Icon.text = icon;
            toast.Title.text = title;
            toast.Message.text = message;
            StartCoroutine(dismiss(toast, seconds));
        }

        private IEnumerator dismiss(Toast toast, float seconds)
        {
            // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the toast stays up.
            yield return new WaitForSeconds(seconds);
            Destroy(toast.gameObject);
        }
    }

    public class Toast : MonoBehaviour
    {
        public Text Icon;
        public Text Title;
        public Text Message;
    }
}
