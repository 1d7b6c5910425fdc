/*
 * Android service that runs the embedded web server for as long as the service lives. Creation
 * prepares a document folder on external storage and starts a Server thread serving it, and
 * destruction stops that thread. OnBind returns null, so clients can start the service but cannot
 * bind to it. The isRunning flag keeps repeated starts from creating a second server.
 */
using System;


using Android.App;

using Android.Content;

using Android.OS;
using Java.IO;
using Android.Util;
using Android.Runtime;
using Java.Lang;

namespace Shared.Other
{
    [Android.App.Service]
    public class MusicService : Android.App.Service
    {
        private com.renveto.on.Server server;

        bool isRunning = false;

        public override IBinder OnBind(Intent intent)
        {

            return null;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            startServer();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            stopServer();
        }

        /// <summary>
        /// Rebuilt on each read from the external storage path and always ends with a slash, so
        /// callers append file names directly.
        /// </summary>
        private string documentRoot
        {
            get
            {
                return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/WebServer/";
            }
        }

        private void initDocumentRoot()
        {
            try
            {
                // Seed pages are written only when the folder is absent. An existing folder that
                // lacks the index, 403 or 404 pages is left as it is.
                if (!new Java.IO.File(documentRoot).Exists())
                {
                    new Java.IO.File(documentRoot).Mkdir();
                    BufferedWriter bw = new BufferedWriter(new FileWriter(documentRoot + "index.html"));
                    bw.Write("<html><head><title>Android Webserver</title>");
                    bw.Write("</head>");
                    bw.Write("<body>Willkommen auf dem Android Webserver.");
                    bw.Write("<br><br>Die HTML-Dateien liegen in " + documentRoot + ", der Sourcecode dieser App auf ");
                    bw.Write("<a href=\"https://repo.example/androidwebserver\">Github</a>");
                    bw.Write("</body></html>");

                    bw.Flush();
                    bw.Close();


                    bw = new BufferedWriter(new FileWriter(documentRoot + "403.html"));
                    bw.Write("<html><head><title>Error 403</title>");
                    bw.Write("</head>");
                    bw.Write("<body>403 - Forbidden</body></html>");

                    bw.Flush();
                    bw.Close();

                    bw = new BufferedWriter(new FileWriter(documentRoot + "404.html"));
                    bw.Write("<html><head><title>Error 404</title>");
                    bw.Write("</head>");
                    bw.Write("<body>404 - File not found</body></html>");
                    bw.Flush();

                    bw.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only logged, and startServer goes on to start the server anyway.
                Android.Util.Log.Verbose("ERROR", ex.Message);
            }
        }

        private void startServer()
        {
            try
            {
                if (isRunning)
                {
                    return;
                }
                // Set before the work, so the catch below can reset it and a later start can try
                // again.
                isRunning = true;
                initDocumentRoot();
                server = new com.renveto.on.Server(documentRoot,ApplicationContext);

                server.Start();

            }
            catch (System.Exception e)
            {
                Android.Util.Log.Error("Webserver", e.Message);
                isRunning = false;
            }
        }

        private void stopServer()
        {
            try
            {
                if (server != null)
                {
                    server.stopServer();
                    // The server is asked to stop and is then interrupted, and exceptions from
                    // either call are discarded.
                    server.Interrupt();
                    isRunning = false;

                }
            }
            catch
            {
            }
        }
    }
}
