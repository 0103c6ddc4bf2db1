/*
 * Holds a width and height pair with an aspect ratio, component-wise addition and subtraction, and
 * a "W:H" string form. A static list of five resolutions is built once, scaled down from the
 * largest screen resolution.
 */
using System.Linq;

using UnityEngine;
using Newtonsoft.Json;
using RectTransform = UnityEngine.RectTransform;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Assets.Core.Extensions;

namespace Assets.Scripts.UI
{
    public struct UiResolution
    {
        public int Width;
        public int Height;

        public static readonly ReadOnlyCollection<UiResolution> Resolutions =
            CreateResolutions().ToList().AsReadOnly();

        public UiResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Aspect is derived from the two fields, so it is left out of JSON.
        /// </summary>
        [JsonIgnore]
        public float Aspect
        {
            get { return (float)Width / Height; }
        }

        private static IEnumerable<UiResolution> CreateResolutions()
        {
            // The largest mode by pixel area is used. If Screen.resolutions is empty, the current
            // screen size is used instead.
            var last = Screen.resolutions.IsEmpty()
                ? new UiResolution(Screen.width, Screen.height)
                : Screen.resolutions
                        .Select(r => new UiResolution(r.width, r.height))
                        .OrderBy(r => r.Width * r.Height).Last();

            // Integer division truncates odd sizes. For example, 1920x1080 gives a half of
            // 960x540, a quarter of 480x270 and an eighth of 240x135.
            var half = new UiResolution(last.Width / 2, last.Height / 2);
            var quarter = new UiResolution(half.Width / 2, half.Height / 2);
            var eighth = new UiResolution(quarter.Width / 2, quarter.Height / 2);

            // The list is in ascending order. For 1920x1080 it holds 480x270, 720x405, 960x540,
            // 1440x810 and 1920x1080.
            return new List<UiResolution>
            {
                quarter,
                quarter + eighth,
                half,
                half + quarter,
                last,
            };
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Width, Height);
        }

        public static UiResolution operator +(UiResolution a, UiResolution b)
        {
            return new UiResolution(a.Width + b.Width, a.Height + b.Height);
        }

        public static UiResolution operator -(UiResolution a, UiResolution b)
        {
            return new UiResolution(a.Width - b.Width, a.Height - b.Height);
        }
    }
}
