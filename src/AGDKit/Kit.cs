using System;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace AGDKit
{
    public static class Kit
    {
        /// <summary>
        /// A mod's assets sit beside the assembly that holds the kit.
        /// </summary>
        public static string Asset(string relative)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Kit).Assembly.Location), relative);
        }

        public static void Warn(string message)
        {
            Debug.LogWarning(message);
        }

        public static void OnShutdown(Action action)
        {
            // Unhooked once it has run, so each registration runs for one quit only.
            Action once = null;
            once = () => { Application.quitting -= once; action(); };
            Application.quitting += once;
        }
    }
}
