/*
 * On each left mouse press, casts a ray from the main camera through the cursor and raises OnTouch
 * with the hit point; misses are ignored.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.debug
{
    public class TouchInWorld : MonoBehaviour
    {
        public event Action<Vector3> OnTouch;

        private void Update()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) OnTouch?.Invoke(hit.point);
        }
    }
}
