/*
 * Loads the selected level's data, builds its block hierarchy under one root object, and attaches
 * the gameplay controller that matches the level type and current gameplay settings. Start runs
 * this whole sequence in order. Materials come before deserialization because the deserializer
 * takes the material provider. The controller is created as a child of the built root, so the
 * level must exist first. Subscribers to OnLevelLoaded are notified only after every step has
 * finished.
 */
using System;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Builder;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.Logic;
using Assets.Scripts.Model;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Lifecycle
{
    public class GameManager : SceneMonoBehaviour
    {
        /// <summary>
        /// Static, so it is set outside this component before the scene starts. Race levels require
        /// it, and arena and sandbox levels never read it.
        /// </summary>
        public static GameplaySettings CurrentGameplaySettings;

        [SerializeField] private LevelLifecycle raceManager;
        [SerializeField] private LevelLifecycle customRaceManager;
        [SerializeField] private LevelLifecycle practiceManager;
        [SerializeField] private LevelLifecycle arenaManager;
        [SerializeField] private LevelLifecycle menuManager;
        /// <summary>
        /// Each access searches the scene for the object tagged "GameManager" instead of caching
        /// the result.
        /// </summary>
        public static GameManager Instance
        {
            get { return GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>(); }
        }

        public Level LevelData { get; private set; }

        public MaterialProvider MaterialProvider { get; private set; }

        public GameObject LevelRoot { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so the call at the end of Start works even when nothing
        /// has subscribed.
        /// </summary>
        public event Action<Level> OnLevelLoaded = level => { };

        public IGameplayManager GameplayManager { get; private set; }

        void Start()
        {
            LevelData = DataLayer.Instance.LevelsData.LoadLevel(LevelLoader.LoadedLevel);

            MaterialProvider = new MaterialProvider(LevelData);

            var deserializerFacade = new MapDeserializer(MaterialProvider, new BlockGuidManager());

            // Deserialization begins at the "root" group and receives the full group dictionary,
            // so nested groups can be resolved from it.
            LevelRoot = deserializerFacade.BuildLevel(LevelData.BlockGroups, LevelData.BlockGroups["root"], null, RegisterStrategy.WithSameIds, true);

            // For example, a Race level with Practice settings instantiates practiceManager. A
            // race level whose gameplay type has no case leaves GameplayManager unset.
            switch (LevelData.LevelType)
            {
                case LevelType.Race:
                    if (CurrentGameplaySettings == null)
                    {
                        throw new InvalidOperationException("Current game does not have any settings.");
                    }

                    switch (CurrentGameplaySettings.Type)
                    {
                        case GameplayType.Campaign:
                            GameplayManager = LevelRoot.transform.InstantiateChild(raceManager).GameplayManager;
                            break;
                        case GameplayType.Practice:
                            GameplayManager = LevelRoot.transform.InstantiateChild(practiceManager).GameplayManager;
                            break;
                        case GameplayType.CustomRace:
                            GameplayManager = LevelRoot.transform.InstantiateChild(customRaceManager).GameplayManager;
                            break;
                    }

                    break;
                case LevelType.Arena:
                    GameplayManager = LevelRoot.transform.InstantiateChild(arenaManager).GameplayManager;

                    break;
                case LevelType.Sandbox:
                    GameplayManager = LevelRoot.transform.InstantiateChild(menuManager).GameplayManager;

                    break;
            }

            OnLevelLoaded(LevelData);
        }

        protected override void AllScenesLoaded()
        {
            GameObject.FindGameObjectWithTag(Tags.LevelLoader).GetComponent<LevelLoader>().EndLoadingTransition(true);
        }
    }
}
