#:package xunit.v3@3.2.2
#:project ../src
#:property PublishAot=false
using HarmonyLib;
using Xunit;

public class NoMoreCrashesTests
{
    [Fact]
    public void AwakeLetsRefusedPackagesLeaveTheQueue()
    {
        AccessTools.Method(typeof(NoMoreCrashes.NoMoreCrashes), "Awake").Invoke(new NoMoreCrashes.NoMoreCrashes(), null);
        var socket = new ZSteamSocket { Connection = package => package.Length > 8 ? 25 : 1 };
        socket.Send(new byte[9]);
        socket.Send(new byte[1]);
        Assert.Empty(socket.SendQueue);
    }
}
