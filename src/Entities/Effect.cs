/*
 * A plain value type that groups an effect's name, kind, value and duration; its single
 * constructor sets all four fields.
 */
namespace Assets.Scripts.Entities
{
    public struct Effect
    {
        public string Name;
        public EffectType Type;
        public float Value;
        public float Duration;

        public Effect(string name, EffectType type, float value, float duration)
        {
            Name = name;
            Type = type;
            Value = value;
            Duration = duration;
        }
    }
}
