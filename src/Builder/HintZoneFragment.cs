/*
 * Exposes a sibling HintZone's text as one string attribute named "hint", which reads and writes
 * the zone's Text directly, with no rebuild step.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Entities.Zone;
using UnityEngine;

namespace Assets.Scripts.Builder {
    public class HintZoneFragment : BlockFragment {
        public BlockAttribute<string> Message;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes {
            get {
                var att = new System.Collections.Generic.List<IBlockAttribute>();
                att.Add(Message);
                return att;
            }
        }

        void Awake() {
            var hint = GetComponent<HintZone>();
            // The field is named Message, but the attribute name is "hint".
            Message = new BlockAttribute<string>(() => hint.Text, value => hint.Text = value, "hint");
            sync(Message);
        }
    }
}
