/*
 * Binds a Java interface with no methods and supplies the invoker that presents any Java object of
 * that interface as ISceneInfo. The invoker checks the handle's Java type before the base
 * constructor takes it. It keeps a global reference to the object's actual class and frees that
 * reference on dispose.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Renveto.ON {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.renveto.on']/interface[@name='SceneInfo']"
	[global::Android.Runtime.Register ("com/renveto/on/SceneInfo", "", "Com.Renveto.ON.ISceneInfoInvoker")]
	public interface ISceneInfo : IJavaObject {
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.renveto.on']/interface[@name='SceneInfo']"
	[global::Android.Runtime.Register ("com/renveto/on/SceneInfo", DoNotGenerateAcw=true)]
	internal class ISceneInfoInvoker : global::Java.Lang.Object, global::Com.Renveto.ON.ISceneInfo {

		/// <summary>
		/// Lets managed code call a Java com.renveto.on.SceneInfo object through the interface.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/renveto/on/SceneInfo", typeof (ISceneInfoInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Global reference to the wrapped object's concrete Java class, which may be an
		/// implementing class rather than the interface itself; owned by this instance and released
		/// in Dispose.
		/// </summary>
		IntPtr class_ref;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static  Com.Renveto.ON.ISceneInfo GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Renveto.ON.ISceneInfo> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base constructor call, so a handle of the wrong Java type throws
			// InvalidCastException before any wrapper takes ownership of it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.renveto.on.SceneInfo"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing after deletion makes a second Dispose skip DeleteGlobalRef instead of
			// freeing the same reference twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ISceneInfoInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Local references do not outlive the current JNI frame, so the class is promoted to a
			// global reference and the local one is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
	}
}
