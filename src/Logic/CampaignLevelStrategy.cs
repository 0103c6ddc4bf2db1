/*
 * Runs a timed campaign race. At start it looks up the loaded level's time limit and any saved
 * bonus, shows the level name, and after three seconds starts the HUD and the inherited timer from
 * their sum. When the race ends, a failure shows the stored personal best and offers menu or
 * retry. A win saves the result, shows the times and a medal, and offers the menu plus the next
 * level when one exists. Each path sends a RaceStart or RaceEnd analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;
using Assets.Scripts.Logic;
using Assets.Scripts.Lifecycle;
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
using Assets.Scripts.Util;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using AnalyticsResult = UnityEngine.Analytics.AnalyticsResult;

namespace Assets.Scripts.Logic
{
    public class CampaignLevelStrategy : CompetitionStrategy
    {
        private int levelTime;
        private float extraTime;
        private float totalTime;
        private CampaignManager campaign;

        public override void StartStrategy()
        {
            base.StartStrategy();

            campaign = DataLayer.Instance.CampaignManager;
            levelTime = campaign.Campaign.byName(LevelLoader.LoadedLevel).Time;
            // Bonus is nullable, so a level with no saved bonus adds zero; with Time 60 and Bonus
            // 5, totalTime becomes 65.
            extraTime = campaign.Progress.getLevel(LevelLoader.LoadedLevel).Bonus ?? 0;
            totalTime = levelTime + extraTime;
            StartCoroutine(Show());
            
            Analytics.CustomEvent("RaceStart",new Dictionary<string, object>{
            {"Name", SceneManager.GetActiveScene().name},
            {"Type", "Race"}
        });

        }

        /// <summary>
        /// The level name shows first, and the three-second wait delays the timer so the race clock
        /// does not run during the intro.
        /// </summary>
        private IEnumerator Show()
        {
            hud.ShowMessage(LevelLoader.LoadedLevel, 1);
            yield return new WaitForSeconds(3);
            hud.StartCampaignLevel(levelTime, extraTime, 4);
            StartCoroutine(startTimer(totalTime, -1, 3));
        }

        public override void EndStrategy(State reason)
        {
            base.EndStrategy(reason);

            // The level is looked up again here because the start path kept only its time values.
            CampaignLevel level = campaign.Campaign.byName(LevelLoader.LoadedLevel);
            switch (reason)
            {
                case State.Failed:
                    hud.addResult("Personal Best", campaign.Progress.getLevel(level.Name).PersonalBest);
                    hud.addResult("Race Time", null);
                    hud.ShowMessage("Race Failed", 3);
                    hud.playFailSound();
                    hud.ShowAction(()=>LevelLoader.Instance.LoadMenu(), GoogleIcons.exit_to_app, HUD.ActionPosition.Left);
                    hud.ShowAction(()=>LevelLoader.Instance.ReloadScene(), GoogleIcons.refresh, HUD.ActionPosition.Right);
                    log(0);
                    break;
                case State.Win:
                    float? bestTime = campaign.Progress.getLevel(level.Name).PersonalBest;
                    // With no saved best, float.MaxValue stands in, so the medal comparison sees a
                    // previous time larger than any race time.
                    float comparationTime = bestTime.HasValue ? bestTime.Value : float.MaxValue;
                    float bonusTime = timer.Time;
                    // Score is the part of the total that was used up; with totalTime 65 and
                    // timer.Time 20, bonusTime is 20 and score is 45.
                    float score = (totalTime - bonusTime);
                    // The best time was read before this save, so the medal below compares against
                    // the previous best, not the one just stored.
                    LevelChapterResult result = campaign.SaveTime(level, score, bonusTime);
                    

                    hud.playVictorySound();
                    string nextLevelIdGlobal = campaign.NextGlobal(level.Name);
                    hud.ShowAction(()=>LevelLoader.Instance.LoadMenu(), GoogleIcons.exit_to_app, HUD.ActionPosition.Left);
                    // NextGlobal returns null after the last level, and then only the menu action
                    // is offered.
                    if (nextLevelIdGlobal != null)
						hud.ShowAction(()=>LevelLoader.Instance.LoadLevel(nextLevelIdGlobal, GameManager.CurrentGameplaySettings), GoogleIcons.navigate_next, HUD.ActionPosition.Right);
                    hud.addResult("Personal Best", result.PersonalBest.Value);
                    hud.addResult("Bonus Time", bonusTime);
                    hud.addResult("Race Time", score);
                    hud.ShowMessage("Race Finished", 3);
                    hud.ShowMedal(comparationTime,score);
                    log(score);
                    break;
            }
        }

        /// <summary>
        /// A time of 0 marks failure, because Success is derived from time != 0.
        /// </summary>
        private void log(float time)
        {
           Analytics.CustomEvent("RaceEnd",new Dictionary<string, object>{
            {"Name", SceneManager.GetActiveScene().name},
            {"Success", time != 0},
            {"Time", time},
            {"Type", "Race"}
        });
        }
    }
}
