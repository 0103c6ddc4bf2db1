/*
 * Players keyed by slot; HumanPlayers filters lazily, so each enumeration reflects the
 * dictionary's current contents.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Model
{
    public class Players
    {
        public Dictionary<PlayerType, Player> AllPlayers = new Dictionary<PlayerType, Player>();

        public IEnumerable<Player> HumanPlayers => AllPlayers.Values.Where(p => p.ActorType == ActorType.Human);
    }
}
