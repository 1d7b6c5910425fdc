/*
 * Managed peer for a Java object with seven string fields. Each property goes through JNI on every
 * access. The getter reads the Java instance field through the shared _members lookup and turns
 * the returned local reference into a managed string. The setter builds a Java string, stores it
 * in the field, then frees its own local reference. Nothing is cached on the managed side, so two
 * wrappers of the same Java object see each other's writes. The public constructor creates a new
 * Java instance, and the protected one wraps a handle that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Renveto.ON {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']"
	[global::Android.Runtime.Register ("com/renveto/on/MonitorData", DoNotGenerateAcw=true)]
	public class MonitorData : global::Java.Lang.Object {

		/// <summary>
		/// Peer binding for the Java class com.renveto.on.MonitorData. Every property below reads
		/// or writes a Java instance field directly, so the values live on the Java object, not in
		/// managed fields.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/renveto/on/MonitorData", typeof (MonitorData));
		/// <summary>
		/// JNI handle of the Java class, resolved once through _members and shared by every
		/// instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the bound Java class and managed type to the
		/// Java.Lang.Object base; both come from the same _members, so they always describe this
		/// class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}


		// Metadata.xml XPath field reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/field[@name='ControlType']"
		[Register ("ControlType")]
		public string ControlType {
			get {
				// The id is the Java field name joined to its JNI type signature by a dot; a typo
				// in either part makes the field lookup fail at run time.
				const string __id = "ControlType.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef lets GetString release the local reference after copying the
				// characters, so repeated reads do not pile up local references.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "ControlType.Ljava/lang/String;";
				// NewString makes a fresh Java string local reference for each write.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Once SetValue runs, the field holds its own reference to the string, so the
					// local one is deleted in finally, even if SetValue throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/field[@name='FileName']"
		[Register ("FileName")]
		public string FileName {
			get {
				// Same read and write pattern as ControlType; only the field name inside the id
				// differs.
				const string __id = "FileName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "FileName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/field[@name='ID']"
		[Register ("ID")]
		public string Id {
			get {
				// Maps the managed Id property to the Java field spelled ID; the name in the id
				// string must match the Java side, not the C# property.
				const string __id = "ID.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "ID.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/field[@name='ImagePath']"
		[Register ("ImagePath")]
		public string ImagePath {
			get {
				const string __id = "ImagePath.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "ImagePath.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/field[@name='Remark']"
		[Register ("Remark")]
		public string Remark {
			get {
				const string __id = "Remark.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Remark.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/field[@name='SelectedImagePath']"
		[Register ("SelectedImagePath")]
		public string SelectedImagePath {
			get {
				const string __id = "SelectedImagePath.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "SelectedImagePath.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/field[@name='Type']"
		[Register ("Type")]
		public string Type {
			get {
				const string __id = "Type.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Type.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists; transfer says whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected MonitorData (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.renveto.on']/class[@name='MonitorData']/constructor[@name='MonitorData' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MonitorData () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already bound once base construction ends, the Java object exists,
			// and the constructor returns without making a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The object is created for the runtime type from GetType, so a managed subclass
				// gets its own Java class. The two calls must bracket SetHandle, because the
				// handle has to be bound to this wrapper before construction is finished.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
