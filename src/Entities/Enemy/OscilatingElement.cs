/*
 * Lowers the object by Offset, then tweens it endlessly up and down across twice Offset. The
 * motion starts after Delay.
 */
using Assets.Core.Extensions;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
    public class OscilatingElement : MonoBehaviour
    {
        public float Offset;
        public float Delay;
        public float Time;
        
        void Start()
        {
            transform.AddY(-Offset);
            // With y 5 and Offset 1, the object swings between 4 and 6.
            transform.DOMoveY(transform.position.y + Offset * 2, Time)
                .SetEase(Ease.InOutCubic)
                .SetLoops(-1, LoopType.Yoyo)
                .SetDelay(Delay);
        }
    }
}
