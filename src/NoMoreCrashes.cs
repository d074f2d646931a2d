/*
 * Rewrites the IL of ZSteamSocket.SendQueuedPackages as it loads. Awake applies the Harmony
 * patches in this assembly, and the nested transpiler finds the first sequence that loads local 3,
 * pushes 1 and branches when they differ. It turns those instructions into no-ops, so the code
 * after the branch runs whatever local 3 holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using BepInEx;
using HarmonyLib;

namespace NoMoreCrashes
{
    [BepInPlugin(GUID, GUID, VERSION)]
    public class NoMoreCrashes : BaseUnityPlugin
    {
        private const string GUID = "evrovel.NoMoreCrashes";
        private const string VERSION = "1.1.0";

        private void Awake() => new Harmony(GUID).PatchAll();

        [HarmonyPatch(typeof(ZSteamSocket), "SendQueuedPackages")]
        private static class ZSteamSocket_SendQueuedPackages_Patch
        {
            [HarmonyTranspiler]
            private static IEnumerable<CodeInstruction> FixingIssue(IEnumerable<CodeInstruction> code)
            {
                var instructions = code.ToList();

                for (int index = 0; index < instructions.Count - 3; index++)
                {
                    bool loadLocalVar = instructions[index].opcode == OpCodes.Ldloc_3;
                    bool loadInt4 = instructions[index + 1].opcode == OpCodes.Ldc_I4_1;
                    bool notEqualComparison = instructions[index + 2].opcode == OpCodes.Bne_Un || instructions[index + 2].opcode == OpCodes.Bne_Un_S;

                    if (loadLocalVar && loadInt4 && notEqualComparison)
                    {
                        // All three become nops together so the stack stays balanced: the two
                        // pushed values vanish along with the branch that popped them.
                        instructions[index].opcode = OpCodes.Nop;
                        instructions[index + 1].opcode = OpCodes.Nop;
                        instructions[index + 2].opcode = OpCodes.Nop;
                        break;
                    }
                }

                return instructions;
            }
        }
    }
}
