/*
 * Starts a level strategy that runs the base setup and then immediately fires the Start trigger on
 * the inherited state machine.
 */
using Assets.Scripts;
using UnityEngine;
using Assets.Scripts.Logic;
using Assets.Scripts.Player;
using Assets.Scripts.Settings;
using Assets.Scripts.Settings.UI;
using Assets.Scripts.triggers.checkpoint;
using Assets.Scripts.utils;
using DG.Tweening;
using Stateless;
using UnityEngine.UI;
using Assets.Scripts.Model;
using Assets.Scripts.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using AnalyticsResult = UnityEngine.Analytics.AnalyticsResult;

namespace Assets.Scripts.Logic
{
    public class SandboxLevelStrategy : LevelStrategy
    {
        public override void StartStrategy()
        {
            base.StartStrategy();
            // With Stateless, firing a trigger not permitted in the current state throws unless an
            // unhandled-trigger handler is configured.
            stateMachine.Fire(Trigger.Start);
        }
    }
}
