/*
 * Binds a Java callback interface so managed classes can implement it and be called from Java.
 * Each Register attribute gives the Java method name, its JNI signature, and a connector. The
 * connector names a handler getter on ICommonInvoker in the Shared.Droid assembly, which the
 * Android runtime uses to route each incoming call.
 */
using System;

using Android.Runtime;

namespace Com.Renveto.ON {
	/// <summary>
	/// <para>Represents the Java <c>com.renveto.on.ICommon</c> type.</para>
	/// </summary>
	/// <java-name>
	/// com/renveto/on/ICommon
	/// </java-name>
	[global::Android.Runtime.Register ("com/renveto/on/ICommon", "", "Com.Renveto.ON.ICommonInvoker")]
	public interface ICommon : IJavaObject {

		/// <summary>
		/// The JNI signature (L…MonitorData;)V means one MonitorData object argument and a void
		/// result.
		/// </summary>
		[Register ("ControlMonitorScene", "(Lcom/renveto/on/MonitorData;)V", "GetControlMonitorScene_Lcom_renveto_on_MonitorData_Handler:Com.Renveto.ON.ICommonInvoker, Shared.Droid")]
		void ControlMonitorScene (global::Com.Renveto.ON.MonitorData p0);

		/// <summary>
		/// The signature takes two java.lang.String arguments, which arrive as managed strings, and
		/// returns void.
		/// </summary>
		[Register ("MonitorMessagePush", "(Ljava/lang/String;Ljava/lang/String;)V", "GetMonitorMessagePush_Ljava_lang_String_Ljava_lang_String_Handler:Com.Renveto.ON.ICommonInvoker, Shared.Droid")]
		void MonitorMessagePush (string p0, string p1);

		[Register ("MonitorSceneData", "(Lcom/renveto/on/MonitorData;)V", "GetMonitorSceneData_Lcom_renveto_on_MonitorData_Handler:Com.Renveto.ON.ICommonInvoker, Shared.Droid")]
		void MonitorSceneData (global::Com.Renveto.ON.MonitorData p0);

	}
}
