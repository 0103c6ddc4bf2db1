/*
 * Exposes seven settings of a ProceduralSlideStraight component on the same GameObject as block
 * attributes. These are its Vector3 size, segment and UV scale vectors, a Vector4 height offset,
 * and two Bezier profiles. Every setter writes its field and then calls Build, so each edit
 * rebuilds the straight slide. Awake creates all seven and then passes each one to sync.
 */
namespace Assets.Scripts.Builder.Fragment
{
    using Assets.Core.Scripts.Util;
    using Assets.Scripts.Builder.Attributes;
    using Assets.Scripts.Entities.Procedural;
    using UnityEngine;

    public class ProceduralSlideStraightFragment : BlockFragment
    {
        private BlockAttribute<Vector3> size;
        private BlockAttribute<Vector2> segments;
        private BlockAttribute<float> slope;
        private BlockAttribute<Vector2> uvScale;
        private BlockAttribute<BezierCurve> slopeProfile;
        private BlockAttribute<Vector4> heightOffset;
        private BlockAttribute<BezierCurve> heightProfile;

        /// <summary>
        /// Returns a new list each time, in declaration order. It holds nulls until Awake has run.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new System.Collections.Generic.List<IBlockAttribute>
                {
                    this.size,
                    this.segments,
                    this.slope,
                    this.uvScale,
                    this.slopeProfile,
                    this.heightOffset,
                    this.heightProfile,
                };
            }
        }

        /// <summary>
        /// The straight slide component must sit on the same GameObject. All the lambdas capture
        /// this one reference.
        /// </summary>
        private void Awake()
        {
            var slide = this.GetComponent<ProceduralSlideStraight>();

            // The field is written before Build is called, so Build reads the new size. The same
            // write-then-Build order holds for every setter below.
            this.size = new BlockAttribute<Vector3>(() => slide.size, value =>
            {
                slide.size = value;
                slide.Build();
            }, "size");

            this.segments = new BlockAttribute<Vector2>(() => slide.segments, value =>
            {
                slide.segments = value;
                slide.Build();
            }, "segments");

            this.slope = new BlockAttribute<float>(() => slide.slope, value =>
            {
                slide.slope = value;
                slide.Build();
            }, "slope");

            this.uvScale = new BlockAttribute<Vector2>(() => slide.uvScale, value =>
            {
                slide.uvScale = value;
                slide.Build();
            }, "uvScale");

            this.slopeProfile = new BlockAttribute<BezierCurve>(() => slide.slopeProfile, value =>
            {
                slide.slopeProfile = value;
                slide.Build();
            }, "slopeProfile");

            // HeightOffset is a Vector4, so all four components change together with a single
            // Build.
            this.heightOffset = new BlockAttribute<Vector4>(() => slide.heightOffset, value =>
            {
                slide.heightOffset = value;
                slide.Build();
            }, "heightOffset");

            this.heightProfile = new BlockAttribute<BezierCurve>(() => slide.heightProfile, value =>
            {
                slide.heightProfile = value;
                slide.Build();
            }, "heightProfile");

            // Sync is called once per attribute, after every attribute is built.
            this.sync(this.size);
            this.sync(this.segments);
            this.sync(this.slope);
            this.sync(this.uvScale);
            this.sync(this.slopeProfile);
            this.sync(this.heightOffset);
            this.sync(this.heightProfile);
        }
    }
}
