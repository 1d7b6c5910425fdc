using System;

using Android.Runtime;

namespace Com.Tencent.MM.Sdk.Event {
	/// <summary>
	/// <para>Represents the Java <c>com.tencent.mm.sdk.event.IEvent</c> type.</para>
	/// </summary>
	/// <java-name>
	/// com/tencent/mm/sdk/event/IEvent
	/// </java-name>
	[global::Android.Runtime.Register ("com/tencent/mm/sdk/event/IEvent", "", "Com.Tencent.MM.Sdk.Event.IEventInvoker")]
	public interface IEvent : IJavaObject {
		/// <java-name>
		/// oncomplete
		/// </java-name>
		[Register ("oncomplete", "()V", "GetOncompleteHandler:Com.Tencent.MM.Sdk.Event.IEventInvoker, Shared.Droid")]
		void Oncomplete ();

		/// <java-name>
		/// getId
		/// </java-name>
		string Id {
			// The Java getter getId is exposed as the C# property Id. The attribute sits on the
			// get accessor so the binding maps to that Java method.
			[Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler:Com.Tencent.MM.Sdk.Event.IEventInvoker, Shared.Droid")]
			get;
		}

		/// <java-name>
		/// isOrder
		/// </java-name>
		bool IsOrder {
			// "()Z" declares a Java boolean return with no parameters.
			[Register ("isOrder", "()Z", "GetIsOrderHandler:Com.Tencent.MM.Sdk.Event.IEventInvoker, Shared.Droid")]
			get;
		}

		/// <java-name>
		/// getScope
		/// </java-name>
		string Scope {
			[Register ("getScope", "()Ljava/lang/String;", "GetGetScopeHandler:Com.Tencent.MM.Sdk.Event.IEventInvoker, Shared.Droid")]
			get;
		}

	}
}
