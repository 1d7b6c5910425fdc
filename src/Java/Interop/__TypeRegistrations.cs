/*
 * Registers an empty set of Java package mappings with the type manager, and provides a helper
 * that turns a Java type name into a loaded .NET type, or null.
 */
using System;
using System.Linq;

namespace Java.Interop {
	class __TypeRegistrations {

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026", Justification = "Reflection based codegen is not trimmable.")]
		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
					new string[]{
					},

					new global::System.Converter<string, global::System.Type>[]{
					}
			);
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			string managedType = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			if (managedType == null)
				return null;
			return global::System.Type.GetType (managedType);
		}
	}
}
