/*
 * Loads every persisted data set once at startup and exposes each through a property that stays
 * null until its step has run. Awake either runs LoadData as a coroutine, one step per frame, or
 * drains it synchronously. Most steps raise OnProgress first, and OnComplete fires at the end. The
 * steps run in a fixed order because UnlockedLevelManager needs the LevelDataManager built before
 * it.
 */
using System;
using Assets.Scripts.Model.LevelLoading;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class DataLayer : Singleton<DataLayer>
    {
        [SerializeField] private EditorJsonLayer CampaignLayer;
        [SerializeField] private EditorJsonLayer Playerss;
        [SerializeField] private EditorJsonLayer InputDevicess;

        [SerializeField] private PreferenceJsonLayer CampaignProgressLayer;
        [SerializeField] private PreferenceJsonLayer SettingsLayer;
        [SerializeField] private PreferenceJsonLayer UnlockedLevels;
        [SerializeField] private PreferenceJsonLayer UserLevels;

        public event Action<string> OnProgress = progress => { };
        public event Action OnComplete = () => { };

        [SerializeField]
        private bool loadAsync = true;

        public CampaignManager CampaignManager { get; private set; }
        public SettingsDataManager SettingsDataManager { get; private set; }
        public UnlockedLevelManager UnlockedLevelsManager { get; private set; }
        public LevelDataManager LevelsData { get; private set; }
        public Players Players { get; private set; }
        public Dictionary<string, string> InputDevices { get; private set; }

        private void Awake()
        {
            if (base.Awake())
            {
                if (loadAsync)
                {
                    // Unity runs the coroutine up to its first yield here, so Players is set
                    // during Awake and the rest follows on later frames.
                    StartCoroutine(LoadData());
                }
                else
                {
                    var coroutine = LoadData();
                    // Each yield returns null and is skipped, so all data, and OnComplete, are
                    // done before Awake returns; handlers added afterwards miss OnComplete.
                    while (coroutine.MoveNext()){}
                }
            }
        }
        public IEnumerator LoadData()
        {
            OnProgress("Loading Players");
            var playersData = new Data<Players>(Playerss);
            playersData.Load();
            Players = playersData.Value;
            yield return null;
            OnProgress("Loading Levels");
            var storage = new LevelStorage();
            LevelsData = new LevelDataManager(storage);
            yield return null;
            OnProgress("Loading Campaigns");
            CampaignManager = new CampaignManager(CampaignLayer,CampaignProgressLayer);
            CampaignManager.Load();
            yield return null;
            OnProgress("Loading Game Settings");
            SettingsDataManager = new SettingsDataManager(SettingsLayer);
            SettingsDataManager.Load();
            yield return null;
            // Must follow LevelsData creation, which it receives; this step reports no progress
            // message of its own.
            UnlockedLevelsManager = new UnlockedLevelManager(UnlockedLevels,LevelsData);
            UnlockedLevelsManager.Load();
            yield return null;
            OnProgress("Loading Input Devices");
            var inputDevices = new Data<Dictionary<string, string>>(InputDevicess);
            inputDevices.Load();
            InputDevices = inputDevices.Value;

            yield return null;
            // Rewired's user data store is loaded only outside the editor, after all other data.
            if (!Application.isEditor)
            {
                ReInput.userDataStore?.Load();
            }
            OnComplete();
        }
    }
}
