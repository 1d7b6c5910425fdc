using System;
using System.Diagnostics;

namespace System.Runtime.Versioning
{
    // When building applications for a specific operating system, some APIs may be unsupported or 
    // behave differently. The supported platform attributes can be used to:
    // * Demonstrate a platform-specific API is supported when called with a guard in the calling code
    // * Indicate a platform-agnostic API has a platform-specific implementation
    // * Version and document platform-specific behavior

    /// <summary>
    /// Records the operating system (and minimum version) that supports an API. Multiple attributes can be
    /// applied to indicate support on multiple operating systems.
    /// </summary>
    /// <remarks>
    /// Records the operating system (and minimum version) that supports an API. Multiple attributes can be applied
    /// to indicate support on multiple operating systems. Callers can apply a
    /// <see cref="T:System.Runtime.Versioning.TargetPlatformAttribute" /> or use conditional compilation to
    /// specify the operating system (and optionally, version) the call is guarded against.
    /// <para>
    /// The platform guard and attributes are matched on the operating system family name and allow callers 
    /// to validate guards or specific provide OS-version specific implementations. The operating
    /// system name is case-insensitive and the recognized strings are: 'android', 'browser', 'freebsd', 
    /// 'ios', 'linux', 'macos', 'tvos', 'wasi', and 'windows'. If a specific OS version is not specified, 
    /// the attribute applies to any version of the operating system.
    /// </para>
    /// </remarks>
    [ConditionalAttribute(conditionString: "NEVER")]
    [AttributeUsageAttribute(
        validOn: AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Event | AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Property | AttributeTargets.Struct,
        Inherited = false,
        AllowMultiple = true)]
    internal sealed class SupportedOSPlatformAttribute : Attribute
    {
        /// <summary>
        /// Initializes the attribute specifying the first operating system platform version the attributed
        /// API is supported on.
        /// </summary>
        /// <param name="platformName">The operating system platform name, case-insensitive, the following are supported: 'android', 'browser', 'freebsd', 'ios', 'linux', 'macos', 'tvos', and 'windows'. The platform version is optionally specified.</param>
        public SupportedOSPlatformAttribute(string platformName) { }
    }
}
