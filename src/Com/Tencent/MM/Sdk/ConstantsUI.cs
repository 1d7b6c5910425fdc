/*
 * Publishes Java string constants as C# constants from an outer class and a nested class. Each
 * class has its own peer-member table keyed by its Java name, and the nested one uses the '$'
 * separator that Java uses for inner classes. Neither class has a public constructor, so callers
 * only read the constants and never create instances. The internal constructors only wrap handles
 * that already exist.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tencent.MM.Sdk {
    [global::Android.Runtime.Register ("com/tencent/mm/sdk/ConstantsUI", DoNotGenerateAcw=true)]
    public sealed class ConstantsUI : global::Java.Lang.Object {
    
    
        [global::Android.Runtime.Register ("PREF_FILE_PATH")]
        public const string PrefFilePath = @"";

		/// <summary>
		/// The class handle comes from the shared peer-member table, not from any instance, so it
		/// can be read before any object exists.
		/// </summary>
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
		/// Static and readonly, so this lookup table is built once, when the type is first used,
		/// and is shared by all of its members.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/sdk/ConstantsUI", typeof (ConstantsUI));

		internal ConstantsUI (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
        [global::Android.Runtime.Register ("com/tencent/mm/sdk/ConstantsUI$Contact", DoNotGenerateAcw=true)]
        public sealed class Contact : global::Java.Lang.Object {
        
        
            [global::Android.Runtime.Register ("KUser")]
            public const string KUser = @"Contact_User";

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
			/// Keyed by the inner-class name joined with '$'; if this name does not match the Java
			/// class, class lookups fail at runtime.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/sdk/ConstantsUI$Contact", typeof (ConstantsUI.Contact));

			/// <summary>
			/// Only wraps an existing Java handle; transfer decides which side releases it.
			/// </summary>
			internal Contact (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
        }
    }
}
