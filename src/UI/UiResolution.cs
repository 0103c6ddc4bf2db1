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

        [JsonIgnore]
        public float Aspect
        {
            get { return (float)Width / Height; }
        }

        private static IEnumerable<UiResolution> CreateResolutions()
        {
            var last = Screen.resolutions.IsEmpty()
                ? new UiResolution(Screen.width, Screen.height)
                : Screen.resolutions
                        .Select(r => new UiResolution(r.width, r.height))
                        .OrderBy(r => r.Width * r.Height).Last();

            var t2 = new UiResolution(last.Width / 2, last.Height / 2);
            var t3 = new UiResolution(t2.Width / 2, t2.Height / 2);
            var t4 = new UiResolution(t3.Width / 2, t3.Height / 2);

            return new List<UiResolution>
            {
                t3,
                t3 + t4,
                t2,
                t2 + t3,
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
