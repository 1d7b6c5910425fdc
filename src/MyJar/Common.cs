/*
 * Binds a Java class that has a public no-argument constructor and one static method taking an
 * Android activity. Both go through the same static peer-member table, built from the Java class
 * name, which resolves methods by name and JNI signature.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace MyJar
{
    [global::Android.Runtime.Register ("MyJar/Common", DoNotGenerateAcw=true)]
    public sealed class Common : global::Java.Lang.Object {
    
    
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

        /// <summary>
        /// All members resolve through this Java class name, so it must match the Java class
        /// exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("MyJar/Common", typeof (Common));

        internal Common (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
    
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe Common () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When Java code created this object first, the handle is already set and no new Java
            // object is made.
            if (Handle != IntPtr.Zero) {
                return;
            }
            try {
                // Creation has two steps: StartCreateInstance allocates the Java object for the
                // actual runtime type, and SetHandle takes over the local reference.
                // FinishCreateInstance then runs the ()V constructor.
                var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }

        [global::Android.Runtime.Register ("HideVirtualButtons", "(Landroid/app/Activity;)V", "")]
        public static unsafe void HideVirtualButtons (global::Android.App.Activity p0)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null activity is sent as a zero handle, so Java receives null.
                __args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                // The key joins the method name and the JNI signature; it must match the Java
                // method exactly, or the lookup fails at runtime.
                _members.StaticMethods.InvokeVoidMethod ("HideVirtualButtons.(Landroid/app/Activity;)V", __args);
            } finally {
                // Keeps the activity wrapper alive until the Java call returns.
                global::System.GC.KeepAlive (p0);
            }
        }
    }
}
