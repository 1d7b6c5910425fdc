/*
 * Handles one accepted client connection on its own thread. Run reads request lines up to the
 * blank line that ends the headers and keeps the path from the GET line. It then routes the path:
 * tasker/<name> is URL-decoded and passed to sendTasker, a bare tasker/ lists tasks from a content
 * provider, and anything else is served as a file by showHtml. Responses are built from one header
 * template, and after sending, the socket is removed from the server's client list and closed.
 */
using System;
using Android.Util;
using Java.IO;
using System.Text;
using Java.Util.Regex;
using Android.Database;
using Android.Net;
using Android.Content;

namespace Shared.Other
{
    class ServerHandler : Java.Lang.Thread
    {
        private BufferedReader reader;
        private PrintWriter writer;
        private String documentRoot;
        private Context context;
        private Java.Net.Socket toClient;
        /// <summary>
        /// The document root is expected to end with a separator, since file paths are built by
        /// appending names to it.
        /// </summary>
        public ServerHandler(String d, Context c, Java.Net.Socket s)
        {
            documentRoot = d;
            context = c;
            toClient = s;
        }
        public override void Run()
        {
            // Stays empty if no GET line arrives, and showHtml turns an empty path into
            // index.html.
            String get = "";

            try
            {
                reader = new BufferedReader(new InputStreamReader(toClient.InputStream));
                while (true)
                {
                    String t = reader.ReadLine();
                    t = t.Trim();
                    if (t == "")
                    {
                        break;
                    }
                    else if (t.Substring(0, 3) == "GET")
                    {
                        int start = t.IndexOf(" HTTP/");
                        // Drops the leading "GET /" and everything from " HTTP/" onward, so "GET
                        // /a/b.html HTTP/1.1" yields "a/b.html".
                        get = t.Substring(5, start - 5);
                    }

                }
            }
            catch (Exception ex)
            {
                // On a read failure the socket is dropped from the client list and closed.
                com.renveto.on.Server.remove(toClient);
                try
                {
                    toClient.Close();
                }
                catch (Exception k) { }

            }
            // Matches requires the whole path to fit, and .+ needs at least one character, so a
            // bare tasker/ falls through to the next branch.
            Pattern p = Pattern.Compile("tasker/(.+)");
            Matcher m = p.Matcher(get);
            if (m.Matches())
            {
                try
                {
                    // For example, "tasker/My%20Task" captures "My%20Task", which decodes to "My
                    // Task".
                    get = Java.Net.URLDecoder.Decode(m.Group(1), "UTF-8");
                    sendTasker(get);
                }

                catch (UnsupportedEncodingException uns)
                {
                    uns.PrintStackTrace();

                    showHtml("403.html");
                }


            }
            else if (get == "tasker/")
            {
                listTaskerTasks();
            }
            else
            {

                showHtml(get);
            }




        }

        private void sendTasker(String taskName)
        {
        }

        private void listTaskerTasks()
        {
            ICursor c = context.ContentResolver.Query(
                Android.Net.Uri.Parse("content://net.dinglisch.android.tasker/tasks"),
                null, null, null, null
                );
            String tasks = "Found tasks:<ul>";
            // A null cursor still produces a response, with an empty list.
            if (c != null)
            {
                Android.Util.Log.Debug("Webserver", "Cursor is not null");
                int nameIndex = c.GetColumnIndex("name");
                int projectIndex = c.GetColumnIndex("project_name");
                while (c.MoveToNext())
                {
                    // Each task becomes a link back to /tasker/<name>, which Run routes to
                    // sendTasker. The link text is the project name and the task name.
                    tasks = tasks + "<li><a href=\"/tasker/" + c.GetString(nameIndex) + "\">" + c.GetString(projectIndex) + ": " + c.GetString(nameIndex) + "</a></li>";
                }
                c.Close();
            }
            else
            {
                Android.Util.Log.Debug("Webserver", "Cursor is null");
            }
            tasks += "</ul>";
            send(tasks);
        }

        private void send(String text)
        {
            String header = getHeaderBase();
            header = header.Replace("%code%", "200 ok");
            header = header.Replace("%length%", text.Length + "");
            try
            {
                // A writer is created for each response. After the text is flushed, the socket is
                // removed from the client list and closed, and any error is ignored.
                writer = new PrintWriter(toClient.OutputStream, true);
                writer.Print(header);
                writer.Print(text);
                writer.Flush();
                com.renveto.on.Server.remove(toClient);

                toClient.Close();
            }
            catch (Exception e)
            {
            }
        }

        private void showHtml(String dokument)
        {
            String header;
            bool isMusic = false;

            // A request path equal to a music entry's ID is replaced by that entry's Data path.
            // isMusic then skips the document-root check, so such files can lie outside the root.
            for (int i = 0; i < MusicInfo.MusicInfoList.Count; i++)
            {
                var info = MusicInfo.MusicInfoList[i];

                if((info.ID ?? "") == dokument)
                {
                    dokument = info.Data;
                    isMusic = true;
                    break;
                }
            }


            if (dokument == "")
            {
                dokument = "index.html";
            }
            // Any path containing .. is replaced by the 403 page before resolution.
            if (dokument.IndexOf("..") != -1)
            {
                dokument = "403.html";
            }
            if (!isMusic)
            {
                dokument = resolveInDocumentRoot(dokument);
            }
            Android.Util.Log.Debug("Webserver", "Got " + dokument);

            dokument = dokument.Replace("/+", "/");
            // A path ending in a slash names a folder and is answered with the 404 page.
            if (dokument.Substring(dokument.Length - 1) == "/") {
                dokument = documentRoot + "404.html";
            }

            header = getHeaderBase();
            // 403 is the default status, and it stays only when the 403 page itself is served.
            header = header.Replace("%code%", "403 Forbidden");

            try
            {
                Java.IO.File f = new Java.IO.File(dokument);

                // The status line for the 404 page is chosen below.
                if (!f.Exists())
                {
                    dokument = documentRoot + "404.html";
                }
            }
            catch (Exception ex)
            {

            }

            // The root's 404 page is sent with a 404 status line, its 403 page with 403, and every
            // other result with 200.
            if (dokument == (documentRoot + "404.html"))
            {
                header = getHeaderBase().Replace("%code%", "404 File not found");
            }
            else if (dokument != (documentRoot + "403.html"))
            {
                header = getHeaderBase().Replace("%code%", "200 OK");
            }



            Android.Util.Log.Debug("Webserver", "Serving " + dokument);

            try
            {
                Java.IO.File f = new Java.IO.File(dokument);
                if (f.Exists())
                {


                    /*****************音乐播放******************/

                    BufferedInputStream fileInput = new BufferedInputStream(new System.IO.FileStream(dokument, System.IO.FileMode.Open, System.IO.FileAccess.Read));
                    BufferedOutputStream res = new BufferedOutputStream(toClient.OutputStream);

                    var buffer = new ByteArrayOutputStream();
                    // The whole file is buffered in memory in 4096-byte reads, so Content-Length
                    // can carry its exact byte size before anything is sent.
                    byte[] buf = new byte[4096];
                    int bytesRead = 0;
                    while ((bytesRead = fileInput.Read(buf)) != -1)
                    {
                        buffer.Write(buf, 0, bytesRead);
                    }
                    fileInput.Close();
                    buffer.Flush();


                    header = header.Replace("%length%", buffer.Size().ToString());

                    // The header is encoded as UTF-8 and the body is written as raw bytes. Every
                    // response is labelled text/html, music included.
                    res.Write(Encoding.UTF8.GetBytes(header));
                    res.Write(buffer.ToByteArray());
                    res.Flush();

                }

                else
                {

                    // Reached when even the fallback file is missing, and a plain-text body is
                    // sent with a 404 status.
                    header = getHeaderBase();
                    header = header.Replace("%code%", "404 File not found");
                    header = header.Replace("%length%", "404 - File not Found".Length + "");

                    writer = new PrintWriter(toClient.OutputStream, true);
                    writer.Print(header);
                    writer.Print("404 - File not Found");
                    writer.Flush();

                }

                com.renveto.on.Server.remove(toClient);
                toClient.Close();
            }
            catch (Exception e)
            {
                // A failed read or write still ends the connection.
                com.renveto.on.Server.remove(toClient);
                try
                {
                    toClient.Close();
                }
                catch (Exception k) { }
            }
        }

        private String resolveInDocumentRoot(String name)
        {
            try
            {
                // Compares canonical paths, so .. segments and symbolic links are resolved before
                // the check.
                String root = new Java.IO.File(documentRoot).CanonicalPath;
                String path = new Java.IO.File(documentRoot + name).CanonicalPath;
                // The trailing separator stops a sibling such as /x/WebServerOld from passing as
                // inside /x/WebServer.
                String rootPrefix = root.EndsWith(Java.IO.File.Separator) ? root : root + Java.IO.File.Separator;
                if (path == root || path.StartsWith(rootPrefix))
                {
                    // Returns the plain documentRoot + name, so the later string comparisons
                    // against documentRoot + "404.html" and "403.html" still match.
                    return documentRoot + name;
                }
            }
            catch (Exception)
            {
            }
            // A path that escapes the root, or any error while resolving, yields the 403 page.
            return documentRoot + "403.html";
        }

        private String getHeaderBase()
        {
            // A template whose %code% and %length% placeholders are filled in by callers. Each
            // header line ends in \n, and the empty line ends the header block.
            return "HTTP/1.1 %code%\n" +
                    "Server: AndroidWebserver/1.0\n" +
                    "Content-Length: %length%\n" +
                    "Connection: close\n" +
                    "Content-Type: text/html; charset=iso-8859-1\n\n";
        }
    }
}
