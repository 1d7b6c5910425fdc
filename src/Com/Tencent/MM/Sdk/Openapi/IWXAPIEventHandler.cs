/*
 * Exposes a Java event-handler interface to managed code. An implementation receives request
 * objects through OnReq and response objects through OnResp. Java calls each one through the
 * invoker handler named in that method's Register connector.
 */
using Android.Runtime;

namespace Com.Tencent.MM.Sdk.Openapi {
	/// <summary>
	/// <para>Represents the Java <c>com.tencent.mm.sdk.openapi.IWXAPIEventHandler</c> type.</para>
	/// </summary>
	/// <java-name>
	/// com/tencent/mm/sdk/openapi/IWXAPIEventHandler
	/// </java-name>
	[global::Android.Runtime.Register ("com/tencent/mm/sdk/openapi/IWXAPIEventHandler", "", "Com.Tencent.MM.Sdk.Openapi.IWXAPIEventHandlerInvoker")]
	public interface IWXAPIEventHandler : IJavaObject {

		/// <summary>
		/// The signature (L…BaseReq;)V means one request object in and no result.
		/// </summary>
		[Register ("onReq", "(Lcom/tencent/mm/sdk/openapi/BaseReq;)V", "GetOnReq_Lcom_tencent_mm_sdk_openapi_BaseReq_Handler:Com.Tencent.MM.Sdk.Openapi.IWXAPIEventHandlerInvoker, Shared.Droid")]
		void OnReq (global::Com.Tencent.MM.Sdk.Openapi.BaseReq p0);

		/// <summary>
		/// This mirrors OnReq, but it carries a BaseResp object instead of a request.
		/// </summary>
		[Register ("onResp", "(Lcom/tencent/mm/sdk/openapi/BaseResp;)V", "GetOnResp_Lcom_tencent_mm_sdk_openapi_BaseResp_Handler:Com.Tencent.MM.Sdk.Openapi.IWXAPIEventHandlerInvoker, Shared.Droid")]
		void OnResp (global::Com.Tencent.MM.Sdk.Openapi.BaseResp p0);

	}
}
