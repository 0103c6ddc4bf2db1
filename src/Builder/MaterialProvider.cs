/*
 * Builds a fixed set of Standard-shader materials for a level and recolors them from the level's
 * hex colors. The constructor makes the floor and finish materials glossy, gives both finish
 * materials black checker textures, then applies the level colors. UpdateLevelColors sends each
 * color through SetMaterialColor by key, where "title" rebuilds the floor checker textures and
 * "background" goes to the camera. GetMaterial matches names to these materials by substring and
 * otherwise loads from Resources.
 */
using System;
using Assets.Scripts.Model;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Builder {
    public class MaterialProvider {
        public Material Medium = new Material(Shader.Find("Standard")) {name = "Medium"};
        public Material Accent = new Material(Shader.Find("Standard")) {name = "Accent"};
        public Material Floor = new Material(Shader.Find("Standard")) {name = "Floor", color = Color.white};
        public Material FloorAlt = new Material(Shader.Find("Standard")) {name = "FloorAlt", color = Color.white};
        public Material Finish = new Material(Shader.Find("Standard")) {name = "Finish", color = Color.white};
        public Material FinishAlt = new Material(Shader.Find("Standard")) {name = "FinishAlt", color = Color.white};
        public Material Light = new Material(Shader.Find("Standard")) {name = "Light"};

        public MaterialProvider(Level level) {
            Floor.SetFloat("_Glossiness", 1f);
            FloorAlt.SetFloat("_Glossiness", 1f);
            Finish.SetFloat("_Glossiness", 1f);
            Finish.mainTexture = GenTexture(Color.black);
            FinishAlt.SetFloat("_Glossiness", 1f);
            FinishAlt.mainTexture = GenTexture(Color.black, true);
            UpdateLevelColors(level);
        }

        public void UpdateLevelColors(Level level) {
            SetMaterialColor("medium", level.MediumColor.hexToColor());
            SetMaterialColor("accent", level.AccentColor.hexToColor());
            SetMaterialColor("light", level.LightColor.hexToColor());
            SetMaterialColor("title", level.titleColor.hexToColor());
            SetMaterialColor("background", level.BackgroundColor.hexToColor());
        }

        /// <summary>
        /// Keys that match no case are ignored. For "title", the old floor textures are destroyed
        /// before new ones are made, so repeated recolors don't pile up textures.
        /// </summary>
        public void SetMaterialColor(string mat, Color col) {
            switch (mat) {
                case "medium":
                    Medium.color = col;
                    break;
                case "light":
                    Light.color = col;
                    break;
                case "accent":
                    Accent.color = col;
                    // The Standard shader only shows _EmissionColor once the _EMISSION keyword is
                    // enabled.
                    Accent.EnableKeyword("_EMISSION");
                    Accent.SetColor("_EmissionColor", col);
                    break;
                case "title":
                    UnityEngine.Object.Destroy(Floor.mainTexture);
                    Floor.mainTexture = GenTexture(col);
                    UnityEngine.Object.Destroy(FloorAlt.mainTexture);
                    FloorAlt.mainTexture = GenTexture(col,true);
                    break;
                case "background":
                    CameraManager.Instance.Background = col;
                    break;
            }
        }

        public Material[] Materials {
            // Returns a new array on each call, always in this fixed order.
            get { return new Material[] {Medium, Accent, Floor, FloorAlt, Finish, FinishAlt, Light}; }
        }
        

        /// <summary>
        /// Draws a two-by-two checker on a 512x512 mipmapped texture. A pixel gets color2 when i
        /// and j fall on the same side of 256, and color1 otherwise. For example, i=10 and j=300
        /// gives color1. With invert off, color2 is white; invert swaps which quadrants are white.
        /// </summary>
        Texture2D GenTexture(Color color, bool invert = false) {
            Color color1 = !invert ? color : Color.white;
            Color color2 = !invert ? Color.white : color;

            int width = 512;
            int height = 512;
            var t = new Texture2D(width, height, TextureFormat.RGB24, true) {filterMode = FilterMode.Trilinear};
            
            var pixels = new Color[width * height];
            for (int i = 0; i < width; i++)
            for (int j = 0; j < height; j++) {
                pixels[i * width + j] = ((i < width / 2) == (j < height / 2)) ? color2 : color1;
            }
            t.SetPixels(pixels);

            // Apply uploads the pixel data and builds mipmaps; without it the SetPixels result is
            // not drawn.
            t.Apply();
            return t;
        }


        /// <summary>
        /// Matching ignores case, and the order of checks decides the result. "light" wins over
        /// everything, and the "alt" checks come before plain floor and finish, so "FloorAlt"
        /// returns FloorAlt rather than Floor. Any other name is loaded from Resources under
        /// Materials/.
        /// </summary>
        public Material GetMaterial(string name) {
            if (name.ToLower().Contains("light")) return Light;
            if (name.ToLower().Contains("floor") && name.ToLower().Contains("alt")) return FloorAlt;
            if (name.ToLower().Contains("floor")) return Floor;
            if (name.ToLower().Contains("finish") && name.ToLower().Contains("alt")) return FinishAlt;
            if (name.ToLower().Contains("finish")) return Finish;
            if (name.ToLower().Contains("medium")) return Medium;
            if (name.ToLower().Contains("accent")) return Accent;
            return Resources.Load<Material>("Materials/" + name);
        }
    }
}
