using System.Reflection;
using BriviTo.RemoteOpAchievementFix;
using RoR2;
using RoR2.Achievements;
using Xunit;

public class RemoteOpAchievementFixTests
{
    // The survivor's body (index 0), a drone's own body and its RemoteOp body.
    static readonly CharacterBody survivor = new(), drone = new() { bodyIndex = (BodyIndex)1 },
        remoteOp = new() { bodyIndex = (BodyIndex)2 };

    static RemoteOpAchievementFixTests()
    {
        // Awake is non-public, so it is called by reflection, as the loader does. It must run
        // before any test so the hooks are installed.
        typeof(RemoteOpAchievementFixPlugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(new RemoteOpAchievementFixPlugin(), null);
        // Drone index 0 pairs body 1 with RemoteOp body 2, so the catalog finds the drone from
        // either index.
        DroneCatalog.drones.Add((drone.bodyIndex, remoteOp.bodyIndex));
    }

    // Grants the achievement (one that requires the survivor's body unless given) in the given body.
    static bool Grants(CharacterBody body, BaseAchievement achievement = null)
    {
        // By default the achievement requires body index 0, the survivor's, so the RemoteOp body
        // (2) fails that requirement.
        achievement ??= new() { requiredBodyIndex = 0 };
        achievement.localUser = new() { cachedBody = body };
        achievement.Grant();
        return achievement.granted;
    }

    [Fact]
    public void GrantsAreHeldBackInTheRemoteOpBodyButForRunEvents()
    {
        Assert.True(Grants(survivor));
        Assert.True(Grants(drone));
        Assert.True(Grants(null));
        // A plain achievement keeps requiredBodyIndex None and so requires no body.
        Assert.True(Grants(remoteOp, new BaseAchievement()));
        Assert.False(Grants(remoteOp));
        // This subclass has the same requirement yet goes through, so whether a grant is held back
        // depends on the achievement's type.
        Assert.True(Grants(remoteOp, new BasePerSurvivorClearGameMonsoonAchievement { requiredBodyIndex = 0 }));
    }

    [Fact]
    public void GrantsGoThroughWhileTheGameIsOver()
    {
        // The handler runs inside the hooked game-over call, so the grant is checked while that
        // call is still running.
        Run.onClientGameOverGlobal += (run, report) => Assert.True(Grants(remoteOp));
        new Run().OnClientGameOver(new());
        Assert.False(Grants(remoteOp));
    }

    [Fact]
    public void BodyRequirementIsKeptInTheRemoteOpBody()
    {
        var achievement = new BaseAchievement { localUser = new() { cachedBody = survivor }, requiredBodyIndex = 0 };
        achievement.HandleBodyChangedForBodyRequirement();
        achievement.localUser.cachedBody = remoteOp;
        // The stub alone would set the flag false here, because body 2 differs from the required
        // 0. The hook keeps the requirement met.
        achievement.HandleBodyChangedForBodyRequirement();
        Assert.True(achievement.meetsBodyRequirement);
    }
}
