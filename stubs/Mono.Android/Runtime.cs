// Stand-in of Mono.Android's Android.Runtime and Java.Interop: a JNI that lives in this process.
// A handle table maps IntPtr <-> object (strings included); each Java object keeps its fields;
// Java-side classes are registered by JNI name and answer "name.signature" calls.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { public bool AllMembers; public bool Conditional; }

    /// <summary>An object living on the Java side: its class name and its fields.</summary>
    public class JavaInstance
    {
        public JavaInstance(string className) { ClassName = className; }
        public string ClassName { get; }
        public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
        public object Peer;
    }

    /// <summary>The Java side of a bound class: its constructor and its methods by "name.signature".</summary>
    public class JavaClass
    {
        public JavaClass(string name, string super = "java/lang/Object") { Name = name; Super = super; }
        public string Name { get; }
        public string Super { get; }
        public readonly Dictionary<string, Func<JavaInstance, object[], object>> Methods = new Dictionary<string, Func<JavaInstance, object[], object>>();
        public readonly Dictionary<string, Func<object[], object>> StaticMethods = new Dictionary<string, Func<object[], object>>();
    }

    public static class JNIEnv
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static long next = 0x1000;

        public static void RegisterClass(JavaClass c) { lock (gate) classes[c.Name] = c; }
        public static JavaClass FindClass(string name) { lock (gate) { classes.TryGetValue(name, out var c); return c; } }

        /// <summary>A new reference to an object (a Java string, a Java object or a managed peer).</summary>
        public static IntPtr NewRef(object o)
        {
            if (o == null) return IntPtr.Zero;
            lock (gate) { var h = new IntPtr(next++); handles[h] = o; return h; }
        }
        public static object Resolve(IntPtr h)
        {
            if (h == IntPtr.Zero) return null;
            lock (gate) { handles.TryGetValue(h, out var o); return o; }
        }
        internal static void Bind(IntPtr h, object peer)
        {
            if (Resolve(h) is JavaInstance ji) ji.Peer = peer;
        }
        public static IntPtr NewString(string s) => NewRef(s);
        public static string GetString(IntPtr h, JniHandleOwnership transfer)
        {
            var s = Resolve(h) as string;
            if (transfer == JniHandleOwnership.TransferLocalRef) DeleteLocalRef(h);
            return s;
        }
        public static void DeleteLocalRef(IntPtr h) { lock (gate) handles.Remove(h); }
        public static IntPtr NewGlobalRef(IntPtr h) => NewRef(Resolve(h));
        public static void DeleteGlobalRef(IntPtr h) => DeleteLocalRef(h);
        public static IntPtr ToLocalJniHandle(IJavaObject o) => o == null ? IntPtr.Zero : NewRef(Resolve(o.Handle));
        public static IntPtr GetObjectClass(IntPtr h) => NewRef(FindClass(GetClassNameFromInstance(h)) ?? new JavaClass(GetClassNameFromInstance(h)));
        public static string GetClassNameFromInstance(IntPtr h)
        {
            var o = Resolve(h);
            return o is JavaInstance ji ? ji.ClassName : o is string ? "java/lang/String" : o is JavaClass ? "java/lang/Class" : "java/lang/Object";
        }
        public static bool IsInstanceOf(IntPtr h, IntPtr classRef)
        {
            var want = (Resolve(classRef) as JavaClass)?.Name;
            for (var name = GetClassNameFromInstance(h); name != null; name = FindClass(name)?.Super)
                if (name == want) return true;
            return want == "java/lang/Object";
        }
        public static object GetObject(IntPtr h)
        {
            var o = Resolve(h);
            return o is JavaInstance ji ? ji.Peer : o;
        }
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class TypeManager
    {
        static readonly Dictionary<string, Type> mappings = new Dictionary<string, Type>();
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            for (int i = 0; i < packages.Length; i++) lock (mappings) mappings["pkg:" + packages[i]] = null;
            packageLookups.AddRange(lookups);
        }
        static readonly List<Converter<string, Type>> packageLookups = new List<Converter<string, Type>>();
        public static Type LookupTypeMapping(string[] mappings, string javaType)
        {
            int i = Array.BinarySearch(mappings, javaType + ":", StringComparer.Ordinal);
            i = i < 0 ? ~i : i;
            if (i < mappings.Length && mappings[i].StartsWith(javaType + ":", StringComparison.Ordinal))
                return Type.GetType(mappings[i].Substring(javaType.Length + 1));
            return null;
        }
    }
}

namespace Java.Interop
{
    using Android.Runtime;

    public interface IJavaPeerable { }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
        public bool IsValid => Handle != IntPtr.Zero;
    }

    /// <summary>One JNI argument: a primitive, or a handle resolved through the table.</summary>
    public struct JniArgumentValue
    {
        readonly long l; readonly double d; readonly int kind;
        public JniArgumentValue(IntPtr value) { l = (long)value; d = 0; kind = 1; }
        public JniArgumentValue(bool value) { l = value ? 1 : 0; d = 0; kind = 2; }
        public JniArgumentValue(int value) { l = value; d = 0; kind = 3; }
        public JniArgumentValue(long value) { l = value; d = 0; kind = 4; }
        public JniArgumentValue(float value) { l = 0; d = value; kind = 5; }
        public JniArgumentValue(double value) { l = 0; d = value; kind = 6; }
        public object Value => kind == 1 ? JNIEnv.Resolve(new IntPtr(l)) : kind == 2 ? (object)(l != 0) : kind == 3 ? (object)(int)l : kind == 4 ? (object)l : kind == 5 ? (object)(float)d : kind == 6 ? (object)d : null;
    }

    public class JniType
    {
        public JniType(string name) { Name = name; PeerReference = new JniObjectReference(JNIEnv.NewRef(JNIEnv.FindClass(name) ?? new JavaClass(name))); }
        public string Name { get; }
        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            InstanceFields = new JniInstanceFields();
            StaticMethods = new JniStaticMethods(this);
        }
        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticMethods StaticMethods { get; }
        internal JavaClass Class => JNIEnv.FindClass(JniPeerTypeName);

        internal static JavaInstance Instance(IJavaPeerable self) => JNIEnv.Resolve(((IJavaObject)self).Handle) as JavaInstance;
        internal static unsafe object[] Values(string signature, JniArgumentValue* args)
        {
            var list = new List<object>();
            int n = 0;
            for (int i = signature.IndexOf('(') + 1; i > 0 && i < signature.Length && signature[i] != ')'; i++, n++)
            {
                while (signature[i] == '[') i++;
                if (signature[i] == 'L') i = signature.IndexOf(';', i);
            }
            for (int i = 0; i < n && args != null; i++) list.Add(args[i].Value);
            return list.ToArray();
        }
    }

    public sealed class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface) : base(jniPeerTypeName, managedPeerType) { }
    }

    /// <summary>Calls answered by the Java-side class registered under the peer's JNI name (or a super class).</summary>
    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            var ji = new JavaInstance(members.JniPeerTypeName);
            Invoke(ji, "<init>." + constructorSignature, JniPeerMembers.Values(constructorSignature, parameters), false);
            return new JniObjectReference(JNIEnv.NewRef(ji));
        }
        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

        object Call(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            var sig = encodedMember.Substring(encodedMember.IndexOf('.') + 1);
            return Invoke(JniPeerMembers.Instance(self), encodedMember, JniPeerMembers.Values(sig, parameters), true);
        }
        static object Invoke(JavaInstance ji, string encodedMember, object[] args, bool required)
        {
            for (var c = JNIEnv.FindClass(ji?.ClassName ?? ""); c != null; c = JNIEnv.FindClass(c.Super))
                if (c.Methods.TryGetValue(encodedMember, out var m)) return m(ji, args);
            if (required) throw new Java.Lang.Exception("NoSuchMethodError: " + encodedMember);
            return null;
        }
        static JniObjectReference Ref(object o) => new JniObjectReference(JNIEnv.NewRef(o is IJavaObject j && !(o is Java.Lang.String) ? JNIEnv.Resolve(j.Handle) : o is Java.Lang.String s ? s.ToString() : o));

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
        public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
        public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(Call(encodedMember, self, parameters));
        public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(Call(encodedMember, self, parameters));
        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(Call(encodedMember, self, parameters));
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;
        internal JniStaticMethods(JniPeerMembers members) { this.members = members; }
        object Call(string encodedMember, JniArgumentValue* parameters)
        {
            var sig = encodedMember.Substring(encodedMember.IndexOf('.') + 1);
            var c = members.Class;
            if (c == null || !c.StaticMethods.TryGetValue(encodedMember, out var m)) throw new Java.Lang.Exception("NoSuchMethodError: " + encodedMember);
            return m(JniPeerMembers.Values(sig, parameters));
        }
        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Call(encodedMember, parameters);
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
        {
            var o = Call(encodedMember, parameters);
            return new JniObjectReference(JNIEnv.NewRef(o is IJavaObject j ? (JNIEnv.Resolve(j.Handle) ?? o) : o));
        }
    }

    public sealed class JniInstanceFields
    {
        public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
        {
            var ji = JniPeerMembers.Instance(self);
            object v = null;
            ji?.Fields.TryGetValue(encodedMember, out v);
            return new JniObjectReference(JNIEnv.NewRef(v));
        }
        public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
        {
            var ji = JniPeerMembers.Instance(self);
            if (ji != null) ji.Fields[encodedMember] = JNIEnv.Resolve(value.Handle);
        }
    }
}
