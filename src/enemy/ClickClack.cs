/*
 * A block that tweens to local y 0 when set true, or down by its renderer's height when set false.
 * It animates over one second, and only when the state changes.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.enemy
{
    public class ClickClack : MonoBehaviour
    {
        /// <summary>
        /// Null at the start, so the first setState always animates.
        /// </summary>
        private bool? state;
        
        public void setPosition(Vector3 position)
        {
            transform.position = position;
            transform.localPosition = position;
        }

        public void setState(bool state)
        {
            if (this.state != state)
            {
                // With a renderer 2 units tall, false moves the block to local y -2.
                gameObject.transform.DOLocalMoveY(state 
                        ? 0 
                        : -GetComponent<Renderer>().bounds.size.y, 1)
                    .SetEase(Ease.InOutExpo);
            }

            this.state = state;
        }
    }
}
