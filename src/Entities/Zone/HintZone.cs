/*
 * Shows the assigned WorldMessage with this zone's text, anchored at the zone, when a collider
 * carrying a HumanController enters the trigger. It hides the message when such a collider leaves.
 */
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.Entities.Zone
{
    public class HintZone : MonoBehaviour
    {
        public string Text;
        [SerializeField] private WorldMessage message;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.GetComponent<HumanController>()) return;

            message.Text = Text;
            message.PositionInWorld = transform;
            message.Show(true);
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<HumanController>())
            {
                message.Hide(true);
            }
        }
    }
}
