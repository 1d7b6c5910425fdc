/*
 * Part of the Server thread: a server socket field, a port defaulting to 8888 and a static client
 * list shared by all instances. The static remove and stop methods have empty bodies and return at
 * once.
 */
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
    public partial class Server : Thread
    {
        ServerSocket serverSocket;
        public int port = 8888;

        private static ArrayList clients = new ArrayList();

        public static void remove(Java.Lang.Object socket)
        {
        }

        public static void stop()
        {
        }

    }
}
