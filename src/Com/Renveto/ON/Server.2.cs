using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using Java.Net;
using Java.IO;
using Shared;
using Shared.Other;
using Java.Lang;

namespace com.renveto.on
{
    /// <summary>
    /// Accepting thread that hands each connection to a new ServerHandler on port 8888.
    /// </summary>
    public class Server : Thread
    {
        ServerSocket serverSocket;
        public int port = 8888;

        private string documentRoot;
        private Context context;

        /// <summary>
        /// Static, so the list is shared by every Server instance.
        /// </summary>
        private static ArrayList clients = new ArrayList();

        public Server(string d, Context con)
        {
            documentRoot = d;
            context = con;
        }

        public override void Run()
        {
            try
            {
                Log.Debug("Webserver", Java.Net.InetAddress.LocalHost.ToString() + " port " + port);
                serverSocket = new ServerSocket();
                // ReuseAddress lets a restarted service rebind the port while old connections are
                // still closing.
                serverSocket.ReuseAddress = true;
                var readAddress = new InetSocketAddress(Inet6Address.GetByAddress(InetAddress.LocalHost.GetAddress()), port);
                serverSocket.Bind(readAddress);
                // Runs until Accept throws, for example when stopServer closes the socket.
                while (true)
                {
                    Java.Net.Socket socket = serverSocket.Accept();
                    clients.Add(socket);
                    ServerHandler serverthread = new ServerHandler(documentRoot, context, socket);
                    serverthread.Start();
                }
            }
            catch (SocketException e)
            {
                e.PrintStackTrace();
            }
            catch (System.Exception e)
            {
                Throwable.FromException(e).PrintStackTrace();
            }
        }

        public static void remove(Java.Lang.Object socket)
        {
        }

        public static void stop()
        {
        }

        /// <summary>
        /// Before Run has created the socket, the resulting null reference is caught and only
        /// logged.
        /// </summary>
        public void stopServer()
        {
            try
            {
                serverSocket.Close();
            }
            catch (NullPointerException e)
            {
                e.PrintStackTrace();
            }
        }
    }
}
