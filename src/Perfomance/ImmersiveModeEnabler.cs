using Planet.Tools;
using UnityEngine;

namespace Planet.Perfomance
{
    /// <summary>
    /// Android immersive mode: the navigation bar is hidden so the game gets the whole screen.
    /// Elsewhere, and on Android before 4.4, it does nothing.
    /// </summary>
    public static class ImmersiveModeEnabler
    {
        private const int ImmersiveModeApiLevel = 19;
        private const string PlayerActivityClass = "com.neatplug.u3d.plugins.common.NPUnityPlayerActivity";

        public static void HideNavigationBar()
        {
            if (DeviceInfo.Platform != DeviceInfo.PlatformType.Android || DeviceInfo.ApiLevel < ImmersiveModeApiLevel)
            {
                return;
            }
            new AndroidJavaClass(PlayerActivityClass).CallStatic("hideNavigationBar");
        }
    }
}
