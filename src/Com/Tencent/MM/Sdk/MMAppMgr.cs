/*
 * Forwards three static calls to a Java class through JNI: one takes a flag, one returns a plugin
 * interface for a context, and one returns shared preferences for a context and an integer. Each
 * call packs its arguments into a stack-allocated JNI argument array. It then invokes the Java
 * method by its name-and-signature key through the shared peer-member table and wraps any returned
 * object as a managed peer.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Tencent.MM.Sdk {
    [global::Android.Runtime.Register ("com/tencent/mm/sdk/MMAppMgr", DoNotGenerateAcw=true)]
    public sealed class MMAppMgr : global::Java.Lang.Object {
    
    
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Overrides Java member.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Overrides Java member.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Overrides Java member.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/sdk/MMAppMgr", typeof (MMAppMgr));

		internal MMAppMgr (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        [global::Android.Runtime.Register ("activate", "(Z)V", "")]
        public static unsafe void Activate (bool p0)
        {
            try {
                // One slot per Java parameter; stackalloc places the array on the stack, so it is
                // freed when the method returns and needs no pinning.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The bool is sent as a JNI jboolean, matching the Z in the signature.
                __args [0] = new JniArgumentValue (p0);
                _members.StaticMethods.InvokeVoidMethod ("activate.(Z)V", __args);
            } finally {
            }
        }

        [global::Android.Runtime.Register ("getPluginMgr", "(Landroid/content/Context;)Lcom/tencent/mm/sdk/plugin/IMMPluginAPI;", "")]
        public static unsafe global::Com.Tencent.MM.Sdk.Plugin.IMMPluginAPI GetPluginMgr (global::Android.Content.Context p0)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null context is sent as a zero handle, which Java receives as null; whether
                // the Java method accepts that is decided on the Java side.
                __args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("getPluginMgr.(Landroid/content/Context;)Lcom/tencent/mm/sdk/plugin/IMMPluginAPI;", __args);
                // TransferLocalRef gives the returned local reference to the wrapper, which takes
                // ownership of it; a zero handle comes back as null.
                return global::Java.Lang.Object.GetObject<global::Com.Tencent.MM.Sdk.Plugin.IMMPluginAPI> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the context's managed wrapper reachable until the Java call has finished,
                // so its handle cannot be released while the call is running.
                global::System.GC.KeepAlive (p0);
            }
        }

        [global::Android.Runtime.Register ("getSharedPreferences", "(Landroid/content/Context;I)Landroid/content/SharedPreferences;", "")]
        public static unsafe global::Android.Content.ISharedPreferences GetSharedPreferences (global::Android.Content.Context p0, int p1)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                // The integer is passed unchanged as a JNI jint; this method does no range check.
                __args [1] = new JniArgumentValue (p1);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("getSharedPreferences.(Landroid/content/Context;I)Landroid/content/SharedPreferences;", __args);
                // The result is typed as the ISharedPreferences interface, so callers reach the
                // Java object through that interface.
                return global::Java.Lang.Object.GetObject<global::Android.Content.ISharedPreferences> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (p0);
            }
        }
    }
}
