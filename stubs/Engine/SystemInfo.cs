// Stand-in for UnityEngine.SystemInfo: the device is this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.OSVersion.Platform + " " + Environment.MachineName; } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                // Hashes the machine name here, where Unity reads an identifier of the device.
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
