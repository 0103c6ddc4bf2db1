/*
 * Fills this text with a debug overlay every frame while the DebugStatsEnabled setting is on. The
 * first lines give the frame rate, the screen resolution and, in debug builds, the ad state. Then
 * comes one block for each actor whose team belongs to a player of ActorType.Player, with its
 * directions, speeds, grounding and shatter state. When the setting is off, the text component is
 * disabled and left unchanged. Awake must run first, because it resolves the data layer,
 * FPSCounter, optional AdManager and builder.
 */
namespace Assets.Scripts.Util
{
    using System;
    using System.Linq;
    using System.Text;
    using Ads;
    using Assets.Base.Scripts;
    using Core.Extensions;
    using Model;
    using Player;
    using TMPro;
    using UnityEngine;

    [RequireComponent(typeof(TextMeshProUGUI))]
    public class Stats : MonoBehaviour
    {
        private DataLayer dataLayer;

        private FPSCounter fpsCounter;

        private TextMeshProUGUI text;

        private AdManager ads;

        private StringBuilder builder;

        void Awake()
        {
            this.dataLayer = Singleton<DataLayer>.Instance;
            this.fpsCounter = GetComponent<FPSCounter>();
            // An ads object may be absent; ads then stays null, and its line shows an empty value.
            this.ads = GameObject.FindGameObjectWithTag("Ads")?.GetComponent<AdManager>();
            this.text = GetComponent<TextMeshProUGUI>();
            this.builder = new StringBuilder();
        }

        void Update()
        {
            // Enabled follows the setting every frame, so switching it off hides the overlay at
            // once.
            this.text.enabled = this.dataLayer.SettingsDataManager.Value.DebugStatsEnabled;

            if (this.dataLayer.SettingsDataManager.Value.DebugStatsEnabled)
            {
                // Scans every object tagged Actor each frame, and uses its Team to index
                // AllPlayers.
                var balls = GameObject.FindGameObjectsWithTag("Actor")
                    .Select(a => a.GetComponent<GameEntity>())
                    .Where(e => this.dataLayer.Players.AllPlayers[e.Team].ActorType == ActorType.Player);

                // The one builder is cleared and reused each frame instead of being allocated
                // anew.
                this.builder.Clear()
                    .AppendLine($"FPS: {(int)Math.Round(fpsCounter.FPS)}")
                    .AppendLine($"Resolution: {Screen.width}x{Screen.height}")
                    .AppendLineIf(Debug.isDebugBuild, $"Ads: {this.ads?.Active}");

                foreach (var ball in balls)
                {
                    var playerController = ball.GetComponent<Ball>();
                    var shatterManager = ball.GetComponent<BallShatterManager>();
                    var velocity = ball.GetComponent<Rigidbody>().velocity;

                    this.builder.AppendLine()
                        .AppendLine($"{this.dataLayer.Players.AllPlayers[ball.Team].Name}")
                        .AppendLine($"Input Direction: {InputManager.Direction(ball.Team)}")
                        .AppendLine($"World Direction: {playerController.Direction}")
                        .AppendLine($"SpeedXZ: {velocity.FromXZ().magnitude:F1}")
                        .AppendLine($"Speed: {velocity.magnitude:F1}")
                        .AppendLine($"TouchingGround: {playerController.Grounded}")
                        .AppendLine($"Invincible: {shatterManager.Invincible}")
                        .AppendLine($"LastImpact: {shatterManager.LastImpact}");
                }

                text.text = this.builder.ToString();
            }
        }
    }
}
