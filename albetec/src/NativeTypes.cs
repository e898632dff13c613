using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

// Declarations that the library's files use and that nothing else holds: the engine's opaque
// native types (only ever used through pointers), the C++ runtime types that
// NativeMethods.Conversions.cs names, and the few NativeMethods members beside them.

internal struct pb___sort_PB_BUFFER { }
internal struct pb___sort_PB_MONITOR { }
internal struct pb___sort_PB_OBJ { }
internal struct pb___sort_PB_SIGNAL { }
internal struct pb___sort_PB_STRING { }
internal struct pb___sort_PB_VECTOR { }
internal struct in___sort_IN_ADDRESS { }
internal struct albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO { }
internal struct albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER { }
internal struct albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER { }
internal struct albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK { }
internal struct albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM { }
internal struct albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_CALL { }
internal struct albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION { }
internal struct albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC { }
internal struct albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT { }
internal struct albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER { }
internal struct albetec_native___sort_ALBETEC_NATIVE_NETWORK_INTERFACE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_CALL_STATE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_DTMF { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_HOLD_STATE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REDIRECTION { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REGISTRATION_STATE { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_DISPLAY_NAME { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_IRI { }
internal struct albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_SIP_INFO { }

internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }

/// <summary>
/// How far a one-time setup step has gone.
/// </summary>
internal static class Progress
{
	internal enum State
	{
		Uninitialized,
		Initializing,
		Initialized
	}
}

namespace std
{
	internal struct _Exception_ptr { }
	internal struct _Iterator_base12 { }
	internal struct _Lockit { }
	internal struct aw { }
	internal struct wstring { }
	internal struct cf { }
	internal struct allocator { }
	internal struct _String_alloc { }
	internal struct exception { }
	internal struct runtime_error { }
	internal struct system_error { }

	internal struct ios_base
	{
		internal struct failure { }
	}

	internal struct locale
	{
		internal struct facet { }
	}
}

namespace albetec
{
	internal struct albetecUtils { }

	/// <summary>
	/// One byte: whether thread encapsulation was already active when the scope began.
	/// </summary>
	internal struct ThreadEncapsulation
	{
		internal byte encapsulated;
	}
}

namespace CrtImplementationDetails
{
	/// <summary>
	/// Exception thrown when a further exception occurs after the one that made the module fail to load.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : Exception
	{
		/// <summary>
		/// The exception raised while handling the first one.
		/// </summary>
		public Exception NestedException { get; }

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}
	}
}

internal partial class NativeMethods
{
	/// <summary>
	/// The DllMain notification being handled; 0xFFFFFFFF means none.
	/// </summary>
	internal static uint __native_dllmain_reason = 0xFFFFFFFF;

	/// <summary>
	/// The vcclrit notification that was marshalled; 0xFFFFFFFF means none.
	/// </summary>
	internal static uint __native_vcclrit_reason = 0xFFFFFFFF;

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void iteratorBaseAssign(std._Iterator_base12* p0, std._Iterator_base12* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.wstring* wstringAssign(std.wstring* p0, std.wstring* p1, uint p2, uint p3);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* allocate(uint p0, int p1);
}
