// Stand-in of the WeChat SDK's binding types that Shared.Droid names but does not hold: BaseReq and
// BaseResp (what IWXAPIEventHandler receives) with the invokers that wrap a request or response the
// Java side made, and the plugin manager interface with its invoker.
using System;
using Android.Runtime;

namespace Com.Tencent.MM.Sdk.Openapi
{
    [Register("com/tencent/mm/sdk/openapi/BaseReq", DoNotGenerateAcw = true)]
    public abstract class BaseReq : global::Java.Lang.Object
    {
        protected BaseReq(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("com/tencent/mm/sdk/openapi/BaseReq", DoNotGenerateAcw = true)]
    internal class BaseReqInvoker : BaseReq
    {
        public BaseReqInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("com/tencent/mm/sdk/openapi/BaseResp", DoNotGenerateAcw = true)]
    public abstract class BaseResp : global::Java.Lang.Object
    {
        protected BaseResp(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("com/tencent/mm/sdk/openapi/BaseResp", DoNotGenerateAcw = true)]
    internal class BaseRespInvoker : BaseResp
    {
        public BaseRespInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Com.Tencent.MM.Sdk.Plugin
{
    [Register("com/tencent/mm/sdk/plugin/IMMPluginAPI", "", "Com.Tencent.MM.Sdk.Plugin.IMMPluginAPIInvoker")]
    public interface IMMPluginAPI : IJavaObject { }

    /// <summary>Wraps a Java object that implements IMMPluginAPI.</summary>
    [Register("com/tencent/mm/sdk/plugin/IMMPluginAPI", DoNotGenerateAcw = true)]
    internal class IMMPluginAPIInvoker : global::Java.Lang.Object, IMMPluginAPI
    {
        public IMMPluginAPIInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
