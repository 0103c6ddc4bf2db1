/*
 * Runs a level through a Stateless machine, from None to Prepare to Start and then to Failed or
 * Win. Each state's entry raises its event, then calls the gameplay manager and level strategy on
 * this GameObject. Nothing here fires Start, Fail or Win.
 */
using System;
using Stateless;
using UnityEngine;

namespace Assets.Scripts.Logic
{
    public sealed class LevelLifecycle : MonoBehaviour
    {
        private StateMachine<State, Trigger> stateMachine;
        private LevelStrategy strategy;

        public IGameplayManager GameplayManager { get; private set; }

        /// <summary>
        /// Each event starts with an empty delegate, so raising one with no subscribers does not
        /// throw.
        /// </summary>
        public event Action RacePrepare = delegate { }, RaceStart = delegate { }, RaceEnd = delegate { };

        void Awake()
        {
            // AddComponent runs the new component's Awake at once, so its machine already exists;
            // the strategy later fetches this same instance.
            stateMachine = gameObject.AddComponent<LifecycleStateMachine>().machine;
            GameplayManager = GetComponent<IGameplayManager>();
            strategy = GetComponent<LevelStrategy>();

            stateMachine.Configure(State.None)
                        .Permit(Trigger.Prepare, State.Prepare);

            stateMachine.Configure(State.Prepare)
                        .Permit(Trigger.Start, State.Start);

            stateMachine.Configure(State.Start)
                        .Permit(Trigger.Fail, State.Failed)
                        .Permit(Trigger.Win, State.Win);


            // Configuring a state again extends its earlier configuration, so these entry actions
            // join the permits above.
            stateMachine.Configure(State.Prepare)
                        .OnEntry(() =>
                        {
                            RacePrepare();
                            strategy.StartStrategy();
                        });
            stateMachine.Configure(State.Start)
                        .OnEntry(() =>
                        {
                            RaceStart();
                            GameplayManager.StartRace();
                        });
            stateMachine.Configure(State.Failed)
                        .OnEntry(() =>
                        {
                            RaceEnd();
                            GameplayManager.EndRace();
                            strategy.EndStrategy(State.Failed);
                        });
            stateMachine.Configure(State.Win)
                        .OnEntry(() =>
                        {
                            RaceEnd();
                            GameplayManager.EndRace();
                            strategy.EndStrategy(State.Win);
                        });

            // Triggers the current state does not permit, such as Win fired twice, are ignored
            // rather than making Stateless throw.
            stateMachine.OnUnhandledTrigger((state, trigger) => { });
        }

        private static string Tag = "GameplayManager";

        /// <summary>
        /// Searches by tag on every access; with no tagged object the GetComponent call throws.
        /// </summary>
        public static LevelLifecycle Instance
        {
            get { return GameObject.FindGameObjectWithTag(Tag).GetComponent<LevelLifecycle>(); }
        }

        /// <summary>
        /// This runs after this object's Awake, so the transitions are configured before Prepare
        /// fires.
        /// </summary>
        void Start()
        {
            stateMachine.Fire(Trigger.Prepare);
        }
    }
}
