// Stand-in for the game's ZSteamSocket: a send queue over a Steam connection that answers 1 for a package it accepts.
using System;
using System.Collections.Generic;

public class ZSteamSocket
{
    public Func<byte[], int> Connection;
    public Queue<byte[]> SendQueue = new Queue<byte[]>();
    public int TotalSent;

    public void Send(byte[] package)
    {
        SendQueue.Enqueue(package);
        SendQueuedPackages();
    }

    private void SendQueuedPackages()
    {
        int sent = 0;
        while (SendQueue.Count > 0)
        {
            byte[] package = SendQueue.Peek();
            int length = package.Length;
            int result = Connection(package);
            if (result == 1)
            {
                SendQueue.Dequeue();
                sent += length;
            }
            else
            {
                Console.WriteLine("Failed to send data " + result);
                break;
            }
        }
        TotalSent += sent;
    }
}
