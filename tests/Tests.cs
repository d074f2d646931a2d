/*
 * Checks the plug-in two ways: running Awake and then sending through the stub socket, and feeding
 * hand-built opcodes straight to its nested FixingIssue method.
 */
#:package xunit.v3@3.2.2
#:project ../src
#:property PublishAot=false
using System.Reflection.Emit;
using HarmonyLib;
using Xunit;

public class NoMoreCrashesTests
{
    [Fact]
    public void AwakeLetsRefusedPackagesLeaveTheQueue()
    {
        AccessTools.Method(typeof(NoMoreCrashes.NoMoreCrashes), "Awake").Invoke(new NoMoreCrashes.NoMoreCrashes(), null);
        var socket = new ZSteamSocket { Connection = package => package.Length > 8 ? 25 : 1 };
        // Refused with 25; the unaltered send loop would break and leave it at the head, holding
        // the next package behind it.
        socket.Send(new byte[9]);
        socket.Send(new byte[1]);
        Assert.Empty(socket.SendQueue);
    }

    [Fact]
    public void FixingIssueTurnsOnlyTheFirstComparisonIntoNops()
    {
        // Holds two copies of the result-equals-1 comparison, the second using the short branch
        // form.
        var code = new[] { OpCodes.Ldarg_0, OpCodes.Ldloc_3, OpCodes.Ldc_I4_1, OpCodes.Bne_Un, OpCodes.Ldloc_3, OpCodes.Ldc_I4_1, OpCodes.Bne_Un_S, OpCodes.Ret };
        var patch = AccessTools.Inner(typeof(NoMoreCrashes.NoMoreCrashes), "ZSteamSocket_SendQueuedPackages_Patch");
        var result = (IEnumerable<CodeInstruction>)AccessTools.Method(patch, "FixingIssue").Invoke(null, new object[] { code.Select(opcode => new CodeInstruction(opcode)) });
        Assert.Equal(new[] { OpCodes.Ldarg_0, OpCodes.Nop, OpCodes.Nop, OpCodes.Nop }.Concat(code.Skip(4)), result.Select(instruction => instruction.opcode));
    }
}
