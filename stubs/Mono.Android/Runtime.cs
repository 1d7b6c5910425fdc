// Stand-in of Mono.Android's Android.Runtime and Java.Interop: a JNI that lives in this process.
// A handle table maps IntPtr <-> Java value (a JavaInstance, a string or a JavaClass); each Java
// object keeps its fields and its managed peer; Java-side classes are registered by JNI name and
// answer "name.signature" calls. The app's Java libraries are the *.Java.dll assemblies in the
// program's folder (its class path): every JavaClass subclass there with a public parameterless
// constructor is registered when a class is first looked up.
// Calls from managed code (InvokeVirtual/Nonvirtual/Abstract*) are answered by the Java class, from
// its own state; a call made on the Java side (JavaInstance.Call) reaches the managed peer when its
// type overrides or implements the registered member, as its Java callable wrapper would: through
// the native method the member's connector registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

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

    /// <summary>An object living on the Java side: its class name, its fields and its managed peer.</summary>
    public class JavaInstance
    {
        public JavaInstance(string className) { ClassName = className; }
        public string ClassName { get; }
        public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
        public object Peer;
        /// <summary>A call made on the Java side (arguments and result are Java values).</summary>
        public object Call(string encodedMember, params object[] args) => JNIEnv.CallMethod(this, encodedMember, args);
    }

    /// <summary>The Java side of a class: its super class, interfaces, and methods by "name.signature".</summary>
    public class JavaClass
    {
        /// <summary>An interface or java/lang/Object gives a null super.</summary>
        public JavaClass(string name, string super = "java/lang/Object") { Name = name; Super = super; }
        public string Name { get; }
        public string Super { get; }
        public readonly List<string> Interfaces = new List<string>();
        public readonly Dictionary<string, Func<JavaInstance, object[], object>> Methods = new Dictionary<string, Func<JavaInstance, object[], object>>();
        public readonly Dictionary<string, Func<object[], object>> StaticMethods = new Dictionary<string, Func<object[], object>>();
    }

    public static class JNIEnv
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static long next = 0x1000;
        static bool classPathLoaded;

        static JNIEnv()
        {
            var o = new JavaClass("java/lang/Object", null);
            o.Methods["toString.()Ljava/lang/String;"] = (self, a) => self.ClassName.Replace('/', '.') + "@" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(self).ToString("x");
            classes[o.Name] = o;
        }

        public static void RegisterClass(JavaClass c) { lock (gate) classes[c.Name] = c; }
        public static JavaClass FindClass(string name)
        {
            lock (gate)
            {
                if (!classPathLoaded) { classPathLoaded = true; LoadClassPath(); }
                classes.TryGetValue(name ?? "", out var c);
                return c;
            }
        }
        static void LoadClassPath()
        {
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.Java.dll"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                var asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name) ?? Assembly.LoadFrom(file);
                foreach (var t in asm.GetTypes())
                    if (typeof(JavaClass).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        RegisterClass((JavaClass)Activator.CreateInstance(t));
            }
        }

        /// <summary>A new reference to a Java value.</summary>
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
        public static IntPtr NewString(string s) => NewRef(s);
        public static string GetString(IntPtr h, JniHandleOwnership transfer)
        {
            var s = Resolve(h) as string;
            if (transfer != JniHandleOwnership.DoNotTransfer) DeleteLocalRef(h);
            return s;
        }
        public static void DeleteLocalRef(IntPtr h) { lock (gate) handles.Remove(h); }
        public static IntPtr NewGlobalRef(IntPtr h) => NewRef(Resolve(h));
        public static void DeleteGlobalRef(IntPtr h) => DeleteLocalRef(h);
        public static IntPtr ToLocalJniHandle(IJavaObject o) => NewRef(ToJava(o));
        public static IntPtr GetObjectClass(IntPtr h)
        {
            var name = GetClassNameFromInstance(h);
            return NewRef(FindClass(name) ?? new JavaClass(name));
        }
        public static string GetClassNameFromInstance(IntPtr h)
        {
            var o = Resolve(h);
            return o is JavaInstance ji ? ji.ClassName : o is string ? "java/lang/String" : o is JavaClass ? "java/lang/Class" : "java/lang/Object";
        }
        public static bool IsInstanceOf(IntPtr h, IntPtr classRef)
        {
            var want = (Resolve(classRef) as JavaClass)?.Name;
            return want == "java/lang/Object" || IsA(GetClassNameFromInstance(h), want);
        }
        static bool IsA(string name, string want)
        {
            if (name == null) return false;
            if (name == want) return true;
            var c = FindClass(name);
            return c != null && (IsA(c.Super, want) || c.Interfaces.Any(i => IsA(i, want)));
        }

        /// <summary>The Java value of a managed one: a peer's Java object, a Java string's text, else as is.</summary>
        public static object ToJava(object o) => o is Java.Lang.String s ? s.ToString() : o is IJavaObject j ? Resolve(j.Handle) : o;

        /// <summary>The JNI name of a managed type: that of its nearest registered class.</summary>
        public static string JniName(Type type)
        {
            for (; type != null; type = type.BaseType)
                if (type.GetCustomAttribute<RegisterAttribute>(false) is RegisterAttribute r) return r.Name;
            return "java/lang/Object";
        }

        /// <summary>A new Java object of that class, made by its constructor of that signature.</summary>
        public static JavaInstance NewObject(string className, string signature, params object[] args)
        {
            if (FindClass(className) == null) throw new Java.Lang.Exception("java.lang.NoClassDefFoundError: " + className);
            var ji = new JavaInstance(className);
            CallJava(ji, "<init>." + signature, args, false);
            return ji;
        }

        /// <summary>The Java class (or a super class) answers the call.</summary>
        internal static object CallJava(JavaInstance self, string encodedMember, object[] args, bool required)
        {
            for (var c = FindClass(self?.ClassName); c != null; c = FindClass(c.Super))
                if (c.Methods.TryGetValue(encodedMember, out var m)) return m(self, args);
            if (required) throw new Java.Lang.Exception("java.lang.NoSuchMethodError: " + encodedMember);
            return null;
        }

        /// <summary>A call made on the Java side: the managed peer answers when its type overrides or
        /// implements the registered member, otherwise the Java class does. The peer is reached
        /// through the native method the member's connector gives, as the runtime registers it; an
        /// interface whose connector type is not loaded is answered by the override itself.</summary>
        public static object CallMethod(JavaInstance self, string encodedMember, params object[] args)
        {
            var (m, native) = self.Peer == null ? default : Override(self.Peer.GetType(), encodedMember);
            if (m == null) return CallJava(self, encodedMember, args, true);
            if (native != null) return CallNative(native, self, args);
            var ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = args[i] is JavaInstance ? GetObject(NewRef(args[i]), JniHandleOwnership.TransferLocalRef, ps[i].ParameterType) : args[i];
            try { return ToJava(m.Invoke(self.Peer, values)); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Java calls the native method with (JNIEnv, this, arguments), objects as local
        /// references freed when it returns; a returned reference is taken over.</summary>
        static object CallNative(Delegate native, JavaInstance self, object[] args)
        {
            var ps = native.Method.GetParameters();
            var values = new object[ps.Length];
            values[0] = IntPtr.Zero;
            for (int i = 1; i < ps.Length; i++)
                values[i] = ps[i].ParameterType == typeof(IntPtr) ? NewRef(i == 1 ? self : args[i - 2]) : args[i - 2];
            object result;
            try { result = native.DynamicInvoke(values); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            finally { foreach (var v in values.Skip(1)) if (v is IntPtr h) DeleteLocalRef(h); }
            if (!(result is IntPtr r)) return result;
            var o = Resolve(r);
            DeleteLocalRef(r);
            return o;
        }

        static readonly Dictionary<(Type, string), (MethodInfo, Delegate)> overrides = new Dictionary<(Type, string), (MethodInfo, Delegate)>();
        /// <summary>The managed method of that type registered as the member, when it is the managed
        /// type's own (a bound class's member is answered by its Java class), and the native method
        /// the registered member's connector gives: its Get…Handler, a static method of the member's
        /// declaring type or of the type named after a colon (none when that type is not loaded).</summary>
        static (MethodInfo, Delegate) Override(Type type, string encodedMember)
        {
            lock (overrides)
            {
                if (overrides.TryGetValue((type, encodedMember), out var found)) return found;
                MethodInfo m = null, registered = null;
                foreach (var i in type.GetInterfaces())
                {
                    var map = type.GetInterfaceMap(i);
                    for (int k = 0; k < map.InterfaceMethods.Length; k++)
                        if (Registers(map.InterfaceMethods[k], encodedMember)) { m = map.TargetMethods[k]; registered = map.InterfaceMethods[k]; }
                }
                foreach (var c in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (var r in new[] { c, c.GetBaseDefinition() })
                        if (Registers(r, encodedMember)) { m = c; registered = r; }
                if (m == null || m.IsAbstract || m.DeclaringType.GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw == true) return overrides[(type, encodedMember)] = default;
                var connector = (registered.GetCustomAttribute<RegisterAttribute>(false).Connector ?? "").Split(':');
                var holder = connector.Length > 1 ? Type.GetType(connector[1]) : registered.DeclaringType;
                var native = holder?.GetMethod(connector[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(null, null) as Delegate;
                return overrides[(type, encodedMember)] = (m, native);
            }
        }
        static bool Registers(MethodInfo m, string encodedMember)
            => m.GetCustomAttribute<RegisterAttribute>(false) is RegisterAttribute r && r.Signature != null && r.Name + "." + r.Signature == encodedMember;

        /// <summary>The managed object of a Java reference: its peer when that is a <paramref name="type"/>,
        /// else a new wrapper (the class bound to its Java class, or the type's invoker) made through
        /// the (IntPtr, JniHandleOwnership) constructor, which takes the reference as told.</summary>
        public static object GetObject(IntPtr h, JniHandleOwnership transfer, Type type)
        {
            var o = Resolve(h);
            var peer = (o as JavaInstance)?.Peer ?? o;
            if (o == null || type.IsInstanceOfType(peer))
            {
                if (transfer != JniHandleOwnership.DoNotTransfer) DeleteLocalRef(h);
                return peer;
            }
            try { return Activator.CreateInstance(WrapperType(GetClassNameFromInstance(h), type), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { h, transfer }, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
        static Type WrapperType(string className, Type type)
        {
            for (var name = className; name != null; name = FindClass(name)?.Super)
                if (BoundType(name) is Type b && type.IsAssignableFrom(b)) return b;
            return type.IsInterface || type.IsAbstract ? type.Assembly.GetType(type.FullName + "Invoker", true) : type;
        }

        static readonly Dictionary<string, Type> bound = new Dictionary<string, Type>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        /// <summary>The concrete managed class registered under that JNI name in a loaded assembly.</summary>
        static Type BoundType(string jniName)
        {
            lock (bound)
            {
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    if (!a.IsDynamic && scanned.Add(a) && (a == typeof(JNIEnv).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android")))
                        foreach (var t in a.GetTypes())
                            if (!t.IsInterface && !t.IsAbstract && t.GetCustomAttribute<RegisterAttribute>(false) is RegisterAttribute r && !bound.ContainsKey(r.Name))
                                bound[r.Name] = t;
                bound.TryGetValue(jniName, out var type);
                return type;
            }
        }
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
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

    /// <summary>Calls answered by the Java class of the object (or a super class), from its own state.</summary>
    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            => new JniObjectReference(JNIEnv.NewRef(JNIEnv.NewObject(members.JniPeerTypeName, constructorSignature, JniPeerMembers.Values(constructorSignature, parameters))));
        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

        static object Call(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            var sig = encodedMember.Substring(encodedMember.IndexOf('.') + 1);
            return JNIEnv.CallJava(JniPeerMembers.Instance(self), encodedMember, JniPeerMembers.Values(sig, parameters), true);
        }
        static JniObjectReference Ref(object o) => new JniObjectReference(JNIEnv.NewRef(JNIEnv.ToJava(o)));

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
        public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
        public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(encodedMember, self, parameters);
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
            if (c == null || !c.StaticMethods.TryGetValue(encodedMember, out var m)) throw new Java.Lang.Exception("java.lang.NoSuchMethodError: " + encodedMember);
            return m(JniPeerMembers.Values(sig, parameters));
        }
        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Call(encodedMember, parameters);
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            => new JniObjectReference(JNIEnv.NewRef(JNIEnv.ToJava(Call(encodedMember, parameters))));
    }

    /// <summary>Fields kept in the Java object's field store under "name.signature".</summary>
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

    /// <summary>Java package to managed type lookups: kept as registered; a mapping list is searched as
    /// the generated code lays it out (sorted "java/Type:Managed.Type, Assembly" lines).</summary>
    public static class TypeManager
    {
        static readonly List<string> packages = new List<string>();
        static readonly List<Converter<string, Type>> lookups = new List<Converter<string, Type>>();
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (TypeManager.packages) { TypeManager.packages.AddRange(packages); TypeManager.lookups.AddRange(lookups); }
        }
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            int i = Array.BinarySearch(mappings, javaType + ":", StringComparer.Ordinal);
            i = i < 0 ? ~i : i;
            return i < mappings.Length && mappings[i].StartsWith(javaType + ":", StringComparison.Ordinal) ? mappings[i].Substring(javaType.Length + 1) : null;
        }
    }
}
