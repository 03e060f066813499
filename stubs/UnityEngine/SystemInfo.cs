// Stand-in for UnityEngine's SystemInfo (the Unity engine is not available here): the device's name, which is
// this machine's name, as Unity reports it on a desktop.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
    }
}
