// Stand-in for BepInEx, the game's plug-in loader: a plug-in's attribute and base class.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BepInPlugin : Attribute
    {
        public readonly string name, version;

        /// <summary>
        /// The guid is dropped here, unlike BepInEx, which keeps it as GUID.
        /// </summary>
        public BepInPlugin(string guid, string name, string version) =>
            (this.name, this.version) = (name, version);
    }

    public abstract class BaseUnityPlugin { }
}
