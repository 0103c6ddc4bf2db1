/*
 * Drives the race overlay: a countdown, a timer, an info line, results, medals, action buttons and
 * fail or victory sounds. Awake hides the timer, info, results and medals and records the timer
 * text's starting color. Each of the three Start methods goes through StartRace, which starts the
 * countdown, shows the timer, restores that color and sets the start time. SetTimer turns the text
 * red under a threshold. HideTime hides the info line and then either hides the timer at once or
 * fades its alpha out before hiding it.
 */
using System;
using Assets.Core.Extensions;
using Assets.Scripts.UI.Components;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class HUD : MonoBehaviour
    {
        public enum ActionPosition
        {
            Left,
            Right
        }

        public NameRevealAnimation Message;
        public CountDown CountDown;
        public TimerText Timer;
        public Text Info;
        public Results Results;
        public Medals Medals;
        public Button ActionPrefab;
        public Transform LeftActions;
        public Transform RightActions;
        public AudioSource Sound;
        public AudioClip FailClip;
        public AudioClip VictoryClip;

        private Text timerText;
        /// <summary>
        /// The scene's timer color, put back by StartRace and by SetTimer after a warning or a
        /// fade.
        /// </summary>
        private Color timerColor;

        private void Awake()
        {
            timerText = Timer.GetComponent<Text>();
            timerColor = timerText.color;
            Timer.gameObject.SetActive(false);
            Info.gameObject.SetActive(false);
            Results.gameObject.SetActive(false);
            Medals.gameObject.SetActive(false);
        }

        public void ShowMessage(string text, float seconds)
        {
            Message.Show(text, seconds);
        }

        public void StartCampaignLevel(int levelTime, float bonus, int countdown)
        {
            // levelTime 60 with bonus 2.5 shows "Bonus +2.5" and starts the timer at 62.5; a bonus
            // of 0 hides the info line.
            ShowInfo(bonus > 0 ? $"Bonus +{bonus:F1}" : null);
            StartRace(levelTime + bonus, countdown);
        }

        public void StartCustom()
        {
            // Uses a fixed countdown of 3 and leaves the info line as it was.
            StartRace(0, 3);
        }

        public void StartPracticeLevel(float? personalBest, int countdown)
        {
            // personalBest 12.3 shows "Best 12.30"; with no best the info line is hidden.
            ShowInfo(personalBest.HasValue ? $"Best {personalBest.Value:F2}" : null);
            StartRace(0, countdown);
        }

        public void SetTimer(float time, int warnBelow)
        {
            Timer.Time = time;
            // warnBelow 10 with time 9.5 turns the text red; a time of exactly 10 keeps the base
            // color.
            timerText.color = time < warnBelow ? Color.red : timerColor;
        }

        public void HideTime(bool animate)
        {
            Info.gameObject.SetActive(false);
            if (!animate)
            {
                Timer.gameObject.SetActive(false);
                return;
            }

            // The fade leaves the alpha at 0; StartRace restores the stored color before the timer
            // is shown again.
            DOTween.To(() => timerText.color.a, a => timerText.color = timerText.color.SetAlpha(a), 0, 0.5f)
                .OnComplete(() => Timer.gameObject.SetActive(false));
        }

        public void addResult(string label, float? value)
        {
            Results.gameObject.SetActive(true);
            // A null value shows as "-", any other with two decimals, e.g. 7.5 gives "7.50".
            Results.presetResult(label, value.HasValue ? value.Value.ToString("F2") : "-", false, Color.white);
        }

        public void playFailSound()
        {
            Sound.PlayOneShot(FailClip);
        }

        public void playVictorySound()
        {
            Sound.PlayOneShot(VictoryClip);
        }

        public void ShowAction(Action onClick, string materialIcon, ActionPosition position)
        {
            var button = (position == ActionPosition.Left ? LeftActions : RightActions).InstantiateChild(ActionPrefab);
            button.name = "Action" + position;
            button.GetComponentInChildren<Text>().text = materialIcon;
            // The lambda adapts onClick to a UnityAction listener; each call adds another button,
            // and none are removed here.
            button.onClick.AddListener(() => onClick());
        }

        public void ShowMedal(float previousBest, float time)
        {
            Medals.gameObject.SetActive(true);
            Medals.Show(previousBest, time);
        }

        private void ShowInfo(string text)
        {
            Info.text = text;
            // A null text is how callers clear the line: it also hides the object.
            Info.gameObject.SetActive(text != null);
        }

        private void StartRace(float time, int countdown)
        {
            CountDown.StartCountdown(countdown);
            Timer.gameObject.SetActive(true);
            timerText.color = timerColor;
            Timer.Time = time;
        }
    }
}
