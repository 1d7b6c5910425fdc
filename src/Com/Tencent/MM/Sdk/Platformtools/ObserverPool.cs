/*
 * Wraps a Java observer pool and its nested event and listener classes so managed code can call
 * them through JNI. Each wrapper method packs its arguments into a stack array of JniArgumentValue
 * and invokes the Java method by name and signature through a static per-class _members table.
 * Strings become Java local references that are deleted in finally blocks. Java objects passed as
 * arguments are kept reachable with GC.KeepAlive until the call returns. For Event and Listener,
 * the static n_ methods work in the other direction: when Java calls one of those methods, they
 * find the managed object and run its managed member. ListenerInvoker lets an existing Java
 * listener be held as the abstract managed Listener type.
 */
using System;
using System.Linq;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Tencent.MM.Sdk.Platformtools
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']"
	[global::Android.Runtime.Register ("com/tencent/mm/sdk/platformtools/ObserverPool", DoNotGenerateAcw=true)]
	public sealed class ObserverPool : global::Java.Lang.Object {
		/// <summary>
		/// Gives the JNI class handle that _members resolves for the Java pool class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}


		/// <summary>
		/// Ties this managed type to the Java class name. Every method and field lookup in
		/// ObserverPool goes through this one static instance, which all instances share.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/sdk/platformtools/ObserverPool", typeof (ObserverPool));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer value tells the base class whether
		/// this wrapper takes over the incoming reference.
		/// </summary>
		internal ObserverPool (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		[Register (".ctor", "()V", "")]
		public unsafe ObserverPool () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already attached, and creating another here
			// would replace it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creation takes two calls, with the handle stored between them. Passing the
				// runtime type, rather than ObserverPool, lets the creation step see which managed
				// type is being built.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// TransferLocalRef hands the local reference from StartCreateInstance to the
				// wrapper, so it is not deleted separately here.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		[Register ("add", "(Ljava/lang/String;Lcom/tencent/mm/sdk/platformtools/ObserverPool$Listener;)Z", "")]
		public unsafe bool Add (string p0, global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Listener p1)
		{
			// Copies the managed string into a new Java local reference. The finally block deletes
			// it, so repeated calls do not accumulate local references.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// A null listener is sent to Java as a null reference (IntPtr.Zero) rather than
				// failing on the managed side.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The nonvirtual invoke always runs the pool class's own add, and its boolean
				// result is returned unchanged.
				bool __ret = _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("add.(Ljava/lang/String;Lcom/tencent/mm/sdk/platformtools/ObserverPool$Listener;)Z", this, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps p1 reachable until add has returned, so its handle cannot be finalized
				// while Java may still be using it.
				GC.KeepAlive (p1);
			}
		}

		[Register ("asyncPublish", "(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;)V", "")]
		public unsafe void AsyncPublish (global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null event is passed to Java as a null reference; what Java does with it is
				// decided on the Java side.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("asyncPublish.(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Overload that also forwards an Android Looper handle; a null looper is sent as a Java
		/// null reference.
		/// </summary>
		[Register ("asyncPublish", "(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;Landroid/os/Looper;)V", "")]
		public unsafe void AsyncPublish (global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event p0, global::Android.OS.Looper p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("asyncPublish.(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;Landroid/os/Looper;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
				// Both arguments stay reachable until the Java call completes.
				GC.KeepAlive (p1);
			}
		}

		[Register ("publish", "(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;)Z", "")]
		public unsafe bool Publish (global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Returns Java's boolean for the publish call directly, without any managed
				// post-processing.
				bool __ret = _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("publish.(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;)Z", this, __args);
				return __ret;
			} finally {
				GC.KeepAlive (p0);
			}
		}

		[Register ("release", "()V", "")]
		public unsafe void Release ()
		{
			try {
				// No arguments are needed, so a null argument pointer is passed.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("release.()V", this, null);
			} finally {
			}
		}

		[Register ("remove", "(Ljava/lang/String;)Z", "")]
		public unsafe bool Remove (string p0)
		{
			// Same pattern as Add: a temporary Java string that is always deleted, even if the
			// call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				bool __ret = _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("remove.(Ljava/lang/String;)Z", this, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("remove", "(Ljava/lang/String;Lcom/tencent/mm/sdk/platformtools/ObserverPool$Listener;)Z", "")]
		public unsafe bool Remove (string p0, global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Listener p1)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// Removes by both key and listener. A null listener handle is passed through as
				// Java null.
				bool __ret = _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("remove.(Ljava/lang/String;Lcom/tencent/mm/sdk/platformtools/ObserverPool$Listener;)Z", this, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

		[Register ("toString", "()Ljava/lang/String;", "")]
		public sealed override unsafe string ToString ()
		{
			try {
				// Calls Java's toString directly rather than the managed Object implementation.
				JniObjectReference __r = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("toString.()Ljava/lang/String;", this, null);
				// GetString copies the Java string into a managed string and takes ownership of
				// the local reference, so no separate delete is needed.
				return JNIEnv.GetString (__r.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Event']"
		[global::Android.Runtime.Register ("com/tencent/mm/sdk/platformtools/ObserverPool$Event", DoNotGenerateAcw=true)]
		public class Event : global::Java.Lang.Object {
			/// <summary>
			/// Event keeps its own lookup table keyed to the nested Java class, separate from
			/// ObserverPool's.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/sdk/platformtools/ObserverPool$Event", typeof (ObserverPool.Event));

			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Used to wrap existing Java events, including those handed to callbacks from Java.
			/// </summary>
			protected Event (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe Event (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// Passes the same argument array to both creation steps so the Java
					// constructor receives the string.
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
				} finally {
					// The string reference is released only after FinishCreateInstance has used
					// it.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Compile-time copy of the Java constant, so code that compares Flag with it makes no
			/// JNI call.
			/// </summary>
			[Register ("FLAG_ORDER_EXE")]
			public const int FlagOrderExe = (int) 1;

			// The following are fields from: com.tencent.mm.sdk.platformtools.ObserverPool.Event

			[Register ("data")]
			public global::Android.OS.Bundle Data {
				get {
					// Reads the Java field on every access, so each get reflects the current Java
					// value rather than a cached one.
					return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (_members.InstanceFields.GetObjectValue ("data.Landroid/os/Bundle;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					// Converts the Bundle to a local reference for the field write and deletes it
					// afterwards. A null value maps to a zero handle.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue ("data.Landroid/os/Bundle;", this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Event']/method[@name='getFlag' and count(parameter)=0]"
			public virtual unsafe int Flag {
				// The getter is registered with a handler name, so Java calls to getFlag can be
				// routed to a managed override.
				[Register ("getFlag", "()I", "GetGetFlagHandler")]
				get {
					try {
						// Uses a virtual invoke because Event is not sealed, so an override of
						// getFlag on the Java object is honored.
						int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("getFlag.()I", this, null);
						return __ret;
					} finally {
					}
				}
			}

			/// <summary>
			/// Created on first request and then reused. The check is not locked, so concurrent
			/// first calls may each build a delegate, but either result works.
			/// </summary>
			static Delegate cb_getFlag;
			static Delegate GetGetFlagHandler ()
			{
				if (cb_getFlag == null)
					cb_getFlag = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFlag);
				return cb_getFlag;
			}

			/// <summary>
			/// Entry point for Java: looks up the managed peer for the Java this reference without
			/// taking ownership of it, then returns its Flag.
			/// </summary>
			static int n_GetFlag (IntPtr jnienv, IntPtr native__this)
			{
				ObserverPool.Event __this = Java.Lang.Object.GetObject<ObserverPool.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Flag;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Event']/method[@name='getId' and count(parameter)=0]"
			public virtual unsafe string Id {
				[Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")]
				get {
					try {
						JniObjectReference __r = _members.InstanceMethods.InvokeVirtualObjectMethod ("getId.()Ljava/lang/String;", this, null);
						return JNIEnv.GetString (__r.Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
			}

			static Delegate cb_getId;
			static Delegate GetGetIdHandler ()
			{
				if (cb_getId == null)
					cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetId);
				return cb_getId;
			}

			static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
			{
				ObserverPool.Event __this = Java.Lang.Object.GetObject<ObserverPool.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The managed Id is returned to Java as a new local string reference.
				return JNIEnv.NewString (__this.Id);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Event']/method[@name='onComplete' and count(parameter)=0]"
			[Register ("onComplete", "()V", "GetOnCompleteHandler")]
			public virtual unsafe void OnComplete ()
			{
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod ("onComplete.()V", this, null);
				} finally {
				}
			}

			static Delegate cb_onComplete;
			static Delegate GetOnCompleteHandler ()
			{
				if (cb_onComplete == null)
					cb_onComplete = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnComplete);
				return cb_onComplete;
			}

			static void n_OnComplete (IntPtr jnienv, IntPtr native__this)
			{
				ObserverPool.Event __this = Java.Lang.Object.GetObject<ObserverPool.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Runs the managed OnComplete, which may be overridden in a subclass.
				__this.OnComplete ();
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Event']/method[@name='setFlag' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setFlag", "(I)Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;", "GetSetFlag_IHandler")]
			public virtual unsafe global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event SetFlag (int p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (p0);
					JniObjectReference __r = _members.InstanceMethods.InvokeVirtualObjectMethod ("setFlag.(I)Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;", this, __args);
					// Wraps whatever Event reference Java returns. The code does not check whether
					// it is the same object as this.
					return global::Java.Lang.Object.GetObject<global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event> (__r.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			static Delegate cb_setFlag_I;
			static Delegate GetSetFlag_IHandler ()
			{
				if (cb_setFlag_I == null)
					cb_setFlag_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetFlag_I);
				return cb_setFlag_I;
			}

			static IntPtr n_SetFlag_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				ObserverPool.Event __this = Java.Lang.Object.GetObject<ObserverPool.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Converts the managed result back into a local reference that Java receives.
				return JNIEnv.ToLocalJniHandle (__this.SetFlag (p0));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Listener']"
		[global::Android.Runtime.Register ("com/tencent/mm/sdk/platformtools/ObserverPool$Listener", DoNotGenerateAcw=true)]
		public abstract class Listener : global::Java.Lang.Object {
			/// <summary>
			/// Listener's own lookup table for the nested Java listener class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/sdk/platformtools/ObserverPool$Listener", typeof (ObserverPool.Listener));

			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Lets subclasses such as ListenerInvoker wrap an existing Java listener.
			/// </summary>
			protected Listener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[Register (".ctor", "()V", "")]
			public unsafe Listener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}

			/// <summary>
			/// Forwards the int unchanged to the matching Java constructor.
			/// </summary>
			[Register (".ctor", "(I)V", "")]
			public unsafe Listener (int p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (p0);
					JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("(I)V", ((object) this).GetType (), __args);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(I)V", this, __args);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Listener']/method[@name='callback' and count(parameter)=1 and parameter[1][@type='com.tencent.mm.sdk.platformtools.ObserverPool.Event']]"
			[Register ("callback", "(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;)Z", "GetCallback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_Handler")]
			public abstract bool Callback (global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event p0);

			/// <summary>
			/// Cached delegate used to route Java's callback invocations to the abstract managed
			/// Callback.
			/// </summary>
			static Delegate cb_callback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_;
			static Delegate GetCallback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_Handler ()
			{
				if (cb_callback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_ == null)
					cb_callback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_Callback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_);
				return cb_callback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_;
			}

			/// <summary>
			/// Java invokes this for a managed listener. Both the listener and the event are looked
			/// up without taking ownership, and the boolean from Callback goes back to Java.
			/// </summary>
			static bool n_Callback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				ObserverPool.Listener __this = global::Java.Lang.Object.GetObject<ObserverPool.Listener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event p0 = global::Java.Lang.Object.GetObject<global::Com.Tencent.MM.Sdk.Platformtools.ObserverPool.Event> (native_p0, JniHandleOwnership.DoNotTransfer);
				bool __ret = __this.Callback (p0);
				return __ret;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.platformtools']/class[@name='ObserverPool']/class[@name='ObserverPool.Listener']/method[@name='getPriority' and count(parameter)=0]"
			public virtual unsafe int Priority {
				[Register ("getPriority", "()I", "GetGetPriorityHandler")]
				get {
					try {
						// Virtual invoke, so the Java object's getPriority implementation, or a
						// managed override, decides the value.
						int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("getPriority.()I", this, null);
						return __ret;
					} finally {
					}
				}
			}

			static Delegate cb_getPriority;
			static Delegate GetGetPriorityHandler ()
			{
				if (cb_getPriority == null)
					cb_getPriority = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPriority);
				return cb_getPriority;
			}

			static int n_GetPriority (IntPtr jnienv, IntPtr native__this)
			{
				// Looks up the managed listener for the Java reference and returns its Priority to
				// Java.
				ObserverPool.Listener __this = global::Java.Lang.Object.GetObject<ObserverPool.Listener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Priority;
			}

		}

		/// <summary>
		/// Registered to the same Java listener class. As a concrete subclass, it can wrap a Java
		/// listener as the abstract Listener type.
		/// </summary>
		[global::Android.Runtime.Register ("com/tencent/mm/sdk/platformtools/ObserverPool$Listener", DoNotGenerateAcw=true)]
		internal class ListenerInvoker : Listener {

			public ListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			/// <summary>
			/// Keyed to ListenerInvoker so that its lookups report this concrete managed type.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/tencent/mm/sdk/platformtools/ObserverPool$Listener", typeof (ObserverPool.ListenerInvoker));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			[Register ("callback", "(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;)Z", "GetCallback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_Handler")]
			public override unsafe bool Callback (ObserverPool.Event p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// Calls the Java object's own callback implementation, then keeps the event
					// reachable until the call returns.
					bool __ret = _members.InstanceMethods.InvokeAbstractBooleanMethod ("callback.(Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;)Z", this, __args);
					return __ret;
				} finally {
					GC.KeepAlive (p0);
				}
			}

		}

	}
}
