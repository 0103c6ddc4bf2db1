/*
 * Turns on the assigned Cloth component when this object wakes.
 */
using UnityEngine;

namespace Assets.Scripts.Builder
{
    public class WakeUpCloth : MonoBehaviour
    {
        [SerializeField]
        private Cloth Cloth;

        private void Awake()
        {
            Cloth.enabled = true;
        }
    }
}
