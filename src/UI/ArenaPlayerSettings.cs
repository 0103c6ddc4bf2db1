/*
 * Lets the player choose how many participants a level type has and whether each one is human or
 * CPU, and keeps that choice in the saved settings. Awake builds four cards from the saved player
 * list, fills the count switchbox with 1 to 4, subscribes EnablePlayer and then applies the saved
 * count. EnablePlayer shows the first count cards, gives empty visible cards a free player, clears
 * the hidden ones and saves. When clickable is set, clicking a card swaps it between a human and a
 * CPU player and also saves.
 */
using Assets.Core.Extensions;
using Assets.Core.Scripts.Ui.Components;
using Assets.Core.Scripts.Ui.Components.Switchboxes;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Components;
using Assets.Scripts.utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ArenaPlayerSettings : MonoBehaviour
    {
        [SerializeField]
        Switchbox playerCount;
        [SerializeField]
        RectTransform cardsHolder;
        [SerializeField]
        ArenaPlayerCard arenaPlayerCardPrefab;
        [SerializeField]
        LevelType levelType;
        [SerializeField]
        bool prefilPlayers;
        [SerializeField]
        bool clickable;

        /// <summary>
        /// Sets both the number of cards built and the highest count the switchbox offers.
        /// </summary>
        int MAX_PLAYERS = 4;
        ArenaPlayerCard[] Cards;
        Players players;
        SettingsDataManager settings;

        private void Awake()
        {
            settings = Singleton<DataLayer>.Instance.SettingsDataManager;
            players = Singleton<DataLayer>.Instance.Players;
            buildCards();

            playerCount.As<int>().List.Value = Enumerable.Range(1, MAX_PLAYERS).ToList();
            // The handler is attached before the saved count is assigned, so a change notification
            // from that assignment can run EnablePlayer.
            playerCount.As<int>().Value.OnValueChanged += EnablePlayer;
            playerCount.Value.Value = settings.Value.PlayerSettings[levelType].Length;
        }

        void buildCards()
        {
            // Each saved PlayerType is turned back into its Player, so cards beyond the saved
            // count start with no player.
            var savedPlayers = settings.Value.PlayerSettings[levelType].Select(playerType => players.AllPlayers[playerType]).ToArray();
            Cards = new ArenaPlayerCard[MAX_PLAYERS];
            for (int i = 0; i < Cards.Length; i++)
            {
                Cards[i] = cardsHolder.transform.InstantiateChild<ArenaPlayerCard>(arenaPlayerCardPrefab);
                if (i < savedPlayers.Length)
                {
                    Cards[i].Player = savedPlayers[i];
                }
            }

            foreach (var card in Cards)
            {
                if (clickable)
                {
                    // Each handler captures its own card from the foreach variable, so a click
                    // flips the card that raised it.
                    card.OnValueSelected += (Model.Player type) =>
                    {
                        flipCard(card, card.Player.ActorType == ActorType.CPU ? ActorType.Human : ActorType.CPU);
                        SaveCards();
                    };
                }
            }
        }

        void flipCard(ArenaPlayerCard card, ActorType target)
        {
            // Gathers the target-type players already on visible cards and removes them from all
            // players of that type. The rest are ordered by PlayerType declaration order and the
            // first is taken. The flipped card is left out of Display because its current player
            // is not of the target type or is null. If every player of the target type is already
            // shown, First throws.
            List<PlayerType> Display = Cards.Where(c => c.gameObject.activeSelf && c.Player?.ActorType == target).Select(c => c.Player.PlayerType).ToList();
            List<PlayerType> All = players.AllPlayers.Values.Where(p => p.ActorType == target).Select(p => p.PlayerType).ToList();

            var newType = All.Except(Display).OrderBy(p => Utils.getEnumValues<PlayerType>().IndexOf(p));

            card.Player = players.AllPlayers[newType.First()];
        }

        void EnablePlayer(int count)
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                // With count 2, cards 0 and 1 stay active and cards 2 and 3 are hidden with their
                // players cleared.
                Cards[i].gameObject.SetActive(i < count);
                if (i < count)
                {
                    if (Cards[i].Player == null)
                    {
                        // A newly visible empty card gets a human player when prefilPlayers is
                        // set, otherwise a CPU player.
                        flipCard(Cards[i], prefilPlayers ? ActorType.Human : ActorType.CPU);
                    }
                }
                else
                {
                    Cards[i].Player = null;
                }
            }
            SaveCards();
        }

        void SaveCards()
        {
            // Hidden cards were cleared, so only visible cards are stored, in card order. This
            // keeps the saved length equal to the count that Awake reads back.
            settings.Value.PlayerSettings[levelType] = Cards.Where(c => c.Player != null).Select(c => c.Player.PlayerType).ToArray();
            settings.Save();
        }
    }
}
