using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using UnityEngine;

namespace Assets.Scripts.Builder.Serialization
{
    /// <summary>
    /// Wrapper for <see cref="Block"/> used to enforce serialization using a different pipeline than the original
    ///   serializer. Only properties that are listed in the original <see cref="Block"/> should exist in this class.
    /// </summary>
    public class MapBlock
    {
        /// <summary>
        /// The name of the block.
        /// </summary>
        public string Name;

        /// <summary>
        /// The unique instance id inside the map
        /// </summary>
        public string GUID;

        /// <summary>
        /// The prefab this block resides on.
        /// </summary>
        public string ID;

        /// <summary>
        /// True only if this block is a GROUP.
        /// </summary>
        public bool Group;

        /// <summary>
        /// The group this block resides in, if any.
        /// </summary>
        public string GroupID;

        /// <summary>
        /// The prefab this block is from.
        /// </summary>
        public string PrefabId;

        /// <summary>
        /// The position of this block.
        /// </summary>
        public Vector3 Position;

        /// <summary>
        /// The rotation of this block.
        /// </summary>
        public Vector3 Rotation;

        /// <summary>
        /// The scale of this block.
        /// </summary>
        public Vector3 Scale;

        /// <summary>
        /// A container that holds all attributes this block has.
        /// </summary>
        public IDictionary<string, string> Attributes;

        /// <summary>
        /// Initialize an empty map block.
        /// </summary>
        /// <param name="scale">the initial scale</param>
        /// <param name="attributes">any initial attributes</param>
        public MapBlock(Vector3? scale = null, Dictionary<string, string> attributes = null)
        {
            // Initialize with the specified scale, otherwise default to Vector3.One
            Scale = scale == null ? Vector3.one : scale.Value;

            // Initialize with the specified attribute container, otherwise default to an empty dictionary
            Attributes = attributes ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Helper method for Newtonsoft that determines when the property "Scale" should be serialized.
        /// </summary>
        public bool ShouldSerializeScale()
        {
            // Unity's Vector3 inequality is approximate, so a scale within about 1e-5 of one is
            // left out of the output. Equals, however, compares scale exactly.
            return Scale != Vector3.one;
        }

        /// <summary>
        /// Helper method for Newtonsoft that determines when the property "Attributes" should be serialized.
        /// </summary>
        public bool ShouldSerializeAttributes()
        {
            // An empty attribute container is left out of the output.
            return Attributes.Any();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so a subclass instance never equals a base
            // MapBlock.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            MapBlock other = (MapBlock)obj;
            // Only Name, Position, Rotation, Scale, ID and Attributes take part; GUID, Group,
            // GroupID and PrefabId are ignored, so two instances of the same block in different
            // places or groups compare equal. Because dictionary keys are unique, equal counts
            // plus no pair missing from the other means the same key/value pairs, regardless of
            // order.
            return string.Equals(Name, other.Name)
                   && Position.Equals(other.Position)
                   && Rotation.Equals(other.Rotation)
                   && Scale.Equals(other.Scale)
                   && string.Equals(ID, other.ID)
                   && Attributes.Count == other.Attributes.Count
                   && !Attributes.Except(other.Attributes).Any();
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            int hashCode = Name == null ? 0 : Name.GetHashCode();
            hashCode = (hashCode * 397) ^ Position.GetHashCode();
            hashCode = (hashCode * 397) ^ Rotation.GetHashCode();
            hashCode = (hashCode * 397) ^ Scale.GetHashCode();
            hashCode = (hashCode * 397) ^ (ID == null ? 0 : ID.GetHashCode());
            // XOR over the pairs gives the same result in any order, matching the
            // order-independent attribute comparison above. Any field added to Equals must also be
            // mixed in here.
            hashCode = (hashCode * 397) ^ Attributes.Aggregate(0, (hash, pair) => hash ^ ((pair.Key.GetHashCode() * 397) ^ (pair.Value == null ? 0 : pair.Value.GetHashCode())));
            return hashCode;
        }

        /// <summary>
        /// Compares two instances of a MapBlock
        /// </summary>
        protected bool Equals(MapBlock other)
        {
            return Equals(Attributes, other.Attributes);
        }

        /// <summary>
        /// Equality operator for a MapBlock
        /// </summary>
        public static bool operator ==(MapBlock left, MapBlock right)
        {
            // This resolves to the static object.Equals, which returns true for two nulls and
            // false for one null before calling the override.
            return Equals(left, right);
        }

        /// <summary>
        /// Inequality operator for a MapBlock
        /// </summary>
        public static bool operator !=(MapBlock left, MapBlock right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Retrieves a block attribute by it's key if it exists.
        /// </summary>
        /// <param name="key">The key of the attribute</param>
        /// <returns>The attribute value or NULL</returns>
        public string GetAttribute(string key)
        {
            return Attributes.GetValueOrDefault(key, null);
        }

        /// <summary>
        /// Handles retrieving an attribute and splits it on its pipe-delimiter so it returns a list of values instead
        ///   of a single split-able string.
        /// </summary>
        /// <param name="key">The key of the attribute</param>
        /// <returns>The attribute value in a list or an empty list</returns>
        public IEnumerable<string> GetAttributes(string key)
        {
            // A missing key gives an empty sequence. An empty value gives one empty element, and
            // "a||b" gives "a", "", "b".
            return GetAttribute(key)?.Split('|').ToList() ?? Enumerable.Empty<string>();
        }
    }
}
