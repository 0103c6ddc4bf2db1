/*
 * Adds a countdown timer and HUD display to a level strategy. StartStrategy finds the HUD and adds
 * a Timer, so it must run before startTimer, which uses both. When time runs out the strategy
 * fails, and when it ends the timer stops.
 */
using System.Collections;
using Assets.Shared.Scripts;
using Assets.Scripts.UI;
using Stateless;
using UnityEngine;

namespace Assets.Scripts.Logic
{
    public abstract class CompetitionStrategy : LevelStrategy
    {
        protected HUD hud;
        protected Timer timer;

        /// <summary>
        /// After a delay of the given number of seconds, this hooks up the timer events, starts the
        /// timer, and fires Start. Each call adds another pair of handlers.
        /// </summary>
        protected IEnumerator startTimer(float initialTime, int timeFlow, int delay)
        {
            yield return new WaitForSeconds(delay);

            timer.OnTimeEnd += () =>
            {
                stateMachine.Fire(Trigger.Fail);
            };
            timer.OnTimeTick += delegate(float time)
            {
                hud.SetTimer(time, timeFlow >= 0 ? 0 : 10);
            };

            timer.setTimer(initialTime, timeFlow);
            timer.startTimer();

            stateMachine.Fire(Trigger.Start);
        }

        public override void StartStrategy()
        {
            base.StartStrategy();

            hud = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();
            timer = gameObject.AddComponent<Timer>();
        }

        public override void EndStrategy(State reason)
        {
            base.EndStrategy(reason);

            hud.HideTime(true);
            timer.stop();
        }
    }
}
