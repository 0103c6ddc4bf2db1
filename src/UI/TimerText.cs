using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{

    /// <summary>
    /// Allows a unityEngine.UI.Text component to work as a simple timer.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TimerText : MonoBehaviour
    {
        /// <summary>
        /// The time in seconds.
        /// </summary>
        public float time;

        private Text textField;

        public float Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
                textField.text = time.ToString("N0");
            }
        }

        private void Awake()
        {
            textField = this.GetComponent<Text>();
        }
    }
}
