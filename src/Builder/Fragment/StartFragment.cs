/*
 * Exposes the StartCheckpoint's set of starting player numbers as a single block attribute named
 * "Starting Players". Awake creates it and then passes it to sync.
 */
namespace Assets.Scripts.Builder.Fragment
{
    using System.Collections.Generic;
    using Assets.Core.Extensions;
    using Assets.Scripts.Builder.Attributes;
    using Assets.Scripts.Entities;

    public class StartFragment : BlockFragment
    {
        public BlockAttribute<IEnumerable<int>> StartingPlayers;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new System.Collections.Generic.List<IBlockAttribute>
                {
                    this.StartingPlayers,
                };
            }
        }

        private void Awake()
        {
            // Needs a StartCheckpoint on the same GameObject.
            var start = this.GetComponent<StartCheckpoint>();
            // The getter returns the checkpoint's value as it is. The setter passes any incoming
            // sequence through ToSet before storing it.
            this.StartingPlayers = new BlockAttribute<IEnumerable<int>>(() => start.StartingPlayers,
                value => { start.StartingPlayers = value.ToSet(); }, "Starting Players");
            
            this.sync(this.StartingPlayers);
        }
    }
}
