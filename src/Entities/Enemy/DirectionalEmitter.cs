/*
 * Hooks into the sibling Emitter and gives each emitted object a TransformMoveable with the
 * configured Speed, and sets its Controller's Direction.
 */
using Assets.Scripts.Entities.Player;
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
    [RequireComponent(typeof(Emitter))]
    public class DirectionalEmitter : MonoBehaviour
    {
        public Vector3 Direction;
        public float Speed;
        
        void Start()
        {
            GetComponent<Emitter>().OnEmitted += Initialize;
        }

        private void Initialize(Transform emitted)
        {
            if (emitted.GetComponent<TransformMoveable>() == null) // a pooled instance has it from its first emission
                emitted.gameObject.AddComponent<TransformMoveable>();
            // The prefab must carry a Controller, otherwise this line throws on a null component.
            emitted.GetComponent<Controller>().Direction = Direction;
            emitted.GetComponent<TransformMoveable>().Speed = Speed;
        }
    }
}
