/*
 * Keeps one score card per player entity, adding a card on that entity's first score change; at
 * the end every card is hidden and the winner card shows the top scorer.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Model;
using System.Collections.Generic;
using System.Linq;
using Assets.Base.Scripts;
using Assets.Scripts.UI.Components;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ArenaUI : MonoBehaviour
    {
		public RectTransform ScoreRoot;
		public ArenaScoreCard ArenaCardPrefab;

	    public ScoreCard WinnerCard;

        private readonly Dictionary<GameEntity, ScoreCard> PlayerScores = new Dictionary<GameEntity, ScoreCard>();
        public void AddScoreCard(GameEntity activePlayer)
		{
            var team = activePlayer.GetComponent<GameEntity>().Team;
			// The entity's Team is the key into AllPlayers.
			var player = Singleton<DataLayer>.Instance.Players.AllPlayers[team];
            
			var scoreCard = ScoreRoot.transform
				.InstantiateChild(ArenaCardPrefab)
				.gameObject
				.AddComponent<ScoreCard>();

			scoreCard.LinkPlayer(player, activePlayer);
			scoreCard.Score = 0;
			// Dictionary.Add throws on a duplicate entity, which is why ScoreChanged checks the
			// key before adding.
			PlayerScores.Add(activePlayer, scoreCard);
		} 

		public void HideCards()
		{
		    WinnerCard.gameObject.SetActive(true);
            // First throws when no card has been added yet; among equal scores, whichever entry
            // the dictionary enumerates first wins.
            var winner = PlayerScores.OrderByDescending(s => s.Value.Score).First();

		    PlayerScores.Foreach(s => s.Value.GetComponent<ArenaScoreCard>().Hide(true));
		    WinnerCard.LinkPlayer(Singleton<DataLayer>.Instance.Players.AllPlayers[winner.Key.Team], winner.Key);
		    WinnerCard.Score = winner.Value.Score;
        }

		public void ScoreChanged(GameEntity player, int score)
		{
			if (!PlayerScores.ContainsKey(player))
				AddScoreCard(player);
		    
		    var card = PlayerScores[player];
		    card.Score = score;
            card.DoVictoryPose();
            
		}
	}
}
