// Stand-in for the Unity engine (not available here): SystemInfo, facts about the device.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // The same for every run on this machine: a hex hash of the machine and user names.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
