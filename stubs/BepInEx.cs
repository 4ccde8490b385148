// Stand-in for BepInEx, the mod loader that hosts the plugin: only what Plugin.cs uses.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version) { }
    }

    public class BaseUnityPlugin
    {
        protected ConsoleLog Logger { get; } = new ConsoleLog();
    }

    // Prints each line to the console with its level.
    public class ConsoleLog
    {
        public void LogInfo(string text) => Console.WriteLine("[Info] " + text);
        public void LogWarning(string text) => Console.WriteLine("[Warning] " + text);
    }
}
