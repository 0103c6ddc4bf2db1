/*
 * Converts a block component's registered attributes to and from the string map in a MapBlock's
 * Attributes dictionary. A subclass calls sync for each attribute it wants persisted. sync picks a
 * private ITransformAttribute by the attribute's type parameter and stores it in the serializers
 * dictionary, keyed by the attribute. Save and Load walk only those registered attributes, so an
 * attribute takes part only after sync has run for it. Object references (GameObject, Collider)
 * are written as GUID strings through the guid managers of the serializer and deserializer, not by
 * value.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Builder.Fragment
{
    public abstract class BlockFragment : MonoBehaviour, IBlockFragment
    {
        /// <summary>
        /// Keyed by attribute instance, and only entries added through sync are saved or loaded.
        /// Calling sync twice on one attribute replaces its transform rather than adding a second
        /// entry.
        /// </summary>
        private readonly Dictionary<IBlockAttribute, ITransformAttribute> serializers =
            new Dictionary<IBlockAttribute, ITransformAttribute>();

        /// <summary>
        /// Save and Load here do not read this property; they iterate the keys of serializers
        /// instead.
        /// </summary>
        public abstract IEnumerable<IBlockAttribute> Attributes { get; }

        /// <summary>
        /// Writes each registered attribute whose Value is non-null under its Name, overwriting any
        /// existing entry. A null-valued attribute leaves whatever the MapBlock already held for
        /// that name.
        /// </summary>
        public virtual void Save(MapBlock mapBlock, MapSerializer serializer)
        {
            foreach (var attribute in serializers.Keys)
                if (attribute.Value != null)
                    mapBlock.Attributes[attribute.Name] = serializers[attribute].Serialize(attribute.Value, serializer);
        }

        /// <summary>
        /// A name that is absent from the MapBlock, or that maps to null, leaves the attribute's
        /// current Value unchanged, so values set before Load are kept in that case.
        /// </summary>
        public virtual void Load(MapBlock mapBlock, MapDeserializer deserializer)
        {
            foreach (var attribute in serializers.Keys)
            {
                if (!mapBlock.Attributes.ContainsKey(attribute.Name))
                    continue;

                var value = mapBlock.Attributes[attribute.Name];
                if (value != null)
                    attribute.Value = serializers[attribute].Deserialize(value, deserializer);
            }
        }

        #region sync methods

        /// <summary>
        /// Chooses the transform by exact type equality on T, so a related but different type falls
        /// through to the exception. For example, List&lt;int&gt; does not match
        /// IEnumerable&lt;int&gt;.
        /// </summary>
        protected void sync<T>(BlockAttribute<T> attribute)
        {
            if (typeof(T) == typeof(float))
                serializers[attribute] = new FloatTransform();

            else if (typeof(T) == typeof(int))
                serializers[attribute] = new IntTransform();

            else if (typeof(T) == typeof(Color[]))
                serializers[attribute] = new ColorsTransform();

            else if (typeof(T) == typeof(string))
                serializers[attribute] = new StringTransform();

            else if (typeof(T) == typeof(Vector2))
                serializers[attribute] = new Vector2Transform();

            else if (typeof(T) == typeof(Vector3))
                serializers[attribute] = new Vector3Transform();

            else if (typeof(T) == typeof(Vector4))
                serializers[attribute] = new Vector4Transform();

            else if (typeof(T) == typeof(GameObject))
                serializers[attribute] = new GameObjectTransform();

            else if (typeof(T) == typeof(Collider))
                serializers[attribute] = new ColliderTransform();

            else if (typeof(T) == typeof(Core.Scripts.Util.BezierCurve))
                serializers[attribute] = new BezierCurveTransform();

            else if (typeof(T) == typeof(IEnumerable<int>))
                serializers[attribute] = new PlayerPositionsTransform();

            else
                throw new InvalidOperationException("Attribute of type [" + typeof(T) + "] is not supported.");
        }

        #endregion

        #region inner Types

        /// <summary>
        /// Each transform converts between an attribute's boxed value and its string form. Only the
        /// GameObject and Collider transforms use the serializer and deserializer arguments, to
        /// resolve object references.
        /// </summary>
        private interface ITransformAttribute
        {
            string Serialize(object value, MapSerializer serializer);
            object Deserialize(string value, MapDeserializer deserializer);
        }

        private class FloatTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                // Invariant culture always writes the decimal point as '.', so 1.5 becomes "1.5"
                // whatever the system locale. This also keeps values from clashing with the comma
                // separators used by the vector formats.
                return FormattableString.Invariant($"{(float) value}");
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                return value.ToFloat().Value;
            }
        }

        private class IntTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                return ((int) value).ToString();
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                return value.ToInt().Value;
            }
        }

        private class ColorsTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                var colors = (Color[]) value;

                // Each color becomes a hex string and the results are comma-joined, so two colors
                // give "hexA,hexB". Deserialize splits on the same comma.
                return colors.JoinString(",", System.Extensions.ColorExtensions.colorToHex);
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                var colorStrings = value.Split(',');
                return colorStrings.Select(System.Extensions.ColorExtensions.hexToColor).ToArray();
            }
        }

        private class StringTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                return value.ToString();
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                return value;
            }
        }

        private class Vector2Transform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                var vec = (Vector2) value;
                return FormattableString.Invariant($"{vec.x},{vec.y}");
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                var floats = value.Split(',')
                    .Select(v => v.ToFloat().Value)
                    .ToArray();

                // A stored value holding a single number, such as "5", gives a one-element array.
                // Indexing floats[1] then throws, and the catch builds (5, 5), so one scalar fills
                // both components.
                try
                {
                    return new Vector2(floats[0], floats[1]);
                }
                catch (Exception)
                {
                    return new Vector2(floats[0], floats[0]);
                }
            }
        }

        private class Vector3Transform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                return SerializeVector3((Vector3) value);
            }

            public static string SerializeVector3(Vector3 vec)
            {
                // BezierCurveTransform also uses this for point positions and handles. Components
                // are comma-separated in invariant culture, so (1, 2.5, 0) becomes "1,2.5,0".
                return FormattableString.Invariant($"{vec.x},{vec.y},{vec.z}");
            }


            public object Deserialize(string value, MapDeserializer deserializer)
            {
                return DeserializeVector3(value);
            }

            public static Vector3 DeserializeVector3(string value)
            {
                var floats = value.Split(',')
                    .Select(v => v.ToFloat().Value)
                    .ToArray();
                // Reads the first three comma-separated numbers and ignores any extra ones.
                return new Vector3(floats[0], floats[1], floats[2]);
            }
        }

        private class Vector4Transform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                var vec = (Vector4) value;
                return FormattableString.Invariant($"{vec.x},{vec.y},{vec.z},{vec.w}");
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                var floats = value.Split(',')
                    .Select(v => v.ToFloat().Value)
                    .ToArray();
                // Reads four components; unlike Vector2Transform there is no fallback for shorter
                // input.
                return new Vector4(floats[0], floats[1], floats[2], floats[3]);
            }
        }

        private class GameObjectTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                // Writes the GUID that the serializer's guid manager returns for the object, not
                // the object itself. Deserialize looks the object up by that GUID in the
                // deserializer's guid manager.
                return serializer.GuidManager.getGuid((GameObject) value);
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                return deserializer.guidManager.getGameObject(value);
            }
        }

        private class ColliderTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                // A collider is stored through its GameObject's GUID. On load, GetComponent
                // returns the first Collider on the resolved object, which may be a different one
                // if that object has several.
                return serializer.GuidManager.getGuid(((Collider) value).gameObject);
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                return deserializer.guidManager.getGameObject(value).GetComponent<Collider>();
            }
        }

        private class PlayerPositionsTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                return ((IEnumerable<int>) value).JoinString(",", type => type + "");
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                // When IsNullOrEmpty holds, an empty sequence is returned instead of parsing the
                // text. Otherwise the Select is lazy, so the numbers are parsed each time the
                // result is enumerated; for example, "1, 2" yields 1 and then 2 after trimming.
                return value.IsNullOrEmpty()
                    ? Enumerable.Empty<int>()
                    : value.Split(',').Select(str => str.Trim().ToInt().Value);
            }
        }

        private class BezierCurveTransform : ITransformAttribute
        {
            public string Serialize(object value, MapSerializer serializer)
            {
                // Each point becomes "position& handle1& handle2& handleType", and points are
                // joined with '|'. The vectors use the comma format of SerializeVector3, so '&'
                // and '|' separate the fields and points without clashing with it.
                return ((Core.Scripts.Util.BezierCurve) value).Points
                    .Select(k => $"{Vector3Transform.SerializeVector3(k.Position)}& {Vector3Transform.SerializeVector3(k.Handle1)}& {Vector3Transform.SerializeVector3(k.Handle2)}& {k.HandleType.ToString()}")
                    .JoinString("|");
            }

            public object Deserialize(string value, MapDeserializer deserializer)
            {
                // Splits points on '|' and fields on '&', then finds the handle type by comparing
                // each enum value's name to the trimmed fourth field. First throws if no name
                // matches.
                return new Core.Scripts.Util.BezierCurve(
                    value.Split('|')
                    .Select(k => k.Split('&'))
                    .Select(k => new Core.Scripts.Util.BezierPoint()
                    {
                        Position = Vector3Transform.DeserializeVector3(k[0]),
                        Handle1 = Vector3Transform.DeserializeVector3(k[1]),
                        Handle2 = Vector3Transform.DeserializeVector3(k[2]),
                        HandleType = utils.Utils.getEnumValues<Core.Scripts.Util.BezierPoint.HandleTypeEnum>().First(h => h.ToString() == k[3].Trim())
                    }).ToArray()
                ); 
            }
        }

        #endregion
    }
}
