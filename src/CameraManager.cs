/*
 * Keeps one camera per player type, gives every camera the shared background colour along with
 * global fog and ambient settings, and rearranges viewports into a split screen. Assigning a
 * camera through the indexer is the step that applies colour and layout to it.
 */
using Assets.Scripts.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Scripts
{
    public class CameraManager : MonoBehaviour
    {
        private readonly IDictionary<PlayerType, Camera> cameraMap = new Dictionary<PlayerType, Camera>();
        private Color background;

        /// <summary>
        /// Searches the scene by tag on every access rather than caching the result.
        /// </summary>
        public static CameraManager Instance => GameObject.FindGameObjectWithTag("CameraManager").GetComponent<CameraManager>();

        public Color Background
        {
            get { return background; }
            set
            {
                background = value;
                foreach (var camera in Cameras) setBackgroundColor(camera, value);
            }
        }

        /// <summary>
        /// Distinct makes a camera assigned to several player types count once in the split-screen
        /// layout.
        /// </summary>
        public List<Camera> Cameras => cameraMap.Values.Distinct().ToList();

        private void setBackgroundColor(Camera camera, Color color)
        {
            camera.backgroundColor = color;
            camera.clearFlags = CameraClearFlags.Color;
            // These settings are global, so each call rewrites them with the same values for every
            // camera.
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientSkyColor = "0xE8EAEA".hexToColor();
            RenderSettings.fogColor = color;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogStartDistance = 20;
            RenderSettings.fogEndDistance = 50;

        }

        public Camera this[PlayerType playerType]
        {
            // Throws if no camera was assigned for this player type.
            get { return cameraMap[playerType]; }
            set
            {
                cameraMap[playerType] = value;
                // Until Background is set, this applies the default Color value.
                setBackgroundColor(cameraMap[playerType], Background);
                adjustSplitScreen();
            }
        }

        private void adjustSplitScreen()
        {
            var cameras = Cameras;
            switch (cameras.Count)
            {
                case 1:
                    cameras[0].rect = new Rect(0, 0, 1, 1);
                    break;
                case 2:
                    cameras[0].rect = new Rect(0, 0, 0.5f, 1);
                    cameras[1].rect = new Rect(0.5f, 0, 0.5f, 1);
                    break;
                case 3:
                    // Viewport rects are normalised with the origin at the bottom left, so three
                    // cameras fill the top half and the bottom-left quarter, leaving the
                    // bottom-right empty.
                    cameras[0].rect = new Rect(0, 0.5f, 0.5f, 0.5f);
                    cameras[1].rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                    cameras[2].rect = new Rect(0, 0, 0.5f, 0.5f);
                    break;
                case 4:
                    cameras[0].rect = new Rect(0, 0.5f, 0.5f, 0.5f);
                    cameras[1].rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                    cameras[2].rect = new Rect(0, 0, 0.5f, 0.5f);
                    cameras[3].rect = new Rect(0.5f, 0, 0.5f, 0.5f);
                    break;
                // With no cameras or more than four, the existing rects are left unchanged.
                default:
                    break;
            }
        }
    }
}
