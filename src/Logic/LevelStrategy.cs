/*
 * Base for level logic that takes the shared state machine when Prepare is entered, and is later
 * told whether the level failed or was won.
 */
using Stateless;
using UnityEngine;

namespace Assets.Scripts.Logic
{
    public abstract class LevelStrategy : MonoBehaviour
    {
        protected StateMachine<State, Trigger> stateMachine;

        public virtual void StartStrategy()
        {
            stateMachine = GetComponent<LifecycleStateMachine>().machine;
        }

        public virtual void EndStrategy(State reason)
        {
        }
    }
}
