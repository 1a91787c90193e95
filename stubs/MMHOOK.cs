// Stand-in for MMHOOK_RoR2: MonoMod's On.RoR2 hooks, which the game stand-in runs.
using Achievement = RoR2.Achievements.BaseAchievement;
using GameRun = RoR2.Run;
using RoR2;

namespace On.RoR2.Achievements
{
    public static class BaseAchievement
    {
        public delegate void orig_HandleBodyChangedForBodyRequirement(Achievement self);
        public delegate void hook_HandleBodyChangedForBodyRequirement(
            orig_HandleBodyChangedForBodyRequirement orig, Achievement self);
        /// <summary>
        /// MMHOOK declares this as an event that installs a detour when a handler is added; here it
        /// is a plain field that the stub game calls directly.
        /// </summary>
        public static hook_HandleBodyChangedForBodyRequirement HandleBodyChangedForBodyRequirement;

        public delegate void orig_Grant(Achievement self);
        public delegate void hook_Grant(orig_Grant orig, Achievement self);
        public static hook_Grant Grant;
    }
}

namespace On.RoR2
{
    public static class Run
    {
        public delegate void orig_OnClientGameOver(GameRun self, RunReport runReport);
        public delegate void hook_OnClientGameOver(orig_OnClientGameOver orig, GameRun self,
            RunReport runReport);
        public static hook_OnClientGameOver OnClientGameOver;
    }
}
