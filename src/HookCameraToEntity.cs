/*
 * Points the follow camera at the entity on start, releases it when the entity is killed and
 * points it back when the entity is revived.
 */
using Assets.Base.Scripts;
using Assets.Core.Scripts.Camera;
using UnityEngine;

namespace Assets.Scripts
{
    public class HookCameraToEntity : MonoBehaviour
    {
        public GameEntity Entity;
        public Follow FollowCamera;

        private void Start()
        {
            FollowCamera.Following = Entity.transform;
            Entity.OnEntityKilled += () => FollowCamera.Following = null;
            Entity.OnEntityRevived += () => FollowCamera.Following = Entity.transform;
        }
    }
}
