/*
 * Runs an arena match. On Start it spawns one ball per configured player and sets each ball's
 * team, controller, outline colour and position on a circle around the start checkpoint. It then
 * scores a point for whoever last touched a ball that dies. A killed ball is revived after two
 * seconds and placed on a new platform. Each platform takes one of a fixed ring of spots that is
 * freed again when the platform is destroyed. Balls stay uncontrollable until StartRace and become
 * uncontrollable again at EndRace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Camera;
using Assets.Scripts.Builder;
using Assets.Scripts.enemy.AI;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Actor;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.Player;
using Assets.Scripts.triggers.checkpoint;
using Assets.Scripts.utils;
using Stateless;
using UnityEngine;

namespace Assets.Scripts.Logic
{
    public class ArenaManager : MonoBehaviour, IGameplayManager
    {
        [SerializeField] private Follow cameraPrefab;
        public Ball BallInstance;
        public GameObject PlatformInstance;
        /// <summary>
        /// Horizontal distance from this object's position used for both the starting positions and
        /// the revival platforms.
        /// </summary>
        public float radius = 4f;
        /// <summary>
        /// Added in degrees to starting angles only, never to platform angles.
        /// </summary>
        public float angleOffsetDeg = 45f;
        private readonly List<GameEntity> ActivePlayers = new List<GameEntity>();
        private readonly Dictionary<GameEntity, int> PlayerScores = new Dictionary<GameEntity, int>();
        public IEnumerable<Ball> Players { get; private set; }

        public event Action<GameEntity, int> OnScoreChanged = delegate { };

        public StateMachine<State, Trigger> stateMachine { get; set; }

        /// <summary>
        /// Holds twice as many slots as there are players. A null entry marks a free spot, and a
        /// non-null entry holds the platform occupying it.
        /// </summary>
        GameObject[] platformSpots;

        public void Start()
        {
            transform.position = GameObject.FindGameObjectWithTag("StartCheckpoint").transform.position;

            var cam =
                Camera.main == null
                    ? Instantiate(cameraPrefab).GetComponent<Camera>()
                    : Camera.main;

            // Every player type shares the single camera, which follows this manager rather than
            // any one ball.
            Utils.getEnumValues<PlayerType>().Foreach(p => CameraManager.Instance[p] = cam);
            cam.GetComponent<Follow>().Following = transform;

            var players = GameManager.CurrentGameplaySettings.Players;
            var arenaUi = FindObjectOfType<UI.ArenaUI>();
            if (arenaUi) OnScoreChanged += arenaUi.ScoreChanged;
            platformSpots = new GameObject[players.Length * 2];

            for (var i = 0; i < players.Length; i++)
            {
                var player = DataLayer.Instance.Players.AllPlayers[players[i]];

                var instance = Instantiate(BallInstance).GetComponent<GameEntity>();
                instance.name = player.ToString();
                instance.Team = player.PlayerType;

                switch (player.ActorType)
                {
                    case ActorType.Player:
                        instance.gameObject.AddComponent<HumanController>();
                        break;
                    case ActorType.CPU:
                        instance.gameObject.AddComponent<ComputerController>();
                        break;
                }

                // Runs when the ball dies. The LastTouch component is read only at that time, so
                // adding it later at 185 is fine. Clearing LastContact prevents a stale contact
                // from scoring again after the revival.
                instance.GetComponent<GameEntity>().OnEntityKilled += () =>
                {
                    StartCoroutine(RevivePlayer(instance, 2f));

                    var lastTouch = instance.GetComponent<LastTouch>().LastContact;
                    instance.GetComponent<LastTouch>().LastContact = null;

                    if (lastTouch != null)
                    {
                        AddPoint(lastTouch);
                    }
                };

                instance.GetComponent<MeshRenderer>().material.SetColor("_OutlineColor", player.Color.hexToColor());

                var factor = (float) i / players.Length;

                // Converts degrees to radians. With 4 players and a 45 degree offset, player 1
                // gets factor 0.25 and angle (90 + 45) / 180 * π = 0.75π.
                var angle = (360f *factor + angleOffsetDeg) / 180 * Mathf.PI;

                // The height offset is the collider radius scaled by the ball's Y scale, so the
                // ball starts with its bottom near the checkpoint height.
                positionPlatform(instance.GetComponent<SphereCollider>().radius * instance.transform.localScale.y, instance.gameObject, angle);

                instance.gameObject.AddComponent<LastTouch>();
                // Balls cannot be controlled until StartRace is called.
                instance.GetComponent<GameEntity>().Controllable = false;
                ActivePlayers.Add(instance);
                PlayerScores[instance] = 0;
                OnScoreChanged(instance, 0);
            }

            Players = ActivePlayers.Select(a => a.GetComponent<Ball>()).ToList();
        }

        /// <summary>
        /// The entity must be one registered in Start, because the dictionary indexer throws for
        /// any other key.
        /// </summary>
        private void AddPoint(GameEntity entity)
        {
            PlayerScores[entity] = PlayerScores[entity] + 1;
            OnScoreChanged(entity, PlayerScores[entity]);
        }

        private IEnumerator RevivePlayer(GameEntity instance, float delay)
        {
            yield return new WaitForSeconds(delay);

            instance.GetComponent<GameEntity>().Revive();

            placePlayer(instance);
        }

        private void placePlayer(GameEntity instance)
        {
            var free = platformSpots.Select(spot => spot == null).ToArray();
            // Takes the first index produced by PositionChooser from the array of free flags.
            var free_index = PositionChooser.ChoosePosition(free).First();

            var p = Instantiate(PlatformInstance);
            p.GetComponent<RendererFragment>().ColorPrefab(GameManager.Instance.MaterialProvider);

            var height = 9f;
            // Spots are spread evenly over a full circle. With 8 spots, index 3 gives 3 / 8 * 2π =
            // 0.75π.
            var angle = free_index / (float) platformSpots.Length * Mathf.PI * 2;

            positionPlatform(height, p, angle);

            var platform = p.GetComponentInChildren<Platform>();
            // The platform's Distance is set to 1.5 below its 9-unit spawn height.
            platform.Distance = height - 1.5f;

            // Frees the spot when the platform is destroyed, so a later revival can reuse it.
            platform.OnPlatformDestroyed += () =>
            {
                platformSpots[free_index] = null;
            };

            instance.transform.position = p.GetComponentInChildren<Checkpoint>().PositionAtBottomCenter(instance.GetComponent<Collider>());

            platformSpots[free_index] = p;
        }

        private void positionPlatform(float offset, GameObject platformInstance, float angle)
        {
            platformInstance.transform.position = transform.position + new Vector3(Mathf.Cos(angle) * radius, offset,
                                                                                   Mathf.Sin(angle) * radius);
        }

        public void StartRace()
        {
            ActivePlayers.ForEach(p => p.GetComponent<GameEntity>().Controllable = true);
        }

        public void EndRace()
        {
            ActivePlayers.ForEach(p => p.GetComponent<GameEntity>().Controllable = false);
        }
    }
}
