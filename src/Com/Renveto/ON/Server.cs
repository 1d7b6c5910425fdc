/*
 * TCP listener thread. The constructor binds Port, and Run accepts connections in a loop, handing
 * each socket to its own started ServerHandler. The static clientList tracks open sockets, which
 * the handlers share through remove. stopServer ends the loop by clearing running and closing the
 * listener.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Java.Lang;
using Java.Net;
using Java.Util;
using System;

namespace com.renveto.on
{
    public partial class Server : Thread
    {
        public static int Port = 22222;
        public static System.Collections.Generic.List<Socket> clientList = new System.Collections.Generic.List<Socket>();
        string documentRoot;
        Context context;
        ServerSocket listener = null;
        bool running = true;
        public Server(string documentRoot, Context context)
        {
            this.documentRoot = documentRoot;
            this.context = context;
            // Binding happens here, so a port already in use fails at construction rather than in
            // Run.
            listener = new ServerSocket(Port);
        }

        public override void Run()
        {
            while (running)
            {
                try
                {
                    var clientSocket = listener.Accept();
                    var client = new Shared.Other.ServerHandler(documentRoot, context, clientSocket);
                    // Listed before the handler starts, so the handler's remove always finds it.
                    lock (clientList) clientList.Add(clientSocket);
                    client.Start();
                }
                catch (System.Exception e)
                {
                    Log.Error("Webserver", e.Message);
                }

            }

        }

        public void stopServer()
        {
            running = false;
            try
            {
                // Closing the socket makes a blocked Accept throw; Run logs that, then sees
                // running is false and exits.
                listener.Close();
            }
            catch (System.Exception e)
            {
                Log.Error("Webserver", e.Message);
            }
        }

        public static void remove(Socket s)
        {
            lock (clientList) clientList.Remove(s);
        }

    }
}
