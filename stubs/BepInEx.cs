// Stand-in for the BepInEx mod loader: the plug-in attribute, and a base class that logs to the console.
using System;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version) => Name = name;

        public string Name { get; }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        protected ManualLogSource Logger => new ManualLogSource { SourceName = GetType().GetCustomAttribute<BepInPlugin>().Name };
    }

    public class ManualLogSource
    {
        public string SourceName;

        public void LogInfo(object data) => Console.WriteLine("[Info: " + SourceName + "] " + data);
    }
}
