/*
 * Prepares a race scene in Awake. It finds the start checkpoints for player slots 1 to 4 and the
 * end checkpoint, then spawns one ball per configured player and gives each a camera, a controller
 * and a CheckpointManager. It then places the balls at their starts. A killed ball is revived at
 * its last registered checkpoint after Delay seconds, and any ball reaching the end fires Win on
 * the LifecycleStateMachine. Balls begin uncontrollable, and StartRace and EndRace switch control
 * on or off for all of them.
 */
using System;
using Assets.Base.Scripts;
using Assets.Core.Scripts.Camera;
using Assets.Scripts.enemy.AI;
using Assets.Scripts.Logic;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.Player;
using Assets.Scripts.triggers.checkpoint;
using Stateless;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Ball;
using Assets.Scripts.Settings;
using Assets.Scripts.Settings.UI;
using Assets.Scripts.utils;

namespace Assets.Scripts
{
    public class RaceManager : MonoBehaviour, IGameplayManager
    {
        public Ball BallInstance;

        public float Delay = 3;

        public IEnumerable<Ball> Players { get; private set; }

        /// <summary>
        /// Keys are zero-based ball indices, and each maps to the start checkpoint whose
        /// StartingPlayers lists that index plus one.
        /// </summary>
        private IDictionary<int, Checkpoint> StartCheckpoints = new Dictionary<int, Checkpoint>();

        private Checkpoint EndCheckpoint;

        [SerializeField]
        private Follow cameraPrefab;
        private GameEntity[] balls;

        private void Awake()
        {
            IEnumerable<StartCheckpoint> starts = GameObject.FindGameObjectsWithTag("StartCheckpoint")
                    .Select(go => go.GetComponent<StartCheckpoint>())
                    .ToList();

            // First throws when no start checkpoint lists a slot, so the scene must cover all four
            // slots even when fewer players race.
            StartCheckpoints[0] = starts.First(c => c.StartingPlayers.Contains(1)).GetComponent<Checkpoint>();
            StartCheckpoints[1] = starts.First(c => c.StartingPlayers.Contains(2)).GetComponent<Checkpoint>();
            StartCheckpoints[2] = starts.First(c => c.StartingPlayers.Contains(3)).GetComponent<Checkpoint>();
            StartCheckpoints[3] = starts.First(c => c.StartingPlayers.Contains(4)).GetComponent<Checkpoint>();

            EndCheckpoint = GameObject.FindGameObjectWithTag("EndCheckpoint")?.GetComponent<Checkpoint>();


            PlayerType[] players = GameManager.CurrentGameplaySettings?.Players;
            balls = new GameEntity[players.Length];

            bool splitScreen = DataLayer.Instance.SettingsDataManager.Value.MultiplayerCamera == MultiplayerCameraType.Splitscreen;
            // A single player always gets the per-player camera path.
            splitScreen = splitScreen || players.Length == 1;
            for (int i = 0; i < players.Length; i++)
            {
                Model.Player player = DataLayer.Instance.Players.AllPlayers[players[i]];
                balls[i] = Instantiate(BallInstance).GetComponent<GameEntity>();
                if (splitScreen)
                {
                    // The first player reuses the main camera's Follow when a main camera exists.
                    // Every other player gets a new instance of cameraPrefab.
                    Follow cam = i == 0 && Camera.main ? Camera.main.GetComponent<Follow>() : Instantiate(cameraPrefab);
                    HookCameraToEntity hook = cam.gameObject.AddComponent<HookCameraToEntity>();
                    hook.Entity = balls[i];
                    hook.FollowCamera = cam;
                    CameraManager.Instance[players[i]] = cam.GetComponent<Camera>();
                }
                else
                {
                    // In shared mode every player is registered with the main camera, and a new
                    // prefab is created only when there is no main camera.
                    Follow cam = Camera.main == null ? Instantiate(cameraPrefab) : Camera.main.GetComponent<Follow>();
                    CameraManager.Instance[players[i]] = cam.GetComponent<Camera>();
                }

                balls[i].name = player.ToString();
                balls[i].Team = player.PlayerType;

                switch (player.ActorType)
                {
                    case ActorType.Player:
                        balls[i].gameObject.AddComponent<HumanController>();
                        break;
                    case ActorType.CPU:
                        balls[i].gameObject.AddComponent<ComputerController>();
                        break;
                }


                CheckpointManager manager = balls[i].gameObject.AddComponent<CheckpointManager>();
                // The index is copied so each kill handler keeps its own ball rather than the
                // loop's final value of i.
                int iCopy = i;
                balls[i].OnEntityKilled += () => StartCoroutine(restartPlayer(Delay, balls[iCopy], manager));

                // Outline colors are set only with more than one ball, where they tell players
                // apart.
                if (balls.Length > 1)
                {
                    balls[i].GetComponent<MeshRenderer>().material.SetColor("_OutlineColor", player.Color.hexToColor());
                }

                manager.EndCheckpoint = EndCheckpoint;
                // Any ball that finishes fires Win, so the first to arrive ends the race.
                manager.OnFinished += () => GetComponent<LifecycleStateMachine>().machine.Fire(Trigger.Win);
                balls[i].GetComponent<GameEntity>().Controllable = false;
            }


            //Pozycje Ball
            IEnumerable<IGrouping<Checkpoint, KeyValuePair<int, Checkpoint>>> groups =
                StartCheckpoints.GroupBy(pair => pair.Value);
            // Slots that share a start checkpoint are grouped so their balls can be spread out
            // instead of stacked.
            foreach (IGrouping<Checkpoint, KeyValuePair<int, Checkpoint>> group in groups)
            {
                Checkpoint key = group.Key;

                // Slots at or beyond the number of balls are dropped, so unused slots place
                // nothing.
                GameEntity[] entities = group.Select(pair => pair.Key)
                    .Where(i => i < balls.Length)
                    .Select(i => balls[i])
                    .ToArray();

                if (entities.Length > 1)
                {
                    SphereCollider[] colliders = entities.Select(b => b.GetComponent<SphereCollider>()).ToArray();
                    float radius = colliders.Max(c => c.radius);
                    // The balls sit evenly on a circle whose radius is the largest collider
                    // radius. With 3 balls the step is 2π/3, about 2.094 radians. The center comes
                    // from the first collider.
                    float step = (Mathf.PI * 2 / entities.Length);

                    for (int i = 0; i < entities.Length; i++)
                    {
                        float x = Mathf.Cos(step * i) * radius;
                        float z = Mathf.Sin(step * i) * radius;
                        Vector3 offset = key.PositionAtBottomCenter(colliders[0]);
                        entities[i].transform.position = offset + new Vector3(x, 0, z);
                        // The start position is registered with the ball's CheckpointManager,
                        // whose Checkpoint value restartPlayer later uses to revive the ball.
                        entities[i].GetComponent<CheckpointManager>().RegisterCheckpoint(entities[i].transform.position);
                    }
                }
                else if (entities.Length == 1)
                {
                    Vector3 offset = key.PositionAtBottomCenter(entities[0].GetComponent<Collider>());
                    entities[0].transform.position = offset;
                    entities[0].GetComponent<CheckpointManager>().RegisterCheckpoint(entities[0].transform.position);
                }
            }

            if (!splitScreen)
            {
                // Without split screen, one main camera follows every ball, and the length of its
                // Follow offset sets the minimum camera distance.
                FollowAllPlayers followPlayers = Camera.main.gameObject.AddComponent<FollowAllPlayers>();
                followPlayers.Players = balls;
                followPlayers.MinCameraDistance = Camera.main.GetComponent<Follow>().Offset.magnitude;
            }

            Players = balls.Select(b => b.GetComponent<Ball>()).ToList();
        }

        /// <summary>
        /// Waits the delay, revives the ball, then moves it to the manager's current checkpoint
        /// position.
        /// </summary>
        private IEnumerator restartPlayer(float delay, GameEntity ball, CheckpointManager manager)
        {
            yield return new WaitForSeconds(delay);
            ball.GetComponent<GameEntity>().Revive();
            ball.transform.position = manager.Checkpoint;
        }

        public void StartRace()
        {
            foreach (GameEntity ball in balls)
            {
                ball.Controllable = true;
            }
        }

        public void EndRace()
        {
            foreach (GameEntity ball in balls)
            {
                ball.Controllable = false;
            }
        }
    }
}
