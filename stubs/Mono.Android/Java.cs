// Stand-in of Mono.Android's Java.Lang, Java.IO, Java.Net and Java.Util: the .NET classes do the work.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    /// <summary>A managed peer of a Java object. One made by managed code through Object() gets its
    /// Java object (of its nearest registered class) when its Handle is first asked for.</summary>
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly object gate = new object();
        IntPtr handle;
        bool peerless;
        public Object() { peerless = true; }
        public Object(IntPtr handle, JniHandleOwnership transfer) { SetHandle(handle, transfer); }
        public IntPtr Handle
        {
            get
            {
                lock (gate)
                    if (peerless)
                    {
                        peerless = false;
                        SetHandle(JNIEnv.NewRef(this is String s ? (object)s.ToString() : new JavaInstance(JNIEnv.JniName(GetType()))), JniHandleOwnership.TransferLocalRef);
                    }
                return handle;
            }
        }
        public virtual Java.Interop.JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual System.Type ThresholdType => GetType();
        /// <summary>Takes the reference (a transferred one as is, else a new one) and becomes the peer of a Java object that has none.</summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = transfer == JniHandleOwnership.DoNotTransfer ? JNIEnv.NewGlobalRef(value) : value;
            if (JNIEnv.Resolve(handle) is JavaInstance ji && ji.Peer == null) ji.Peer = this;
        }
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => (T)JNIEnv.GetObject(handle, transfer, typeof(T));
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => GetObject<T>(handle, transfer);
        /// <summary>
        /// This is a plain as cast, so a peer that is not a T gives null, where Mono.Android's
        /// JavaCast throws.
        /// </summary>
        public T JavaCast<T>() where T : class => this as T;
        /// <summary>Releases the Java reference; the Java object no longer has this peer.</summary>
        public void Dispose()
        {
            Dispose(true);
            lock (gate)
            {
                if (JNIEnv.Resolve(handle) is JavaInstance ji && ji.Peer == this) ji.Peer = null;
                JNIEnv.DeleteGlobalRef(handle);
                handle = IntPtr.Zero;
                peerless = false;
            }
        }
        protected virtual void Dispose(bool disposing) { }
        public static implicit operator Object(string s) => s == null ? null : new String(s);
        public static implicit operator Object(int value) => new Integer(value);
        public static explicit operator int(Object value) => ((Integer)value).IntValue();
    }
    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() => value;
        public override bool Equals(object o) => o is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }
    public partial class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }
    public class InterruptedException : Exception { }
    public class NoSuchMethodError : Throwable { }
    public class IRunnable { }
    public class Thread : Object
    {
        System.Threading.Thread thread;
        volatile bool interrupted;
        public Thread() { }
        public Thread(Action run) { runAction = run; }
        readonly Action runAction;
        public virtual void Run() { runAction?.Invoke(); }
        public void Start()
        {
            thread = new System.Threading.Thread(() => { try { Run(); } catch (System.Threading.ThreadInterruptedException) { } }) { IsBackground = true };
            thread.Start();
        }
        /// <summary>
        /// Once set, the flag stays set, where Java clears it when an InterruptedException is
        /// thrown. A blocked wait wakes with .NET's ThreadInterruptedException, not
        /// Java.Lang.InterruptedException.
        /// </summary>
        public void Interrupt() { interrupted = true; try { thread?.Interrupt(); } catch { } }
        public bool IsInterrupted => interrupted;
        public bool IsAlive => thread != null && thread.IsAlive;
        /// <summary>
        /// Join(0) returns at once in .NET, while Java's join(0) waits until the thread ends.
        /// </summary>
        public void Join(long millis) { thread?.Join((int)millis); }
        public static void Sleep(long millis) { System.Threading.Thread.Sleep((int)millis); }
    }
    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Lang.Ref
{
    public class SoftReference : Java.Lang.Object
    {
        readonly object referent;
        public SoftReference(object referent) { this.referent = referent; }
        /// <summary>
        /// The referent is held strongly and never cleared, unlike Java's SoftReference, which the
        /// collector may clear under memory pressure.
        /// </summary>
        public object Get() => referent;
    }
}

namespace Java.Lang.Reflect { public class Method : Java.Lang.Object { } }

namespace Java.Util
{
    public class HashMap : Java.Lang.Object
    {
        /// <summary>
        /// A null key throws here because Dictionary rejects it, while Java's HashMap accepts one.
        /// </summary>
        readonly Dictionary<object, object> map = new Dictionary<object, object>();
        public bool ContainsKey(object key) { lock (map) return map.ContainsKey(key); }
        public object Get(object key) { lock (map) return map.TryGetValue(key, out var v) ? v : null; }
        public object Put(object key, object value) { lock (map) { var old = Get(key); map[key] = value; return old; } }
        public object Remove(object key) { lock (map) { var old = Get(key); map.Remove(key); return old; } }
        public int Size() { lock (map) return map.Count; }
    }
}

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject { }
    public class NullPointerException : Exception { }
    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public int IntValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object o) => o is Integer i && i.value == value;
        public override int GetHashCode() => value;
    }
    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        /// <summary>
        /// Each call makes a new Boolean, and Equals is not overridden, so two Trues are not equal
        /// here. Java keeps one shared TRUE and compares Booleans by value.
        /// </summary>
        public static Boolean True => new Boolean(true);
        public static Boolean False => new Boolean(false);
        public bool BooleanValue() => value;
    }
    public class IllegalStateException : Exception { public IllegalStateException(string m) : base(m) { } }
    public class Class : Object { public string Name { get; set; } }
    public partial class Throwable
    {
        public static Throwable FromException(System.Exception e) => new Throwable(e.Message);
        /// <summary>
        /// This prints nothing, unlike Java, which writes the stack trace to standard error.
        /// </summary>
        public void PrintStackTrace() { }
    }
}

namespace Java.IO
{
    using System.IO;
    public class IOException : Java.Lang.Exception { public IOException() { } public IOException(string m) : base(m) { } }
    public class FileNotFoundException : IOException { public FileNotFoundException(string m) : base(m) { } }
    public class UnsupportedEncodingException : IOException { }

    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";
        readonly string path;
        public File(string path) { this.path = path; }
        public File(string parent, string child) { path = System.IO.Path.Combine(parent, child); }
        public File(File parent, string child) { path = System.IO.Path.Combine(parent.path, child); }
        public string Path => path;
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public string CanonicalPath => System.IO.Path.GetFullPath(path).TrimEnd('/') is var p && p.Length > 0 ? p : "/";
        public string Name => System.IO.Path.GetFileName(path.TrimEnd('/'));
        public string Parent => System.IO.Path.GetDirectoryName(path.TrimEnd('/'));
        public File ParentFile => new File(Parent);
        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);
        public bool IsDirectory => Directory.Exists(path);
        public bool IsFile => System.IO.File.Exists(path);
        public long Length() => System.IO.File.Exists(path) ? new FileInfo(path).Length : 0;
        public bool Mkdir() { if (Exists() || !Directory.Exists(Parent)) return false; Directory.CreateDirectory(path); return true; }
        public bool Mkdirs() { if (Exists()) return false; Directory.CreateDirectory(path); return true; }
        /// <summary>
        /// For a directory that still has entries, Directory.Delete throws IOException, where
        /// Java's delete returns false.
        /// </summary>
        public bool Delete() { if (System.IO.File.Exists(path)) { System.IO.File.Delete(path); return true; } if (Directory.Exists(path)) { Directory.Delete(path); return true; } return false; }
        public bool CreateNewFile() { if (Exists()) return false; System.IO.File.Create(path).Dispose(); return true; }
        public string[] List() => Directory.Exists(path) ? Directory.GetFileSystemEntries(path).Select(System.IO.Path.GetFileName).ToArray() : null;
        public File[] ListFiles() => Directory.Exists(path) ? Directory.GetFileSystemEntries(path).Select(p => new File(p)).ToArray() : null;
        public override string ToString() => path;
    }
    public sealed class FileDescriptor : Java.Lang.Object
    {
        readonly string path;
        internal FileDescriptor(string path) { this.path = path; }
        internal byte[] ReadAll() => System.IO.File.ReadAllBytes(path);
    }
    public class FileInputStream : FileStream
    {
        public FileInputStream(string name) : base(name, FileMode.Open, FileAccess.Read) { FD = new FileDescriptor(name); }
        public FileInputStream(File file) : this(file.Path) { }
        public FileDescriptor FD { get; }
    }
    public class FileOutputStream : FileStream
    {
        public FileOutputStream(string name) : base(name, FileMode.Create, FileAccess.Write) { }
        public FileOutputStream(File file) : this(file.Path) { }
    }
    public class Writer : Java.Lang.Object
    {
        protected readonly TextWriter writer;
        protected Writer(TextWriter w) { writer = w; }
        public void Write(string s) => writer.Write(s);
        public void Flush() => writer.Flush();
        public void Close() => writer.Dispose();
    }
    public class FileWriter : Writer { public FileWriter(string fileName) : base(new StreamWriter(fileName, false)) { } internal TextWriter Inner => writer; }
    public class BufferedWriter : Writer { public BufferedWriter(FileWriter w) : base(w.Inner) { } public void NewLine() => writer.WriteLine(); }
    public class PrintWriter : Writer
    {
        public PrintWriter(Stream s, bool autoFlush) : base(new StreamWriter(s, new System.Text.UTF8Encoding(false)) { AutoFlush = autoFlush }) { }
        public void Print(string s) => writer.Write(s);
        public void Println(string s) => writer.Write(s + "\n");
    }
    public class InputStreamReader : Java.Lang.Object
    {
        internal readonly StreamReader reader;
        public InputStreamReader(Stream s) { reader = new StreamReader(s); }
    }
    public class BufferedReader : Java.Lang.Object
    {
        readonly StreamReader reader;
        public BufferedReader(InputStreamReader r) { reader = r.reader; }
        public string ReadLine() => reader.ReadLine();
        public void Close() => reader.Dispose();
    }
    public class BufferedInputStream : Java.Lang.Object
    {
        readonly Stream s;
        public BufferedInputStream(Stream s) { this.s = s; }
        /// <summary>
        /// An empty buffer gives -1 here, where Java returns 0 when asked for zero bytes.
        /// </summary>
        public int Read(byte[] buffer) { int n = s.Read(buffer, 0, buffer.Length); return n == 0 ? -1 : n; }
        public void Close() => s.Dispose();
    }
    public class BufferedOutputStream : Java.Lang.Object
    {
        readonly Stream s;
        public BufferedOutputStream(Stream s) { this.s = s; }
        public void Write(byte[] b) => s.Write(b, 0, b.Length);
        public void Write(byte[] b, int off, int len) => s.Write(b, off, len);
        public void Flush() => s.Flush();
        public void Close() => s.Dispose();
    }
    public class ByteArrayOutputStream : MemoryStream
    {
        public int Size() => (int)Length;
        public byte[] ToByteArray() => ToArray();
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country = "") { Language = language; Country = country; }
        public static Locale Default => Host.Locale;
        public static Locale English => new Locale("en");
        public static Locale Chinese => new Locale("zh");
        public string Language { get; }
        public string Country { get; }
        public override string ToString() => Country == "" ? Language : Language + "_" + Country;
    }
}

namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex;
        Pattern(string p) { regex = new System.Text.RegularExpressions.Regex(p); }
        public static Pattern Compile(string regex) => new Pattern(regex);
        public Matcher Matcher(string input) => new Matcher(regex, input);
    }
    public sealed class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex; readonly string input;
        System.Text.RegularExpressions.Match match;
        internal Matcher(System.Text.RegularExpressions.Regex r, string input) { regex = r; this.input = input; }
        /// <summary>The whole input must match, as Java's matches() requires.</summary>
        public bool Matches()
        {
            // Patterns run in .NET's regex dialect, not Java's. In .NET, $ also matches before a
            // final newline, so an input ending in one can pass where Java's matches() fails.
            var whole = new System.Text.RegularExpressions.Regex("^(?:" + regex + ")$");
            match = whole.Match(input);
            return match.Success;
        }
        public bool Find() { match = match == null ? regex.Match(input) : match.NextMatch(); return match.Success; }
        /// <summary>
        /// Without a successful match this gives null or an empty string, where Java throws
        /// IllegalStateException.
        /// </summary>
        public string Group(int group) => match?.Groups[group].Value;
    }
}

namespace Java.Net
{
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    public class SocketException : Java.IO.IOException { public SocketException(string m) : base(m) { } }
    /// <summary>A TCP connection on this machine.</summary>
    public class Socket : Java.Lang.Object
    {
        readonly TcpClient client;
        internal Socket(TcpClient c) { client = c; }
        public Stream InputStream => client.GetStream();
        public Stream OutputStream => client.GetStream();
        public void Close() => client.Close();
    }
    public class InetAddress : Java.Lang.Object
    {
        internal readonly IPAddress address;
        internal InetAddress(IPAddress a) { address = a; }
        public string HostAddress => address.ToString();
        public bool IsLoopbackAddress => IPAddress.IsLoopback(address);
        public override string ToString() => "/" + address;
    }
    public class Inet4Address : InetAddress { internal Inet4Address(IPAddress a) : base(a) { } }
    public class Inet6Address : InetAddress { internal Inet6Address(IPAddress a) : base(a) { } }
    public class SocketAddress : Java.Lang.Object { }
    public class InetSocketAddress : SocketAddress
    {
        internal readonly IPEndPoint endPoint;
        public InetSocketAddress(int port) { endPoint = new IPEndPoint(IPAddress.Any, port); }
    }
    /// <summary>A TCP listener on this machine; ServerSocket(port) listens on all interfaces.</summary>
    public class ServerSocket : Java.Lang.Object
    {
        TcpListener listener;
        public ServerSocket(int port) { Bind(new InetSocketAddress(port)); }
        public void Bind(SocketAddress address)
        {
            listener = new TcpListener(((InetSocketAddress)address).endPoint);
            try { listener.Start(); } catch (System.Net.Sockets.SocketException e) { throw new SocketException(e.Message); }
        }
        public Socket Accept()
        {
            try { return new Socket(listener.AcceptTcpClient()); }
            catch (System.Exception e) when (e is System.Net.Sockets.SocketException || e is ObjectDisposedException || e is InvalidOperationException) { throw new SocketException("Socket closed"); }
        }
        public void Close() => listener?.Stop();
    }
    public static class URLDecoder
    {
        /// <summary>
        /// The encoding argument is ignored, where Java decodes with it and throws
        /// UnsupportedEncodingException for an unknown name.
        /// </summary>
        public static string Decode(string s, string enc) => System.Net.WebUtility.UrlDecode(s);
    }
}
