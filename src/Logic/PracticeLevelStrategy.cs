/*
 * Runs a practice run of a campaign level on a rising timer. The HUD first shows the level name
 * and then the stored personal best, and after three seconds the timer starts from zero. A win
 * saves the time with no bonus and shows results and a medal. A failure only shows the stored
 * best. Both outcomes end with menu and retry actions and a RaceEnd event tagged Practice.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;
using Assets.Scripts.Logic;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Player;
using Assets.Scripts.triggers.checkpoint;
using Assets.Scripts.UI;
using Assets.Scripts.Util;
using Assets.Scripts.utils;
using Assets.Scripts.Model;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using AnalyticsResult = UnityEngine.Analytics.AnalyticsResult;

namespace Assets.Scripts.Logic
{
    public class PracticeLevelStrategy : CompetitionStrategy
    {
        /// <summary>
        /// Set in StartStrategy, so EndStrategy depends on StartStrategy having run first.
        /// </summary>
        private CampaignManager campaign;

        public override void StartStrategy()
        {
            base.StartStrategy();

            campaign = DataLayer.Instance.CampaignManager;
            StartCoroutine(Show());
            Analytics.CustomEvent("RaceStart", new Dictionary<string, object>{
                {"Name", SceneManager.GetActiveScene().name},
                {"Type", "Practice"}
            });
        }

        private IEnumerator Show()
        {
            string current = LevelLoader.LoadedLevel;
            hud.ShowMessage(current, 1);
            yield return new WaitForSeconds(3);
            hud.StartPracticeLevel(campaign.Progress.getLevel(current).PersonalBest, 3);
            StartCoroutine(startTimer(0, 1, 3));
        }

        public override void EndStrategy(State reason)
        {
            base.EndStrategy(reason);

            switch (reason)
            {
                case State.Failed:
                    // The failure path looks up progress by GameManager's level data name, while
                    // the win path uses LevelLoader.LoadedLevel.
                    LevelChapterResult r = campaign.Progress.getLevel(GameManager.Instance.LevelData.Name);
                    hud.addResult("Personal Best", r.PersonalBest);
                    hud.addResult("Race Time", null);
                    hud.ShowMessage("Race Failed", 3);
                    hud.playFailSound();
                    log(0);
                    break;
                case State.Win:
                    // The best is read before SaveTime, so the medal compares this run with the
                    // previous best; with no best, float.MaxValue is used.
                    float? bestTime = campaign.Progress.getLevel(LevelLoader.LoadedLevel).PersonalBest;
                    float comparationTime = bestTime.HasValue ? bestTime.Value : float.MaxValue;
                    hud.playVictorySound();
                    hud.ShowMessage("Race Finished", 3);
                    // The bonus argument is 0 because practice has no target time to beat.
                    LevelChapterResult result = campaign.SaveTime(campaign.Campaign.byName(LevelLoader.LoadedLevel),  timer.Time, 0);
                    hud.addResult("Personal Best", result.PersonalBest);
                    hud.addResult("Race Time", timer.Time);
                    hud.ShowMedal(comparationTime, timer.Time);
                    log(timer.Time);
                    break;
            }

            // These actions are added after the switch, so both outcomes offer menu and retry.
            hud.ShowAction(()=>LevelLoader.Instance.LoadMenu(), GoogleIcons.exit_to_app, HUD.ActionPosition.Left);
            hud.ShowAction(()=>LevelLoader.Instance.ReloadScene(), GoogleIcons.refresh, HUD.ActionPosition.Right);
        }
        private void log(float time)
        {
           Analytics.CustomEvent("RaceEnd",new Dictionary<string, object>{
            {"Name", SceneManager.GetActiveScene().name},
            {"Success", time != 0},
            {"Time", time},
            {"Type", "Practice"}
        });
        }
    }
}
