// Stand-in for Rewired (Guavaman): controllers (keyboard read from UnityEngine.Input, custom controllers, joysticks),
// their maps and element assignments, and the enums they use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Imitates Rewired's controllers with fewer enum members than the library, which also has a
    /// Mouse controller type and a Negative axis range. Only the keyboard reads real input, from
    /// Unity's legacy Input class.
    /// </summary>
    public enum ControllerType { Keyboard = 0, Joystick = 2, Custom = 20 }
    public enum ControllerElementType { Axis = 0, Button = 1 }
    public enum AxisRange { Full = 0, Positive = 1 }
    public enum Pole { Positive = 0, Negative = 1 }

    public enum ModifierKeyFlags { }

    public struct ControllerPollingInfo
    {
        public bool success;
        public ControllerElementType elementType;
        public int elementIdentifierId;
        public KeyCode keyboardKey;
    }

    public class ControllerStatusChangedEventArgs : EventArgs { }

    public abstract class Controller
    {
        public string name { get; }
        public ControllerType type { get; }
        public int id { get; }

        protected Controller(string name, ControllerType type, int id)
        {
            this.name = name;
            this.type = type;
            this.id = id;
        }

        /// <summary>
        /// Controllers other than the keyboard never report a pressed element here, unlike Rewired,
        /// which polls their hardware.
        /// </summary>
        public virtual ControllerPollingInfo PollForFirstElementDown()
        {
            return new ControllerPollingInfo();
        }

        internal abstract float Value(ActionElementMap element);
        internal abstract string ElementName(ControllerElementType elementType, int elementId, KeyCode key);
        internal abstract List<ActionElementMap> DefaultMap();

        internal static ActionElementMap Element(int actionId, ControllerElementType t, int elementId, string name, KeyCode key, Pole pole)
        {
            return new ActionElementMap { actionId = actionId, elementType = t, elementIdentifierId = elementId, elementIdentifierName = name, keyCode = key, axisContribution = pole };
        }
    }

    public sealed class Keyboard : Controller
    {
        static readonly KeyCode[] keys = ((KeyCode[])Enum.GetValues(typeof(KeyCode))).Distinct()
            .Where(k => k != KeyCode.None && !k.ToString().StartsWith("Mouse") && !k.ToString().StartsWith("Joystick")).ToArray();

        internal Keyboard() : base("Keyboard", ControllerType.Keyboard, 0) { }

        public override ControllerPollingInfo PollForFirstElementDown()
        {
            var info = base.PollForFirstElementDown();
            foreach (var k in keys)
            {
                if (!Input.GetKeyDown(k)) continue;
                info.success = true;
                info.elementType = ControllerElementType.Button;
                info.elementIdentifierId = (int)k;
                info.keyboardKey = k;
                break;
            }
            return info;
        }

        internal override float Value(ActionElementMap e) { return Input.GetKey(e.keyCode) ? 1 : 0; }
        internal override string ElementName(ControllerElementType t, int elementId, KeyCode key) { return key.ToString(); }

        /// <summary>
        /// These bindings are fixed in code, while Rewired builds default maps from its input
        /// configuration.
        /// </summary>
        internal override List<ActionElementMap> DefaultMap()
        {
            var map = new List<ActionElementMap>();
            void Add(int action, KeyCode k, Pole p) => map.Add(Element(action, ControllerElementType.Button, (int)k, k.ToString(), k, p));
            Add(ReInput.Horizontal, KeyCode.D, Pole.Positive);
            Add(ReInput.Horizontal, KeyCode.A, Pole.Negative);
            Add(ReInput.Vertical, KeyCode.W, Pole.Positive);
            Add(ReInput.Vertical, KeyCode.S, Pole.Negative);
            Add(ReInput.Horizontal, KeyCode.RightArrow, Pole.Positive);
            Add(ReInput.Horizontal, KeyCode.LeftArrow, Pole.Negative);
            Add(ReInput.Vertical, KeyCode.UpArrow, Pole.Positive);
            Add(ReInput.Vertical, KeyCode.DownArrow, Pole.Negative);
            return map;
        }
    }

    public class CustomController : Controller
    {
        static readonly string[] axisNames = { "Horizontal", "Vertical" };

        internal CustomController(string name, int id) : base(name, ControllerType.Custom, id) { }

        /// <summary>
        /// A custom controller always reads 0 here. Rewired's custom controllers return the values
        /// their owner sets through SetAxisValue and SetButtonValue.
        /// </summary>
        internal override float Value(ActionElementMap e) { return 0; }

        internal override string ElementName(ControllerElementType t, int elementId, KeyCode key)
        {
            return elementId >= 0 && elementId < axisNames.Length ? axisNames[elementId] : "Element " + elementId;
        }

        internal override List<ActionElementMap> DefaultMap()
        {
            return new List<ActionElementMap>
            {
                Element(ReInput.Horizontal, ControllerElementType.Axis, 0, axisNames[0], KeyCode.None, Pole.Positive),
                Element(ReInput.Vertical, ControllerElementType.Axis, 1, axisNames[1], KeyCode.None, Pole.Positive)
            };
        }
    }

    public class Joystick : Controller
    {
        public Guid hardwareTypeGuid { get; }

        internal Joystick(string name, int id, Guid hardwareTypeGuid) : base(name, ControllerType.Joystick, id)
        {
            this.hardwareTypeGuid = hardwareTypeGuid;
        }

        /// <summary>
        /// Joysticks always read 0 and get an empty default map. In Rewired they read the device
        /// and load maps from the input configuration.
        /// </summary>
        internal override float Value(ActionElementMap e) { return 0; }
        internal override string ElementName(ControllerElementType t, int elementId, KeyCode key) { return "Element " + elementId; }
        internal override List<ActionElementMap> DefaultMap() { return new List<ActionElementMap>(); }
    }

    public class ActionElementMap
    {
        static int nextId;

        public int id { get; internal set; } = nextId++;
        public int actionId { get; internal set; }
        public ControllerElementType elementType { get; internal set; }
        public int elementIdentifierId { get; internal set; }
        public string elementIdentifierName { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        public AxisRange axisRange { get; internal set; }
        public Pole axisContribution { get; internal set; }
        public bool invert { get; internal set; }
        public ModifierKeyFlags modifierKeyFlags { get; internal set; }

        internal static void Reserve(int usedId) { nextId = Math.Max(nextId, usedId + 1); }
    }

    public struct ElementAssignment
    {
        public ControllerElementType elementType;
        public int elementIdentifierId;
        public AxisRange axisRange;
        public KeyCode keyboardKey;
        public ModifierKeyFlags modifierKeyFlags;
        public int actionId;
        public Pole axisContribution;
        public bool invert;
        public int elementMapId;

        public ElementAssignment(ControllerType type, ControllerElementType elementType, int elementIdentifierId, AxisRange axisRange,
            KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution, bool invert, int elementMapId)
        {
            this.elementType = elementType;
            this.elementIdentifierId = elementIdentifierId;
            this.axisRange = axisRange;
            this.keyboardKey = keyboardKey;
            this.modifierKeyFlags = modifierKeyFlags;
            this.actionId = actionId;
            this.axisContribution = axisContribution;
            this.invert = invert;
            this.elementMapId = elementMapId;
        }
    }

    public class ControllerMap
    {
        internal readonly List<ActionElementMap> elements;
        internal readonly Controller controller;

        internal ControllerMap(Controller controller, List<ActionElementMap> elements)
        {
            this.controller = controller;
            this.elements = elements ?? controller.DefaultMap();
        }

        public IEnumerable<ActionElementMap> AllMaps { get { return elements; } }

        public bool ReplaceElementMap(ElementAssignment a)
        {
            var e = elements.FirstOrDefault(m => m.id == a.elementMapId);
            if (e == null) elements.Add(e = new ActionElementMap());
            e.actionId = a.actionId;
            e.elementType = a.elementType;
            e.elementIdentifierId = a.elementIdentifierId;
            e.elementIdentifierName = controller.ElementName(a.elementType, a.elementIdentifierId, a.keyboardKey);
            e.keyCode = a.keyboardKey;
            e.axisRange = a.axisRange;
            e.axisContribution = a.axisContribution;
            e.invert = a.invert;
            e.modifierKeyFlags = a.modifierKeyFlags;
            return true;
        }
    }
}
