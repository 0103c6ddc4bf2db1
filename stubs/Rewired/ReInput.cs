// Stand-in for Rewired (Guavaman): ReInput (players P1..P4, controllers, user data store), Player and its actions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Imitates Rewired's ReInput with two fixed actions, Horizontal and Vertical, and four fixed
    /// players, P1 to P4, with the keyboard given to P1. Rewired reads actions and players from its
    /// input configuration, and its AllPlayers also holds the System player. The connect and
    /// disconnect events are never raised here.
    /// </summary>
    public static class ReInput
    {
        internal const int Horizontal = 0, Vertical = 1;
        static readonly string[] actions = { "Horizontal", "Vertical" };

        internal static int ActionId(string name) { return Array.IndexOf(actions, name); }

        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static PlayerHelper players { get; } = new PlayerHelper(controllers.Keyboard);
        public static UserDataStore userDataStore { get; } = new UserDataStore();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public sealed class PlayerHelper
        {
            readonly List<Player> all = new List<Player>();

            internal PlayerHelper(Keyboard keyboard)
            {
                for (int i = 0; i < 4; i++) all.Add(new Player("P" + (i + 1)));
                all[0].controllers.AddController(keyboard, false);
            }

            public IList<Player> AllPlayers { get { return all; } }
            public Player GetPlayer(string name) { return all.FirstOrDefault(p => p.name == name); }
        }

        public sealed class ControllerHelper
        {
            static readonly string[] customNames = { "None", "Gyro", "Joystick" };
            readonly List<Controller> all = new List<Controller>();

            internal ControllerHelper() { all.Add(Keyboard = new Keyboard()); }

            public Keyboard Keyboard { get; }
            public IEnumerable<Controller> Controllers { get { return all; } }
            public IEnumerable<CustomController> CustomControllers { get { return all.OfType<CustomController>(); } }

            /// <summary>
            /// Here the source id only picks a name from a fixed table, and ids count up from 0. In
            /// Rewired it selects a custom controller defined in the input configuration.
            /// </summary>
            public CustomController CreateCustomController(int sourceId)
            {
                var name = sourceId >= 0 && sourceId < customNames.Length ? customNames[sourceId] : "Custom Controller " + sourceId;
                var c = new CustomController(name, CustomControllers.Count());
                all.Add(c);
                return c;
            }

            public Controller GetController(ControllerType type, int id)
            {
                return all.FirstOrDefault(c => c.type == type && c.id == id);
            }
        }
    }

    public class Player
    {
        public string name { get; }
        public ControllerHelper controllers { get; }

        internal Player(string name)
        {
            this.name = name;
            controllers = new ControllerHelper(this);
        }

        public float GetAxis(string actionName) { return GetAxis(ReInput.ActionId(actionName)); }

        public float GetAxis(int actionId)
        {
            float best = 0;
            foreach (var c in controllers.Active())
            {
                float sum = 0;
                foreach (var e in controllers.Map(c).elements.Where(e => e.actionId == actionId))
                {
                    float v = c.Value(e);
                    if (e.elementType == ControllerElementType.Button) v = e.axisContribution == Pole.Negative ? -v : v;
                    else if (e.axisRange != AxisRange.Full) v = e.axisRange == AxisRange.Positive ? Math.Max(v, 0) : Math.Min(v, 0);
                    sum += e.invert ? -v : v;
                }
                sum = Math.Max(-1, Math.Min(1, sum));
                if (Math.Abs(sum) > Math.Abs(best)) best = sum;
            }
            return best;
        }

        public sealed class ControllerHelper
        {
            readonly Player player;
            readonly List<Controller> list = new List<Controller>();
            readonly Dictionary<string, ControllerMap> mapsByController = new Dictionary<string, ControllerMap>();

            internal ControllerHelper(Player player)
            {
                this.player = player;
                maps = new MapHelper(this);
            }

            public MapHelper maps { get; }

            public void ClearAllControllers() { list.Clear(); }
            public void RemoveController(Controller controller) { list.Remove(controller); }

            public void AddController(ControllerType controllerType, int controllerId, bool removeFromOtherPlayers)
            {
                var c = ReInput.controllers.GetController(controllerType, controllerId);
                if (c != null) AddController(c, removeFromOtherPlayers);
            }

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (removeFromOtherPlayers)
                    foreach (var p in ReInput.players.AllPlayers) p.controllers.RemoveController(controller);
                if (!list.Contains(controller)) list.Add(controller);
            }

            public Controller GetController(ControllerType controllerType, int controllerId)
            {
                return list.FirstOrDefault(c => c.type == controllerType && c.id == controllerId);
            }

            internal IEnumerable<Controller> Active() { return list.ToList(); }

            internal static string Key(Player p, ControllerType type, int id) { return p.name + "|" + (int)type + "|" + id; }

            internal ControllerMap Map(Controller c)
            {
                var key = Key(player, c.type, c.id);
                if (!mapsByController.TryGetValue(key, out var map))
                    mapsByController[key] = map = new ControllerMap(c, ReInput.userDataStore.Saved(key));
                return map;
            }

            internal IEnumerable<KeyValuePair<string, ControllerMap>> AllMaps() { return mapsByController; }

            public sealed class MapHelper
            {
                readonly ControllerHelper owner;

                internal MapHelper(ControllerHelper owner) { this.owner = owner; }

                public IList<ControllerMap> GetMaps(Controller controller)
                {
                    return controller != null && owner.list.Contains(controller) ? new List<ControllerMap> { owner.Map(controller) } : new List<ControllerMap>();
                }

                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    foreach (var map in owner.list.Where(c => c.type == controllerType).Select(owner.Map))
                    {
                        map.elements.Clear();
                        map.elements.AddRange(map.controller.DefaultMap());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewired's UserDataStore is an abstract base that a component such as
    /// UserDataStore_PlayerPrefs implements. This one is concrete and keeps every saved map in a
    /// single PlayerPrefs string.
    /// </summary>
    public class UserDataStore
    {
        const string PrefsKey = "Rewired.UserData";
        readonly Dictionary<string, List<ActionElementMap>> saved = new Dictionary<string, List<ActionElementMap>>();

        internal List<ActionElementMap> Saved(string key)
        {
            return saved.TryGetValue(key, out var list) ? list.ToList() : null;
        }

        public void Save()
        {
            foreach (var kv in ReInput.players.AllPlayers.SelectMany(p => p.controllers.AllMaps())) saved[kv.Key] = kv.Value.elements;
            var lines = saved.Select(kv => kv.Key + "|" + string.Join(";",
                kv.Value.Select(e => string.Join(",", e.id, e.actionId, (int)e.elementType, e.elementIdentifierId, e.elementIdentifierName,
                    (int)e.keyCode, (int)e.axisRange, (int)e.axisContribution, e.invert ? 1 : 0, (int)e.modifierKeyFlags))));
            PlayerPrefs.SetString(PrefsKey, string.Join("\n", lines));
            PlayerPrefs.Save();
        }

        public void Load()
        {
            saved.Clear();
            foreach (var line in PlayerPrefs.GetString(PrefsKey, "").Split('\n'))
            {
                var parts = line.Split('|');
                if (parts.Length != 4) continue;
                saved[parts[0] + "|" + parts[1] + "|" + parts[2]] = parts[3].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s =>
                {
                    var f = s.Split(',');
                    int I(int i) => int.Parse(f[i]);
                    ActionElementMap.Reserve(I(0));
                    return new ActionElementMap
                    {
                        id = I(0), actionId = I(1), elementType = (ControllerElementType)I(2), elementIdentifierId = I(3), elementIdentifierName = f[4],
                        keyCode = (KeyCode)I(5), axisRange = (AxisRange)I(6), axisContribution = (Pole)I(7), invert = I(8) == 1,
                        modifierKeyFlags = (ModifierKeyFlags)I(9)
                    };
                }).ToList();
            }
            foreach (var p in ReInput.players.AllPlayers)
                foreach (var kv in p.controllers.AllMaps())
                    if (saved.TryGetValue(kv.Key, out var list))
                    {
                        kv.Value.elements.Clear();
                        kv.Value.elements.AddRange(list);
                    }
        }
    }
}
