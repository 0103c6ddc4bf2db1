/*
 * Switchbox items whose Value setter also updates their look: one shows an input element's name in
 * upper case, the other tints its background with the chosen player's color.
 */
using Assets.Core.Scripts.Ui.Components;
using Assets.Scripts.Model;
using Rewired;
using System;
using System.Extensions;

namespace Assets.Scripts.UI.Components {
    public class ActionElementSwitchboxItem: SwitchboxItem {
        public override object Value {
            get => base.Value;
            set {
                base.Value = value;
                text.Text = (value as ActionElementMap).elementIdentifierName.ToUpper();
            }
        }
    }

    public class PlayerSwitchboxItem : SwitchboxItem {
        public override object Value {
            get => base.Value;
            set {
                base.Value = value;
                // Value must be a boxed PlayerType, else .Value throws.
                var playerType = (value as PlayerType?).Value;
                OnBackgroundColor = Singleton<DataLayer>.Instance.Players.AllPlayers[playerType].Color.hexToColor();
            }
        }
    }
}
