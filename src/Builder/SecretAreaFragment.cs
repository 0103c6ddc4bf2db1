/*
 * Exposes the unlock level name of a SecretAreaZone as a string block attribute named "Unlock
 * Level Name". Awake finds the zone on this GameObject or one of its children, keeps it, wraps its
 * LevelName in the attribute, and then passes the attribute to sync.
 */
namespace Assets.Scripts.Builder
{
    using Assets.Scripts.Builder.Attributes;
    using Assets.Scripts.Builder.Fragment;
    using Assets.Scripts.Zone;

    public class SecretAreaFragment : BlockFragment
    {
        public BlockAttribute<string> LevelNameAttribute;
        private SecretAreaZone zone;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new System.Collections.Generic.List<IBlockAttribute>
                {
                    LevelNameAttribute,
                };
            }
        }

        private void Awake()
        {
            // The zone is cached in a field and read by both lambdas. It has to exist when the
            // attribute is read or written.
            this.zone = this.GetComponentInChildren<SecretAreaZone>();
            
            this.LevelNameAttribute = new BlockAttribute<string>(() => this.zone.LevelName,
                value =>
                {
                    // Only stores the name. No rebuild or other call follows.
                    this.zone.LevelName = value;
                }, "Unlock Level Name");
            
            this.sync(this.LevelNameAttribute);
        }
    }
}
