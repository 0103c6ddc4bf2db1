/*
 * Adapts an ArenaScoreCard for showing a score, linking a player and a victory spin; Awake must
 * fetch the card before any other member is used.
 */
using System.Extensions;
using Assets.Base.Scripts;
using Assets.Scripts.Model;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI.Components {
    [RequireComponent(typeof(ArenaScoreCard))]
    public class ScoreCard : MonoBehaviour {
        private ArenaScoreCard card;
        private Quaternion cacheRotation = Quaternion.identity;

        private void Awake() {
            card = GetComponent<ArenaScoreCard>();
        }

        public int Score {
            // int.Parse throws if the shown text is not an integer.
            get { return int.Parse(card.Text.text); }
            set { card.Text.text = value.ToString(); }
        }

        public void LinkPlayer(Model.Player player, GameEntity entity) {
            card.LinkPlayer(entity, player.Color.hexToColor());
            card.Show(true);
        }

        public void DoVictoryPose() {
            // The first rotation seen is cached and restored before each tween so repeated poses
            // spin from the same pose; the spin adds 360 degrees on the world X axis over one
            // second, ignoring time scale.
            if (cacheRotation == Quaternion.identity) cacheRotation = card.Player.transform.rotation;
            card.Player.transform.rotation = cacheRotation;
            card.Player.transform.DORotate(new Vector3(360, 0, 0), 1, RotateMode.WorldAxisAdd).SetEase(Ease.InOutCubic).SetUpdate(true);
        }
    }
}
