/*
 * Reports whether the device has an accelerometer, read on each access.
 */
using UnityEngine;

namespace Assets.Base.Scripts.input
{
    public static class Accelerometer
    {
        public static bool IsSupported
        {
            get { return SystemInfo.supportsAccelerometer; }
        }
    }
}
