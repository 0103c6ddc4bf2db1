/*
 * Creates the Stateless machine, starting in None, that the lifecycle and strategy fetch from this
 * component; the private subclass only passes on the initial state.
 */
using Assets.Core.Scripts;
using Stateless;
using UnityEngine;

namespace Assets.Scripts.Logic
{
    public class LifecycleStateMachine : MonoBehaviour
    {
        public StateMachine<State, Trigger> machine;

        void Awake()
        {
            machine = new Machine(State.None);
        }


        private class Machine : StateMachine<State, Trigger>
        {
            public Machine(State initialState) : base(initialState)
            {
            }
        }
    }
}
