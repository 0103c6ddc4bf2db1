using System;
using UnityEngine;

namespace Assets.Core.Scripts.Util
{
    // A curve point; the handles are relative to Position (Handle1 towards the previous point, Handle2 towards the next).
    [Serializable]
    public class BezierPoint
    {
        public enum HandleTypeEnum
        {
            Connected,
            Broken,
            None
        }

        public Vector3 Position;
        public Vector3 Handle1;
        public Vector3 Handle2;
        public HandleTypeEnum HandleType;
    }
}
