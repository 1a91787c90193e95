/*
 * Stops achievements that require a specific body from reacting or being granted while the local
 * user's current body is a RemoteOp drone body. Three game methods are wrapped: body-requirement
 * handling, granting, and the client's game over. A body-change notification is dropped while the
 * user is in such a body. A grant for a body-restricted achievement is dropped too, unless the
 * achievement descends from a listed run-event type or the grant comes while game over is being
 * handled. A static flag set around the game-over call opens that window, and a per-type cache
 * saves repeated type checks.
 */
using System;
using System.Collections.Generic;
using BepInEx;
using RoR2;
using RoR2.Achievements;
using RoR2.Achievements.Bandit2;
using RoR2.Achievements.Captain;
using RoR2.Achievements.Commando;
using RoR2.Achievements.Croco;
using RoR2.Achievements.Engi;
using RoR2.Achievements.Huntress;
using RoR2.Achievements.Loader;
using RoR2.Achievements.Mage;
using RoR2.Achievements.Merc;
using RoR2.Achievements.Railgunner;
using RoR2.Achievements.Toolbot;
using RoR2.Achievements.Treebot;
using RoR2.Achievements.VoidSurvivor;

namespace BriviTo.RemoteOpAchievementFix
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public sealed class RemoteOpAchievementFixPlugin : BaseUnityPlugin
    {
        public const string PluginGuid = "BriviTo.RemoteOpAchievementFix";
        public const string PluginName = "RemoteOpAchievementFix";
        public const string PluginVersion = "1.0.0";

        /// <summary>
        /// Installs the hooks when the plugin object wakes, and nothing here removes them.
        /// </summary>
        void Awake()
        {
            RemoteOpAchievements.Init();
        }
    }

    // Keeps achievements that require a specific body from being granted
    // while the local user controls a RemoteOp drone.
    internal static class RemoteOpAchievements
    {
        internal static void Init()
        {
            // Each handler receives the game's original method as orig, and the game's behaviour
            // happens only when the handler calls it.
            On.RoR2.Achievements.BaseAchievement.HandleBodyChangedForBodyRequirement +=
                HandleBodyChanged;
            On.RoR2.Achievements.BaseAchievement.Grant += Grant;
            On.RoR2.Run.OnClientGameOver += OnClientGameOver;
        }

        // Types of achievements that can only be earned by surviving a full run.
        // These are still granted while in RemoteOp.
        private static readonly Type[] runEventTypes =
        {
            typeof(BasePerSurvivorClearGameMonsoonAchievement),
            typeof(BasePerSurvivorBeatBrotherMaxKarmaAchievement),

            typeof(BasePerSurvivorClearGameHexesAchievement),
            typeof(BasePerSurvivorClearUltimaAchievement),
            typeof(BasePerSurvivorClearChampRushAchievement),
            typeof(BasePerSurvivorPurgeAchievement),
            typeof(BasePerSurvivorDecompileAchievement),
            typeof(CrocoClearGameRestackAchievement),
            typeof(ToolbotBeatArenaLaterAchievement),

            typeof(CommandoMeridianEventTriggerAchievement),
            typeof(HuntressMeridianEventTriggerAchievement),
            typeof(Bandit2MeridianEventTriggerAchievement),
            typeof(ToolbotMeridianEventTriggerAchievement),
            typeof(EngiMeridianEventTriggerAchievement),
            typeof(MageMeridianEventTriggerAchievement),
            typeof(MercMeridianEventTriggerAchievement),
            typeof(TreebotMeridianEventTriggerAchievement),
            typeof(LoaderMeridianEventTriggerAchievement),
            typeof(CrocoMeridianEventTriggerAchievement),
            typeof(CaptainMeridianEventTriggerAchievement),
            typeof(RailgunnerMeridianEventTriggerAchievement),
            typeof(VoidSurvivorMeridianEventTriggerAchievement)
        };

        // Achievement type -> does its type descend from above types?
        private static readonly Dictionary<Type, bool> runEventCache = new Dictionary<Type, bool>();

        // Set while the client's game over is being handled; grants are let through then.
        private static bool inGameOver;

        private static void HandleBodyChanged(
            On.RoR2.Achievements.BaseAchievement.orig_HandleBodyChangedForBodyRequirement orig,
            BaseAchievement self)
        {
            // With no cached body, or a body that is not a RemoteOp body, the game's handling runs
            // as normal; otherwise it is skipped entirely.
            if (!IsRemoteOpBody(self.localUser.cachedBody))
            {
                orig(self);
            }
        }

        private static void Grant(On.RoR2.Achievements.BaseAchievement.orig_Grant orig,
            BaseAchievement self)
        {
            // A grant is dropped only when all four conditions hold. An achievement whose required
            // body is None always passes.
            if (self.requiredBodyIndex != BodyIndex.None
                && !inGameOver
                && IsRemoteOpBody(self.localUser.cachedBody)
                && !IsRunEvent(self.GetType()))
            {
                // Returning without calling orig means nothing is granted on this call.
                return;
            }

            orig(self);
        }

        private static void OnClientGameOver(On.RoR2.Run.orig_OnClientGameOver orig,
            Run self, RunReport runReport)
        {
            // The flag is set before orig so that grants raised during game-over processing pass
            // the check; finally clears it even if orig throws.
            inGameOver = true;
            try
            {
                orig(self, runReport);
            }
            finally
            {
                inGameOver = false;
            }
        }

        private static bool IsRemoteOpBody(CharacterBody body)
        {
            // Unity's object truthiness makes a null or destroyed body count as not RemoteOp.
            if (!body)
            {
                return false;
            }
            // A body counts only when the catalog's RemoteOp body for its drone is this same body
            // index. A body with no drone entry fails, and so does a drone body whose RemoteOp
            // body is a different index.
            DroneIndex droneIndex = DroneCatalog.GetDroneIndexFromBodyIndex(body.bodyIndex);
            return droneIndex != DroneIndex.None
                && DroneCatalog.GetRemoteOpBodyIndexFromDroneIndex(droneIndex)
                    == body.bodyIndex;
        }

        private static bool IsRunEvent(Type type)
        {
            if (!runEventCache.TryGetValue(type, out var isRunEvent))
            {
                // IsAssignableFrom matches a listed type itself and any subclass of it. Both true
                // and false results are stored, so the array is scanned once per concrete
                // achievement type.
                runEventCache[type] = isRunEvent = Array.Exists(runEventTypes,
                    t => t.IsAssignableFrom(type));
            }
            return isRunEvent;
        }
    }
}
