/*
 * Runs the plug-in's Awake step, then sends each argument through a stub socket and prints what
 * stayed queued.
 */
#:project src
#:property PublishAot=false
using System.Text;
using HarmonyLib;

AccessTools.Method(typeof(NoMoreCrashes.NoMoreCrashes), "Awake").Invoke(new NoMoreCrashes.NoMoreCrashes(), null);
// Words over 8 UTF-8 bytes are refused with 25.
var socket = new ZSteamSocket { Connection = package => package.Length > 8 ? 25 : 1 };
foreach (var word in args)
    socket.Send(Encoding.UTF8.GetBytes(word));
Console.WriteLine($"{socket.SendQueue.Count} still queued, {socket.TotalSent} bytes sent");
