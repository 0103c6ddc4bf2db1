/*
 * Exposes six shape settings of a ProceduralRail component on the same GameObject as editable
 * block attributes. Awake wraps each rail field in a BlockAttribute whose getter reads the field
 * and whose setter writes it and then calls Build, and afterwards passes all six to sync.
 * Attributes hands the same six back to the builder in a fixed order.
 */
namespace Assets.Scripts.Builder.Fragment
{
    using Assets.Core.Scripts.Util;
    using Assets.Scripts.Builder.Attributes;
    using Assets.Scripts.Entities.Procedural;
    using UnityEngine;

    public class ProceduralRailFragment : BlockFragment
    {
        private BlockAttribute<BezierCurve> curveXZ;
        private BlockAttribute<Vector2> curveSize;
        private BlockAttribute<float> innerRadius;
        private BlockAttribute<Vector2> segments;
        private BlockAttribute<float> slope;
        private BlockAttribute<BezierCurve> slopeProfile;

        /// <summary>
        /// Returns a new list on every call. Its entries are null until Awake has run, so callers
        /// should read it only after Awake.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new System.Collections.Generic.List<IBlockAttribute>
                {
                    this.curveXZ,
                    this.curveSize,
                    this.innerRadius,
                    this.segments,
                    this.slope,
                    this.slopeProfile,
                };
            }
        }
        
        /// <summary>
        /// The component must be on the same GameObject. Every lambda below captures this single
        /// local reference, so all six attributes read and write the same rail instance.
        /// </summary>
        private void Awake()
        {
            var block = this.GetComponent<ProceduralRail>();
            
            // Each setter assigns its field first and then calls Build, so Build sees the new
            // value. Setting three attributes in a row calls Build three times, once per change.
            this.curveXZ = new BlockAttribute<BezierCurve>(() => block.curveXZ, value =>
            {
                block.curveXZ = value;
                block.Build();
            }, "curveXZ");
            
            this.curveSize = new BlockAttribute<Vector2>(() => block.curveSize, value =>
            {
                block.curveSize = value;
                block.Build();
            }, "curveSize");
            
            this.innerRadius = new BlockAttribute<float>(() => block.innerRadius, value =>
            {
                block.innerRadius = value;
                block.Build();
            }, "innerRadius");
            
            this.segments = new BlockAttribute<Vector2>(() => block.segments, value =>
            {
                block.segments = value;
                block.Build();
            }, "segments");
            
            this.slope = new BlockAttribute<float>(() => block.slope, value =>
            {
                block.slope = value;
                block.Build();
            }, "slope");
            
            this.slopeProfile = new BlockAttribute<BezierCurve>(() => block.slopeProfile, value =>
            {
                block.slopeProfile = value;
                block.Build();
            }, "slopeProfile");
            
            // The sync calls come after all six attributes exist, so none of them receives a null.
            this.sync(this.curveXZ);
            this.sync(this.curveSize);
            this.sync(this.innerRadius);
            this.sync(this.segments);
            this.sync(this.slope);
            this.sync(this.slopeProfile);
        }
    }
}
