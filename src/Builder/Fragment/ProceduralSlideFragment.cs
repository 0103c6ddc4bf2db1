/*
 * Exposes twelve settings of a ProceduralSlide component on the same GameObject as block
 * attributes. These cover the curved slide's size, its segment and UV scale vectors, and four
 * Bezier profiles. Each attribute reads its field directly and, when set, writes the field and
 * then calls Build on the slide. Awake builds all twelve before it passes them to sync, and
 * Attributes returns them in the order they are declared.
 */
namespace Assets.Scripts.Builder.Fragment
{
    using Assets.Core.Scripts.Util;
    using Assets.Scripts.Builder.Attributes;
    using Assets.Scripts.Entities.Procedural;
    using UnityEngine;

    public class ProceduralSlideFragment : BlockFragment
    {
        private BlockAttribute<float> radius;
        private BlockAttribute<float> width;
        private BlockAttribute<float> angleLength;
        private BlockAttribute<float> depth;
        private BlockAttribute<Vector2> segments;
        private BlockAttribute<float> slope;
        private BlockAttribute<Vector2> uvScale;
        private BlockAttribute<float> height;
        /// <summary>
        /// The four BezierCurve attributes are handled like the scalar ones: a new curve replaces
        /// the old one by assignment and then triggers Build.
        /// </summary>
        private BlockAttribute<BezierCurve> depthProfile;
        private BlockAttribute<BezierCurve> slopeProfile;
        private BlockAttribute<BezierCurve> depthProgressionProfile;
        private BlockAttribute<BezierCurve> heightProfile;

        /// <summary>
        /// Builds a fresh list on each call. The order matches the field declarations and the sync
        /// calls in Awake. Before Awake runs, every entry is null.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new System.Collections.Generic.List<IBlockAttribute>
                {
                    this.radius,
                    this.width,
                    this.angleLength,
                    this.depth,
                    this.segments,
                    this.slope,
                    this.uvScale,
                    this.height,
                    this.depthProfile,
                    this.slopeProfile,
                    this.depthProgressionProfile,
                    this.heightProfile,
                };
            }
        }

        /// <summary>
        /// Needs a ProceduralSlide on the same GameObject. The local slide reference is captured by
        /// all twenty-four getter and setter lambdas, so the fragment always edits that one
        /// component.
        /// </summary>
        private void Awake()
        {
            var slide = this.GetComponent<ProceduralSlide>();

            // The setter assigns before it calls Build, so Build always works from the value just
            // written. Because every setter calls Build, a change to many attributes at once
            // rebuilds the slide once per attribute.
            this.radius = new BlockAttribute<float>(() => slide.radius, value =>
            {
                slide.radius = value;
                slide.Build();
            }, "radius");

            this.width = new BlockAttribute<float>(() => slide.width, value =>
            {
                slide.width = value;
                slide.Build();
            }, "width");

            this.angleLength = new BlockAttribute<float>(() => slide.angleLength, value =>
            {
                slide.angleLength = value;
                slide.Build();
            }, "angleLength");

            this.depth = new BlockAttribute<float>(() => slide.depth, value =>
            {
                slide.depth = value;
                slide.Build();
            }, "depth");

            // Segments and uvScale are Vector2 values, so the whole pair is replaced in a single
            // assignment, followed by one Build.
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

            this.height = new BlockAttribute<float>(() => slide.height, value =>
            {
                slide.height = value;
                slide.Build();
            }, "height");

            this.depthProfile = new BlockAttribute<BezierCurve>(() => slide.depthProfile, value =>
            {
                slide.depthProfile = value;
                slide.Build();
            }, "depthProfile");

            this.slopeProfile = new BlockAttribute<BezierCurve>(() => slide.slopeProfile, value =>
            {
                slide.slopeProfile = value;
                slide.Build();
            }, "slopeProfile");

            this.depthProgressionProfile = new BlockAttribute<BezierCurve>(() => slide.depthProgressionProfile, value =>
            {
                slide.depthProgressionProfile = value;
                slide.Build();
            }, "depthProgressionProfile");

            this.heightProfile = new BlockAttribute<BezierCurve>(() => slide.heightProfile, value =>
            {
                slide.heightProfile = value;
                slide.Build();
            }, "heightProfile");

            // Sync runs only after all twelve attributes have been created, so each call gets a
            // fully constructed attribute.
            this.sync(this.radius);
            this.sync(this.width);
            this.sync(this.angleLength);
            this.sync(this.depth);
            this.sync(this.segments);
            this.sync(this.slope);
            this.sync(this.uvScale);
            this.sync(this.height);
            this.sync(this.depthProfile);
            this.sync(this.slopeProfile);
            this.sync(this.depthProgressionProfile);
            this.sync(this.heightProfile);
        }
    }
}
