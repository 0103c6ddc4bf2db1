/*
 * Card showing one player's name, actor type and colour; when clicked it raises OnValueSelected
 * with the shown player.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components {
    public class ArenaPlayerCard : MonoBehaviour, IPointerClickHandler {
        [SerializeField]
        private Text playerName;
        [SerializeField]
        private Text actorType;
        [SerializeField]
        private Image background;

        private Model.Player player;

        public event Action<Model.Player> OnValueSelected;

        public Model.Player Player {
            get => player;
            set {
                player = value;
                // A null player blanks both texts but keeps the previous background colour.
                playerName.text = value?.ToString().ToUpper();
                actorType.text = value?.ActorType.ToString().ToUpper();
                // Player colours are hex strings such as "0xFFFFFF", parsed with hexToColor.
                if (value != null) background.color = value.Color.hexToColor();
            }
        }

        public void OnPointerClick(PointerEventData eventData) {
            OnValueSelected?.Invoke(player);
        }
    }
}
