/*
 * Runs a custom race with no target time: it shows the level name, waits three seconds, then
 * starts the HUD custom view and the inherited timer from zero with a step of 1. At the end it
 * shows the timer's value, plays the sound matching the outcome, offers menu and retry, and sends
 * RaceStart and RaceEnd analytics events.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;
using Assets.Scripts.Logic;
using Assets.Scripts.Player;
using Assets.Scripts.triggers.checkpoint;
using Assets.Scripts.Settings.UI;
using Assets.Scripts.Model;
using Assets.Scripts.UI;
using Assets.Scripts.Util;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using AnalyticsResult = UnityEngine.Analytics.AnalyticsResult;

namespace Assets.Scripts.Logic
{
    public class CustomCampaignStrategy : CompetitionStrategy
    {
        public override void StartStrategy()
        {
            base.StartStrategy();
            StartCoroutine(Show());
            Analytics.CustomEvent("RaceStart", new Dictionary<string, object>{
                {"Name", SceneManager.GetActiveScene().name},
                {"Type", "Custom"}
            });
        }

        private IEnumerator Show()
        {
            hud.ShowMessage(LevelLoader.LoadedLevel, 1);
            yield return new WaitForSeconds(3);
            hud.StartCustom();
            StartCoroutine(startTimer(0, 1, 3));
        }

        public override void EndStrategy(State reason)
        {
            base.EndStrategy(reason);

            // The race time is shown on failure too, but only a win passes it to the log. A
            // failure logs 0, so Success is false.
            hud.addResult("Race Time", timer.Time);
            hud.ShowMessage(reason == State.Win ? "Race Finished" : "Race Failed", 3);
            if (reason == State.Win) hud.playVictorySound(); else hud.playFailSound();
            hud.ShowAction(()=>LevelLoader.Instance.LoadMenu(), GoogleIcons.exit_to_app, HUD.ActionPosition.Left);
            hud.ShowAction(() => LevelLoader.Instance.ReloadScene(), GoogleIcons.refresh, HUD.ActionPosition.Right);
            log(reason == State.Win ? timer.Time : 0);
        }

        /// <summary>
        /// Success is derived from time != 0, so a zero time always reports a failure.
        /// </summary>
        private void log(float time)
        {
            Analytics.CustomEvent("RaceEnd", new Dictionary<string, object>{
                {"Name", SceneManager.GetActiveScene().name},
                {"Success", time != 0},
                {"Time", time},
                {"Type", "Race"}
            });
        }

    }
}
