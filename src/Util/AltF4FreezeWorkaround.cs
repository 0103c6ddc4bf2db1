using System.Diagnostics;
using UnityEngine;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// Works around the Windows player freezing when the application is closed.
    /// </summary>
    public class AltF4FreezeWorkaround : Singleton<AltF4FreezeWorkaround>
    {
        private void OnApplicationQuit()
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer) 
            {
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
