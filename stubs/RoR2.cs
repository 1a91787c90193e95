// Stand-in for the game Risk of Rain 2: the types and members the plug-in uses.
using System.Collections.Generic;

namespace RoR2
{
    public enum BodyIndex { None = -1 }
    public enum DroneIndex { None = -1 }

    /// <summary>
    /// A Unity object also tests false once destroyed, but here a body tests false only when it is
    /// null.
    /// </summary>
    public class CharacterBody
    {
        public BodyIndex bodyIndex;

        // True for a body that is there, as for a Unity object.
        public static implicit operator bool(CharacterBody body) => body is object;
    }

    public class LocalUser { public CharacterBody cachedBody; }

    public static class DroneCatalog
    {
        // By drone index: its own body, and the body a player drives through RemoteOp.
        public static readonly List<(BodyIndex body, BodyIndex remoteOpBody)> drones =
            new List<(BodyIndex, BodyIndex)>();

        public static DroneIndex GetDroneIndexFromBodyIndex(BodyIndex bodyIndex) =>
            (DroneIndex)drones.FindIndex(d => d.body == bodyIndex || d.remoteOpBody == bodyIndex);

        public static BodyIndex GetRemoteOpBodyIndexFromDroneIndex(DroneIndex droneIndex) =>
            drones[(int)droneIndex].remoteOpBody;
    }

    public class RunReport { }

    public class Run
    {
        // Raised at the end of a run; achievements grant here.
        public static event System.Action<Run, RunReport> onClientGameOverGlobal;

        public void OnClientGameOver(RunReport runReport) =>
            (On.RoR2.Run.OnClientGameOver ?? ((orig, self, report) => orig(self, report)))(
                (self, report) => onClientGameOverGlobal?.Invoke(self, report), this, runReport);
    }
}

namespace RoR2.Achievements
{
    public class BaseAchievement
    {
        public LocalUser localUser;
        public BodyIndex requiredBodyIndex = BodyIndex.None;
        // What the originals record
        public bool meetsBodyRequirement, granted;

        public void HandleBodyChangedForBodyRequirement() =>
            (On.RoR2.Achievements.BaseAchievement.HandleBodyChangedForBodyRequirement
                ?? ((orig, self) => orig(self)))(self => self.meetsBodyRequirement =
                    self.localUser.cachedBody?.bodyIndex == self.requiredBodyIndex, this);

        public void Grant() =>
            (On.RoR2.Achievements.BaseAchievement.Grant ?? ((orig, self) => orig(self)))(
                self => self.granted = true, this);
    }

    /// <summary>
    /// These are empty here, whereas the game's classes carry their own logic.
    /// </summary>
    public class BasePerSurvivorClearGameMonsoonAchievement : BaseAchievement { }
    public class BasePerSurvivorBeatBrotherMaxKarmaAchievement : BaseAchievement { }
    public class BasePerSurvivorClearGameHexesAchievement : BaseAchievement { }
    public class BasePerSurvivorClearUltimaAchievement : BaseAchievement { }
    public class BasePerSurvivorClearChampRushAchievement : BaseAchievement { }
    public class BasePerSurvivorPurgeAchievement : BaseAchievement { }
    public class BasePerSurvivorDecompileAchievement : BaseAchievement { }
}

namespace RoR2.Achievements.Croco
{
    public class CrocoClearGameRestackAchievement : BaseAchievement { }
    public class CrocoMeridianEventTriggerAchievement : BaseAchievement { }
}

namespace RoR2.Achievements.Toolbot
{
    public class ToolbotBeatArenaLaterAchievement : BaseAchievement { }
    public class ToolbotMeridianEventTriggerAchievement : BaseAchievement { }
}

namespace RoR2.Achievements.Commando { public class CommandoMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Huntress { public class HuntressMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Bandit2 { public class Bandit2MeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Engi { public class EngiMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Mage { public class MageMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Merc { public class MercMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Treebot { public class TreebotMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Loader { public class LoaderMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Captain { public class CaptainMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.Railgunner { public class RailgunnerMeridianEventTriggerAchievement : BaseAchievement { } }
namespace RoR2.Achievements.VoidSurvivor { public class VoidSurvivorMeridianEventTriggerAchievement : BaseAchievement { } }
