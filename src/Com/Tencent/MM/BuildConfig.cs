/*
 * Exposes a Java class to .NET code as a compile-time DEBUG flag plus a constructor that creates a
 * matching Java object. One static peer-member table, built from the Java class name, backs the
 * class handle, the threshold properties and the constructor's JNI calls, so every member resolves
 * against the same Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tencent.MM {
    [global::Android.Runtime.Register ("com/tencent/mm/BuildConfig", DoNotGenerateAcw=true)]
    public sealed class BuildConfig : global::Java.Lang.Object {
    
        [global::Android.Runtime.Register ("DEBUG")]
        public const bool Debug = false;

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

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/BuildConfig", typeof (BuildConfig));

		/// <summary>
		/// Wraps a Java object handle that already exists; transfer says whether the new wrapper
		/// takes over that reference.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
    
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means Java code already created and bound this wrapper, so no
            // second Java object is made.
            if (Handle != IntPtr.Zero) {
                return;
            }
            try {
                // Passing GetType() lets a managed subclass get an object of its own Java type.
                // SetHandle takes over the local reference before FinishCreateInstance runs the
                // ()V constructor on it.
                var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }
    }
}
