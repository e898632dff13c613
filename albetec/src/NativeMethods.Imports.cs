/*
 * Declares, as static extern members of one partial class, the managed entry points into the
 * albetec_native library, three pointer helpers bound to KERNEL32 and the C runtime DLL, and a
 * group of static fields pinned with FixedAddressValueType. Most albetec_native entries return a
 * long and hand their results back by writing through trailing pointer parameters. Handles are
 * typed as pointers to distinct struct types, so the compiler keeps the kinds apart. Generic
 * PB_OBJ pointers, written by albetecNativeSystemEventWait or returned by pbVectorObjAt, become
 * typed handles through the matching *From import. Text crosses only as PB_STRING pointers, built
 * and read with the pbString imports. Audio sources and sinks handed out by devices, file readers
 * and writers, and calls come together in albetecNativeAudioStreamCreateEx.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.ConstrainedExecution;
using std;
using CrtImplementationDetails;

internal partial class NativeMethods
{
	/// <summary>
	/// [FixedAddressValueType] keeps each static field it marks at one address for the whole
	/// lifetime of the application domain. Native code can therefore be handed a raw pointer to the
	/// field without a fixed statement or GCHandle. Without the attribute, the runtime may relocate
	/// the storage and such a pointer would go stale. Every field in this group carries the
	/// attribute.
	/// </summary>
	[FixedAddressValueType]
	internal static int jq;

	[FixedAddressValueType]
	internal static Progress.State jt;

	[FixedAddressValueType]
	internal static bool jv;

	[FixedAddressValueType]
	internal static Progress.State jy;

	[FixedAddressValueType]
	internal static int ka;

	[FixedAddressValueType]
	internal static Progress.State kd;

	[FixedAddressValueType]
	internal static Progress.State kg;

	/// <summary>
	/// A 32-bit unsigned count stored beside the two function-pointer fields that follow. As a uint
	/// it cannot hold a negative value, so unchecked code that decrements it from 0 wraps to
	/// 4294967295 instead of going below zero.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// delegate*&lt;void&gt;* is a pointer to function pointers that take no arguments and return
	/// nothing; with no unmanaged keyword, they use the managed calling convention. Such a field
	/// can address a slot in a table of these callbacks. Calling through a slot jumps to whatever
	/// address is stored there, with no null or type check, so every slot reached must hold a valid
	/// function.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Shares the exact type of the field above, so the two can bound a range of slots in one
	/// table. Subtracting or comparing them as pointers is only meaningful when both point into the
	/// same allocation. The difference counts slots, not bytes: end minus begin is 3 when they are
	/// 3 slots apart, which is 12 bytes in a 32-bit process.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* la;

	[FixedAddressValueType]
	internal static int lb;

	/// <summary>
	/// DecodePointer is the KERNEL32 call that reverses EncodePointer using a secret held by the
	/// current process, so it only yields a usable address for a value encoded in this same
	/// process. Winapi resolves to StdCall on 32-bit Windows, matching the export. The
	/// ReliabilityContract states that the call neither corrupts state nor fails, which allows it
	/// inside a constrained execution region.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer", CallingConvention = CallingConvention.Winapi)]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* Ptr);

	/// <summary>
	/// Bound by explicit EntryPoint to the C runtime DLL named in the attribute, with Cdecl because
	/// C runtime exports use the C convention, while the two KERNEL32 imports use Winapi. Like
	/// them, and unlike every albetec_native import, it does not set SetLastError. The thread's
	/// last error is therefore not captured after the call, and Marshal.GetLastWin32Error says
	/// nothing about it.
	/// </summary>
	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_encoded_null")]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* _encoded_null();

	/// <summary>
	/// EncodePointer mixes a pointer with a per-process secret, so a stored copy is useless as an
	/// address until DecodePointer in the same process turns it back;
	/// DecodePointer(EncodePointer(p)) gives p again. Its attributes match DecodePointer's, so the
	/// pair can be used together inside a constrained execution region.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer", CallingConvention = CallingConvention.Winapi)]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* Ptr);

	/// <summary>
	/// CallingConvention.ThisCall treats p0 as the C++ this pointer, passed in ECX on 32-bit x86,
	/// so the argument must be the facet object's own address, not the address of a variable
	/// holding it. MethodImpl Unmanaged marks the body as native code. SetLastError makes the
	/// marshaler save the thread's last error right after the call, where Marshal.GetLastWin32Error
	/// can read it until the next such import overwrites it.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void facetIncref(std.locale.facet* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void qf(sbyte* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void qg(sbyte* p0);

	/// <summary>
	/// The __Cxx imports below are all Cdecl, and those with arguments take only untyped void*
	/// pointers, plus an int in two cases, so the compiler cannot check what is passed. Any pointer
	/// handed in must refer to memory that stays at the same address for the whole call, which for
	/// managed data means a fixed statement or a pinned handle.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	/// <summary>
	/// The only __Cxx import with no parameters. Its result is a plain 32-bit int and no pointer is
	/// involved, so the declaration needs no unsafe modifier and can be called from safe code.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	/// <summary>
	/// A single void* goes in and a 32-bit int comes back. void* is blittable, so the marshaler
	/// passes the pointer value through without copying or converting what it points to.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	/// <summary>
	/// Two untyped pointers go in, and nothing in the signature says which of them the native side
	/// reads or writes, so both must be valid for the duration of the call.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	/// <summary>
	/// Three untyped pointers with a 32-bit int between the second and third. Argument order is the
	/// only thing that distinguishes the pointers, so swapping two of them still compiles.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// The @ prefix lets the C# keyword new serve as a method name. With no EntryPoint set, the
	/// marshaler looks up the export by the method name, new, without the @. The size is a 32-bit
	/// uint, so a long size above 4294967295 must be rejected before the cast; (uint)4294967296L is
	/// 0 in unchecked code.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(uint p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern exception* qh(exception* p0, exception* p1);

	/// <summary>
	/// StdCall, so the callee pops its two pointer arguments, while the __Cxx imports around it are
	/// Cdecl and leave that to the caller; declaring the wrong one would unbalance the stack on
	/// 32-bit x86. The _s__ThrowInfo* type of the second argument stops an arbitrary void* from
	/// being passed there without a cast.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void qi(_Lockit* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern _Lockit* qj(_Lockit* p0, int p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void qk(void* p0);

	/// <summary>
	/// memmove copies p2 bytes from p1 to p0 and, unlike memcpy, gives the correct result when the
	/// two ranges overlap; it returns p0. The count is a uint, so copies above 4294967295 bytes
	/// cannot be expressed. Both ranges must stay fixed in memory during the call, which for
	/// managed arrays means a fixed statement.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* memmove(void* p0, void* p1, uint p2);

	/// <summary>
	/// Takes two untyped pointers and returns nothing, so whatever this call does is visible only
	/// through the memory those pointers address.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0);

	/// <summary>
	/// ThisCall makes p0 the object pointer of a native member function. The exception type here is
	/// a native struct, not System.Exception, because C# pointers can only point to unmanaged
	/// types, so a managed exception object cannot be passed.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void exceptionDestruct(exception* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern exception* qh(exception* p0, sbyte** p1);

	/// <summary>
	/// Takes the same PB_MONITOR handle type that pbMonitorCreate returns and pbMonitorEnter
	/// accepts. Nothing in these declarations ties a Leave to an earlier Enter. Any pairing between
	/// them, including on paths that throw, is left to the calling code, for example through try
	/// and finally.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pbMonitorLeave(pb___sort_PB_MONITOR* p0);

	/// <summary>
	/// P/Invoke runs the native function on the calling thread. If this call waits inside native
	/// code, the managed thread waits with it and does not continue until the call returns.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pbMonitorEnter(pb___sort_PB_MONITOR* p0);

	/// <summary>
	/// The int out-parameter becomes non-zero once the device has ended. After that, read
	/// albetecNativeAudioDeviceError for the reason, and then call Terminate.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceEnd(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* p0, int* p1);

	/// <summary>
	/// A 64-bit value is written through the long* into a slot the caller owns, separate from the
	/// long the call returns. Storing either in an int would drop everything above 2147483647, so
	/// both stay long end to end.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceError(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* p0, long* p1);

	/// <summary>
	/// Only the handle goes in, by value, so the caller's variable still holds the same pointer
	/// after the call. Nothing here clears it, and any later use of that pointer is decided by the
	/// calling code alone.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceTerminate(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* p0);

	/// <summary>
	/// The device handle comes back through the double pointer. Pass the address of a local
	/// ALBETEC_NATIVE_AUDIO_DEVICE* set to null beforehand, so that null afterwards shows no handle
	/// was written. The PB_STRING argument is a native string, so a .NET string has to be turned
	/// into one first, for example through pbStringCreateFromUtf8.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceCreate(pb___sort_PB_STRING* p0, long p1, albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE** p2, long* p3);

	/// <summary>
	/// Adds two pointer-and-long pairs to the plain Create form. A raw long* tells the native side
	/// nothing about the size of the array behind it, so each array must hold at least as many
	/// 64-bit elements as the native code reads. Each array must also stay pinned for the call, for
	/// instance by fixed over a long[] or by stackalloc.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceCreateWithMap(pb___sort_PB_STRING* p0, long p1, long* p2, long p3, long* p4, long p5, albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE** p6, long* p7);

	/// <summary>
	/// Writes an ALBETEC_NATIVE_AUDIO_SOURCE handle, the same pointer type that file readers,
	/// bdsound devices and calls hand out. The result can be passed unchanged as the first argument
	/// of albetecNativeAudioStreamCreateEx.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceSource(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE** p1);

	/// <summary>
	/// The sink counterpart. The ALBETEC_NATIVE_AUDIO_SINK handle it writes has the type that
	/// albetecNativeAudioStreamCreateEx takes as its third argument, as do the sinks from file
	/// writers, bdsound devices and calls.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceSink(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK** p1);

	/// <summary>
	/// The parameter is a pointer to a 32-bit int, not an object handle, so the caller must pass
	/// the address of the int itself. The int result comes straight back to the caller, with no out
	/// slot and no 64-bit status.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int pb___RetainCountIncrement(int* p0);

	/// <summary>
	/// Same shape as albetecNativeAudioDeviceCreate, with two more 64-bit longs before the handle
	/// slot. C# long is 64 bits on every platform, so the native side must take 64-bit integers in
	/// all three places.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceCreateWithCount(pb___sort_PB_STRING* p0, long p1, long p2, long p3, albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE** p4, long* p5);

	/// <summary>
	/// Takes the generic PB_OBJ pointer, the type that pbVectorObjAt returns and
	/// albetecNativeSystemEventWait writes. Typed handles such as PB_STRING* do not convert to it
	/// implicitly in C#. Passing one needs an explicit pointer cast, which the compiler accepts
	/// without checking that the kinds match.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pb___ObjFree(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Same int* parameter and int result as pb___RetainCountIncrement. The two share no state on
	/// the managed side, and nothing in the declarations keeps calls to one balanced against the
	/// other.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int pb___RetainCountDecrement(int* p0);

	/// <summary>
	/// Returns the monitor handle directly instead of through an out pointer. The pointer itself is
	/// the only result the caller receives, and there is no separate status long to check.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_MONITOR* pbMonitorCreate();

	/// <summary>
	/// Two 64-bit longs precede the string slot, and the PB_STRING pointer written there is native
	/// text. Turning it into a .NET string takes pbStringConvertToUtf8 followed by a UTF-8 decode.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoChannelName(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, long p1, long p2, pb___sort_PB_STRING** p3);

	/// <summary>
	/// One long goes in after the info handle and one comes out through the long*; both are 64-bit
	/// on the managed side whatever the platform.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoChannels(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, long p1, long* p2);

	/// <summary>
	/// Writes a single long through the pointer. This getter and the Framework one below have
	/// exactly the same signature, so the compiler cannot catch one being called in place of the
	/// other.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoApi(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoFramework(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, long* p1);

	/// <summary>
	/// The answer arrives as a 32-bit int through the pointer rather than as a bool. sizeof(bool)
	/// is 1 in C#, so a bool* could not stand in for the 4-byte slot that the int* provides.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoChannelMapSupported(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, int* p1);

	/// <summary>
	/// The info handle goes in and one 64-bit long comes out. It is written into memory the caller
	/// provides, so pass the address of a local, not a pointer into storage the garbage collector
	/// might move.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoSamplerates(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, long* p1);

	/// <summary>
	/// Writes a PB_STRING pointer into the caller's variable. The name getter and the id getter
	/// below share one signature, so only the entry point tells them apart.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoName(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioDeviceInfoId(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// Takes the PB_SIGNAL handle that pbSignalCreate returns and returns nothing, so the call
	/// gives the managed side no information about the signal. It is also the handle type
	/// albetecNativeSystemEventWait accepts as its last argument.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pbSignalAssert(pb___sort_PB_SIGNAL* p0);

	/// <summary>
	/// This waits on the signal for at most the given timeout. The int result tells you whether the
	/// signal was asserted before the time ran out. Pair it with pbSignalAssert when you need to
	/// wake up albetecNativeSystemEventWait.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int pbSignalWaitTimed(pb___sort_PB_SIGNAL* p0, long p1);

	/// <summary>
	/// Same shape as the device and bdsound End imports: handle in, a 32-bit int written through
	/// the pointer, and a 64-bit long returned. Code written for one End can be adapted to the
	/// others by changing only the handle type.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderEnd(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0, int* p1);

	/// <summary>
	/// The reader's Error, Position, FileType, Samplerate and Channels imports all share the
	/// handle-plus-long* shape, so each call needs its own writable 64-bit slot.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderError(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderPosition(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderFileType(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderSamplerate(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderChannels(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0, long* p1);

	/// <summary>
	/// Takes only the reader handle by value, so, as with the device Terminate, the caller's copy
	/// of the pointer is left unchanged.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderTerminate(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0);

	/// <summary>
	/// Unlike the device Create, the second argument is a 32-bit int, not a long. A C# long needs
	/// an explicit cast to pass here, and in unchecked code that cast keeps only the low 32 bits:
	/// (int)3000000000L gives -1294967296, so range-check first.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderCreate(pb___sort_PB_STRING* p0, int p1, albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER** p2, long* p3);

	/// <summary>
	/// Writes the reader's source handle, the same type as device and call sources, so the reader's
	/// audio can go into albetecNativeAudioStreamCreateEx as a source.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderSource(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE** p1);

	/// <summary>
	/// Extends Create with three 64-bit longs between the path string and the int. The 32-bit int
	/// still sits just before the handle slot, as in the Create form.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileReaderCreateFormat(pb___sort_PB_STRING* p0, long p1, long p2, long p3, int p4, albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER** p5, long* p6);

	/// <summary>
	/// Returns a signal handle directly. The same PB_SIGNAL* type is what pbSignalAssert,
	/// pbSignalWaitTimed and albetecNativeSystemEventWait take, so one handle can serve all three.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_SIGNAL* pbSignalCreate();

	/// <summary>
	/// The writer's End has the same handle-and-int* shape as the reader's and likewise returns a
	/// 64-bit long.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileWriterEnd(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* p0, int* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileWriterError(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileWriterDuration(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* p0, long* p1);

	/// <summary>
	/// Takes only the writer handle by value, so the caller's copy of the pointer keeps its value
	/// after the call.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileWriterTerminate(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* p0);

	/// <summary>
	/// Writes the writer's sink handle, the same ALBETEC_NATIVE_AUDIO_SINK type that devices and
	/// calls give out, so it can be the third argument of albetecNativeAudioStreamCreateEx.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileWriterSink(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK** p1);

	/// <summary>
	/// Five 64-bit longs, then a 32-bit int, sit between the path string and the handle slot.
	/// Argument order alone separates the longs, so a swapped pair still compiles and only shows at
	/// run time.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioFileWriterCreateFormat(pb___sort_PB_STRING* p0, long p1, long p2, long p3, long p4, long p5, int p6, albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER** p7, long* p8);

	/// <summary>
	/// The double* must point at memory the caller owns for the whole call, such as a stackalloc
	/// double[n] or a fixed double[]. A raw pointer carries no length, so the buffer must be at
	/// least as large as what the native side touches for the given long.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSinkPeaks(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0, double* p1, long p2);

	/// <summary>
	/// Passes an array of doubles as a pointer plus a long. Doubles are blittable, so they are
	/// handed over in place without conversion, and the array must stay pinned for the call.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSinkSetVolumeFactors(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0, double* p1, long p2);

	/// <summary>
	/// Same double* and long shape as the setter above, so one buffer and one length value can
	/// serve both calls.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSinkVolumeFactors(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0, double* p1, long p2);

	/// <summary>
	/// Takes and returns a plain 64-bit long with no pointers, so, like the other imports without
	/// pointer types, it needs no unsafe modifier.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long pbIntBitCount(long p0);

	/// <summary>
	/// The single-factor setter takes the double by value, while its getter below takes a double*.
	/// An 8-byte double crosses unchanged in both directions.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSinkSetVolumeFactor(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0, double p1);

	/// <summary>
	/// Writes one double through the pointer. Pass the address of a local; the address of a field
	/// of a movable object would need fixing first.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSinkVolumeFactor(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0, double* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSinkSamplerate(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSinkChannels(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0, long* p1);

	/// <summary>
	/// Returns void, unlike the sink imports above that return a long, so the caller receives no
	/// value at all from it.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void albetecNative___AudioSinkHalt(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p0);

	/// <summary>
	/// Mirrors albetecNativeAudioSinkPeaks for sources, with the same double* and long pair. The
	/// buffer must be pinned and large enough for what the native side touches.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSourcePeaks(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, double* p1, long p2);

	/// <summary>
	/// Source-side twin of the sink's factor-array setter, with the same pinning needs for the
	/// double buffer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSourceSetVolumeFactors(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, double* p1, long p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSourceVolumeFactors(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, double* p1, long p2);

	/// <summary>
	/// Source-side single-factor setter; the double goes by value, while the getter below takes a
	/// double*.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSourceSetVolumeFactor(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, double p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSourceVolumeFactor(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, double* p1);

	/// <summary>
	/// The source's samplerate and channels getters each write one 64-bit long, the same shape as
	/// the sink's.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSourceSamplerate(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioSourceChannels(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, long* p1);

	/// <summary>
	/// Returns void like the sink's halt import, so there is nothing to check afterwards.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void albetecNative___AudioSourceHalt(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0);

	/// <summary>
	/// The stream getters each write one 64-bit value through a pointer. Two separate calls, such
	/// as this one and albetecNativeAudioStreamDroppedFrames, read the stream at different moments,
	/// so their values are not a single snapshot.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioStreamMaxFramesBuffered(albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioStreamDroppedFrames(albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* p0, long* p1);

	/// <summary>
	/// The stream has only a single-factor setter and getter, with no array forms like those of
	/// sources and sinks.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioStreamSetVolumeFactor(albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* p0, double p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioStreamVolumeFactor(albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* p0, double* p1);

	/// <summary>
	/// The only import that takes both a source and a sink handle. Every kind of source shares one
	/// pointer type and every kind of sink another, so the compiler accepts any pairing, for
	/// example a file reader's source with a call's sink. Any rule about which pairs work lives in
	/// native code. The stream handle comes back through the last parameter.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeAudioStreamCreateEx(albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* p0, long p1, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* p2, long p3, long p4, albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM** p5);

	/// <summary>
	/// Writes two results, a long and an int, through separate pointers, alongside its own returned
	/// long; each slot needs its own writable local.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSuspended(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, long* p1, int* p2);

	/// <summary>
	/// Like Resume below, with an extra PB_STRING argument placed before the long*, so the string
	/// has to be created before the call.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceResumeWithDiagnostics(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, pb___sort_PB_STRING* p1, long* p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceResume(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, long* p1);

	/// <summary>
	/// Suspend and Resume take the same handle and long* slot, so nothing in the types
	/// distinguishes them.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSuspend(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, long* p1);

	/// <summary>
	/// Every Ex import of the bdsound device ends with an extra long* after its value. A setter
	/// like this one therefore needs one writable 64-bit slot, and a getter needs two.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSetMicControlEx(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, int p1, long* p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSetAecEx(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, int p1, long* p2);

	/// <summary>
	/// The getter writes a 32-bit int and a 64-bit long through two separate pointers; the int
	/// matches the width of the int the setter above takes.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceAecEx(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, int* p1, long* p2);

	/// <summary>
	/// The attenuation setter takes a double by value, unlike the int setters around it, followed
	/// by the same trailing long*.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSetLecAttenuationEx(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, double p1, long* p2);

	/// <summary>
	/// Reads the attenuation back through a double*, plus the usual trailing long*.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceLecAttenuationEx(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, double* p1, long* p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSetLecEx(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, int p1, long* p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceLecEx(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, int* p1, long* p2);

	/// <summary>
	/// Same End shape as the plain audio device. The bdsound handle is a different pointer type, so
	/// the two End imports cannot be mixed up without a cast.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceEnd(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, int* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceError(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceTerminate(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0);

	/// <summary>
	/// Hands out the same source type as the plain device, so both device kinds are interchangeable
	/// as stream inputs.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSource(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE** p1);

	/// <summary>
	/// Likewise for sinks: the bdsound sink has the same type as the plain device's sink.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceSink(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK** p1);

	/// <summary>
	/// Four PB_STRING arguments and two 64-bit longs go in before the handle slot. Each string must
	/// be a native object created beforehand, and the compiler does not check the order of
	/// same-typed arguments.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeBdsoundAudioDeviceCreate(pb___sort_PB_STRING* p0, pb___sort_PB_STRING* p1, long p2, long p3, pb___sort_PB_STRING* p4, pb___sort_PB_STRING* p5, albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE** p6, long* p7);

	/// <summary>
	/// Returns void, so the call handle goes in and nothing comes back.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void albetecNativeCallHalt(albetec_native___sort_ALBETEC_NATIVE_CALL* p0);

	/// <summary>
	/// This creates a call bound to the named stack. The form without a stack argument uses the
	/// default stack that was set with albetecNativeSystemSetDefaultStack.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNative___CallCreateWithStack(pb___sort_PB_STRING* p0, albetec_native___sort_ALBETEC_NATIVE_CALL** p1);

	/// <summary>
	/// The form without a stack argument writes the call handle through the double pointer.
	/// Initialise the local to null first, so that a null afterwards means no handle was written.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNative___CallCreate(albetec_native___sort_ALBETEC_NATIVE_CALL** p0);

	/// <summary>
	/// The four CallInit imports each pass one 64-bit long alongside the call handle and share one
	/// signature, so passing a value to the wrong one of them compiles without complaint.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallInitAudioSinkChannels(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallInitAudioSinkSamplerate(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallInitAudioSourceChannels(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallInitAudioSourceSamplerate(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long p1);

	/// <summary>
	/// Writes the call's sink handle, usable as the third argument of
	/// albetecNativeAudioStreamCreateEx like any other sink.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallAudioSink(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK** p1);

	/// <summary>
	/// Four long* slots receive four 64-bit values in one call. Each needs its own writable local;
	/// passing the same address twice would let one write overwrite another.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallMediaStatistics(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long* p1, long* p2, long* p3, long* p4);

	/// <summary>
	/// Writes the call's source handle, which fits albetecNativeAudioStreamCreateEx as its first
	/// argument.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallAudioSource(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE** p1);

	/// <summary>
	/// The result arrives as a 32-bit int through the pointer, like the other int* results in this
	/// class, rather than as a C# bool.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallMediaHeld(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, int* p1);

	/// <summary>
	/// Takes a PB_STRING and a PB_BUFFER, then writes a long and a PB_STRING back. The buffer is
	/// the same type that pbBufferCreate and pbBufferCreateFromBytesCopy return and that
	/// albetecNativeSystemEventSipInfoData hands out.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallSendInfo2(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1, pb___sort_PB_BUFFER* p2, long* p3, pb___sort_PB_STRING** p4);

	/// <summary>
	/// The text goes in as a PB_STRING, so even a single character has to be built into a native
	/// string first.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallSendDtmf(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1);

	/// <summary>
	/// Two PB_STRING arguments of the same type; their order is the only thing telling them apart.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallAddInviteHeader(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING* p2);

	/// <summary>
	/// The termination getters below each write either a 64-bit long or a PB_STRING pointer. The
	/// string ones need the usual conversion through pbStringConvertToUtf8 to become .NET text.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminationLocation(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminationRedirectionIri(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminationQ850CauseText(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminationQ850CauseValue(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminationReasonPhrase(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminationStatusCode(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallRedirectionCount(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long* p1);

	/// <summary>
	/// SetPrivacy, SetRinging, Accept and Terminate take only the call handle and return a long.
	/// They share one signature, and only the entry point distinguishes them.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallSetPrivacy(albetec_native___sort_ALBETEC_NATIVE_CALL* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallSetRinging(albetec_native___sort_ALBETEC_NATIVE_CALL* p0);

	/// <summary>
	/// Redirect and ReferToIri share one signature, a call handle and a PB_STRING.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallRedirect(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallReferToIri(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1);

	/// <summary>
	/// Takes two handles of the same call type. The compiler cannot tell which call is meant for
	/// which position, so the argument order must be kept as declared.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallRefer(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, albetec_native___sort_ALBETEC_NATIVE_CALL* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallAccept(albetec_native___sort_ALBETEC_NATIVE_CALL* p0);

	/// <summary>
	/// After the handle come a long, a PB_STRING, another long and another PB_STRING. Because the
	/// types alternate, swapping a long with a string fails to compile, but swapping the two longs
	/// or the two strings does not.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminateWithReason(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long p1, pb___sort_PB_STRING* p2, long p3, pb___sort_PB_STRING* p4);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallTerminate(albetec_native___sort_ALBETEC_NATIVE_CALL* p0);

	/// <summary>
	/// Two PB_STRING arguments follow the call handle, and both must be native strings created
	/// beforehand.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallEstablish(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING* p2);

	/// <summary>
	/// Writes the stack as a PB_STRING, the same type that albetecNativeSystemSetDefaultStack and
	/// albetecNativeSystemStackComment take.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallStack(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallRemoteIri(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallRemoteDisplayName(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// The setter takes the PB_STRING by value, while the getter below writes one through
	/// PB_STRING**; the local IRI pair further down repeats the pattern.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallSetLocalDisplayName(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallLocalDisplayName(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallSetLocalIri(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallLocalIri(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// The mask chooses which kinds of event this call reports through albetecNativeSystemEventWait.
	/// Event types left out of the mask are never delivered for this call.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeCallSetListenMask(albetec_native___sort_ALBETEC_NATIVE_CALL* p0, long p1);

	/// <summary>
	/// Converts a generic PB_OBJ pointer, for instance one returned by pbVectorObjAt, to the
	/// PB_STRING type. The managed side does no kind check, so passing an object of another kind is
	/// caught, if at all, only in native code.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* pbStringFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Writes a PB_VECTOR whose elements are read with pbVectorLength and pbVectorObjAt; each
	/// element comes back as a generic PB_OBJ pointer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecParameterGroups(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p0, pb___sort_PB_VECTOR** p1);

	/// <summary>
	/// Looks up by a PB_STRING and writes a 64-bit long; the codec group imports below take the
	/// same string argument but write a PB_STRING instead.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecParameterGroupIndex(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p0, pb___sort_PB_STRING* p1, long* p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecParameterGroupFriendly(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecParameterGroupDescription(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecFriendlySuffix(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// The index is a 64-bit long, matching pbVectorLength's return type, so a loop can count with
	/// a long and needs no cast. The result is the generic PB_OBJ pointer, which a *From import
	/// such as albetecNativeConfigurationParameterFrom or pbStringFrom turns into a typed handle.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_OBJ* pbVectorObjAt(pb___sort_PB_VECTOR* p0, long p1);

	/// <summary>
	/// The PB_OBJ it takes can come from any vector or event, and the declared type accepts all of
	/// them, so keeping track of where the object came from is the caller's job.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* albetecNativeConfigurationParameterFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Returns the length directly as a 64-bit long, with no status and no out slot.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long pbVectorLength(pb___sort_PB_VECTOR* p0);

	/// <summary>
	/// Writes into a PB_VECTOR** slot, like the group import above.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecParameters(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p0, pb___sort_PB_VECTOR** p1);

	/// <summary>
	/// Two 64-bit longs go in and the codec handle comes out through the double pointer. That
	/// handle type is what the endpoint's AddCodec, MoveCodec and RemoveCodec accept.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecCreate(long p0, long p1, albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC** p2);

	/// <summary>
	/// The result is the numeric codec type that albetecNativeConfigurationCodecCreate expects as its
	/// first argument.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationCodecTypeFromString(pb___sort_PB_STRING* p0);

	/// <summary>
	/// SetComment takes a PB_STRING by value; Comment below writes one back through a double
	/// pointer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointSetComment(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_STRING* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointComment(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// Enabled is set with a 32-bit int and read back through an int*, not through C# bool, so any
	/// value the native side uses crosses unchanged.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointSetEnabled(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, int p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointEnabled(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, int* p1);

	/// <summary>
	/// The endpoint's four parameter-group imports mirror the codec's, with the same arguments
	/// apart from the handle type.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointParameterGroups(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_VECTOR** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointParameterGroupIndex(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_STRING* p1, long* p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointParameterGroupFriendly(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointParameterGroupDescription(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	/// <summary>
	/// Writes the endpoint's codec list as a PB_VECTOR. The friendly and description imports below
	/// look codecs up by PB_STRING rather than by codec handle.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointCodecs(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_VECTOR** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointCodecFriendly(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointCodecDescription(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointRemoveCodec(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p1);

	/// <summary>
	/// MoveCodec adds a 64-bit long after the codec handle; it is the only one of the three codec
	/// edits with an extra argument.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointMoveCodec(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p1, long p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointAddCodec(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* p1);

	/// <summary>
	/// Writes a PB_VECTOR, whose elements come back from pbVectorObjAt as generic PB_OBJ pointers.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointParameters(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p0, pb___sort_PB_VECTOR** p1);

	/// <summary>
	/// This creates an endpoint from a type value, two strings and two longs. Turn the type text
	/// into the long with albetecNativeConfigurationEndpointTypeFromString first.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointCreate(long p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING* p2, long p3, long p4, albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT** p5);

	/// <summary>
	/// Returns the type value directly as a long, so there is no separate status to check and the
	/// result is whatever the native side returns for the given text.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointTypeFromString(pb___sort_PB_STRING* p0);

	/// <summary>
	/// Writes three separate outputs besides its returned long: two PB_STRING slots and a codec
	/// handle slot. Each output needs its own local, and the codec slot has the configuration-codec
	/// type, not the string type.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationWriteToFile(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2, albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC** p3, pb___sort_PB_STRING** p4);

	/// <summary>
	/// Writes the configuration's flags as a PB_VECTOR; its elements come back through
	/// pbVectorObjAt as generic objects.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationFlags(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_VECTOR** p1);

	/// <summary>
	/// Returns the length directly as a 64-bit long. To get a .NET string, use
	/// pbStringConvertToUtf8, the conversion declared here.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long pbStringLength(pb___sort_PB_STRING* p0);

	/// <summary>
	/// These configuration-level endpoint imports (Country, Flags, Friendly, Description) address
	/// an endpoint by a PB_STRING through the configuration handle, not through an
	/// ALBETEC_NATIVE_CONFIGURATION_ENDPOINT handle.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointCountry(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	/// <summary>
	/// Takes a plain long and returns a PB_STRING directly. The long written by
	/// albetecNativeConfigurationEndpointFlags has exactly the type this function takes.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeConfigurationEndpointFlagsToString(long p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointFlags(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, long* p2);

	/// <summary>
	/// The flag friendly and description lookups take the configuration handle plus a PB_STRING key
	/// and write a PB_STRING back.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationFlagFriendly(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationFlagDescription(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	/// <summary>
	/// Writes the endpoint list as a PB_VECTOR; pbVectorObjAt then gives each element as a generic
	/// object.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpoints(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_VECTOR** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointFriendly(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationEndpointDescription(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	/// <summary>
	/// Removal takes only a PB_STRING besides the configuration, while AddEndpoint below takes a
	/// PB_STRING and an endpoint handle.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationRemoveEndpoint(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationAddEndpoint(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* p0, pb___sort_PB_STRING* p1, albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* p2);

	/// <summary>
	/// The long sets the language of the configuration, which
	/// albetecNativeConfigurationLanguageFromString produces from text.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* albetecNativeConfigurationCreate(long p0);

	/// <summary>
	/// Takes only the parameter handle. With SetValue below, it is the only way these imports
	/// change a parameter. SetValue takes every kind of value as a PB_STRING, while the getters
	/// return values typed as long, double or int.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterSetDefault(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterSetValue(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterValueHint(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterValue(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// Type, Presence, Name, GroupIndex and Flags each write one 64-bit long through the pointer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterType(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterRange(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterPresence(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	/// <summary>
	/// Takes a plain long, the type albetecNativeConfigurationParameterName writes, and returns a
	/// PB_STRING directly.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeConfigurationParameterNameToString(long p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterName(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	/// <summary>
	/// The int value, min and max getters all write a 64-bit long; the real variants further down
	/// write a double through a double* instead.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterIntValue(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterIntMin(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterIntMax(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterGroupIndex(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterGroup(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterFriendly(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterFlags(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, long* p1);

	/// <summary>
	/// Writes a PB_VECTOR; the enum friendly and description imports below then look values up by
	/// PB_STRING.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterEnumValues(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_VECTOR** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterEnumFriendly(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterEnumDescription(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING* p1, pb___sort_PB_STRING** p2);

	/// <summary>
	/// A double is 8 bytes on both sides, so the value crosses unchanged through the pointer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterRealValue(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, double* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterRealMin(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, double* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterRealMax(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, double* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterDescription(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// The value is read through an int* rather than a bool*. No typed setter is declared, so this
	/// value, like every other kind, is set through SetValue's PB_STRING.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationParameterBoolValue(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* p0, int* p1);

	/// <summary>
	/// Writes a PB_VECTOR whose elements come back from pbVectorObjAt as generic PB_OBJ pointers.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeNetworkInterfaceAdresses(albetec_native___sort_ALBETEC_NATIVE_NETWORK_INTERFACE* p0, pb___sort_PB_VECTOR** p1);

	/// <summary>
	/// The result arrives as a 32-bit int through the pointer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeNetworkInterfaceLoopback(albetec_native___sort_ALBETEC_NATIVE_NETWORK_INTERFACE* p0, int* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeNetworkInterfaceDisplayName(albetec_native___sort_ALBETEC_NATIVE_NETWORK_INTERFACE* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeNetworkInterfaceIdentifier(albetec_native___sort_ALBETEC_NATIVE_NETWORK_INTERFACE* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// Writes two separate PB_VECTOR slots in one call, and each needs its own writable local.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemBdsoundAudioIds(pb___sort_PB_VECTOR** p0, pb___sort_PB_VECTOR** p1);

	/// <summary>
	/// Converts any generic PB_OBJ to the interface handle type, and no managed check confirms the
	/// kind.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_NETWORK_INTERFACE* albetecNativeNetworkInterfaceFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemNetworkInterfaces(pb___sort_PB_VECTOR** p0);

	/// <summary>
	/// Takes a PB_STRING key and writes a PB_STRING back through the double pointer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemStackComment(pb___sort_PB_STRING* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemStacks(pb___sort_PB_VECTOR** p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSystemIdDescription(pb___sort_PB_STRING* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSystemIds(pb___sort_PB_VECTOR** p0);

	/// <summary>
	/// Takes the stack as a PB_STRING; albetecNativeSystemDefaultStack below writes one back
	/// through a double pointer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSetDefaultStack(pb___sort_PB_STRING* p0);

	/// <summary>
	/// Two 32-bit ints follow the path string. albetecNativeSystemSetTraceFile below takes the path
	/// alone and suits calls where those ints are not needed.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSetTraceFileWithFlags(pb___sort_PB_STRING* p0, int p1, int p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSetTraceFile(pb___sort_PB_STRING* p0);

	/// <summary>
	/// A 64-bit long sits between the registration string and the int slot. The native function
	/// runs on the calling thread, so if it waits, the managed thread is blocked for that whole
	/// time.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemRegistrationActiveWaitTimed(pb___sort_PB_STRING* p0, long p1, int* p2);

	/// <summary>
	/// Writes the state as one 64-bit long, the same width as the value
	/// albetecNativeSystemEventRegistrationStateState returns.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemRegistrationState(pb___sort_PB_STRING* p0, long* p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemNativeStackRegistration(pb___sort_PB_STRING* p0, pb___sort_PB_STRING** p1);

	/// <summary>
	/// This switches whether events for the named registration are delivered through
	/// albetecNativeSystemEventWait. SetCallListen does the same for calls on a stack.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSetRegistrationListen(pb___sort_PB_STRING* p0, int p1);

	/// <summary>
	/// The out-pointer counterpart of albetecNativeSystemSetDefaultStack, writing a PB_STRING into
	/// the caller's variable.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemDefaultStack(pb___sort_PB_STRING** p0);

	/// <summary>
	/// Takes a PB_STRING and a 32-bit int, the same signature as
	/// albetecNativeSystemSetRegistrationListen.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSetCallListen(pb___sort_PB_STRING* p0, int p1);

	/// <summary>
	/// The license counters come as Used and Total pairs for tx channels, rx channels and sessions,
	/// each written as one 64-bit long. Every figure needs its own call, so a Used value and a
	/// Total value read one after the other are separate readings, not one snapshot.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemLicenseAudioDeviceTxChannelsUsed(long* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemLicenseAudioDeviceTxChannelsTotal(long* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemLicenseAudioDeviceRxChannelsUsed(long* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemLicenseAudioDeviceRxChannelsTotal(long* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemLicenseSessionsUsed(long* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemLicenseSessionsTotal(long* p0);

	/// <summary>
	/// License and configuration loading each take only the path as a PB_STRING and return a long.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemLicenseLoadFile(pb___sort_PB_STRING* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemConfigLoadFile(pb___sort_PB_STRING* p0);

	/// <summary>
	/// The six media-change getters return their values directly as 64-bit longs, with no out slot
	/// and no separate status, unlike most imports in this class.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventMediaChangeRxCodec(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventMediaChangeRxChannels(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventMediaChangeRxSamplerate(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventMediaChangeTxCodec(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventMediaChangeTxChannels(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventMediaChangeTxSamplerate(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* p0);

	/// <summary>
	/// Returns the call handle directly. It has the same ALBETEC_NATIVE_CALL* type the
	/// albetecNativeCall imports take, so it can be passed straight to them.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventMediaChangeCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* p0);

	/// <summary>
	/// Each event kind has a From import like this one, taking the generic PB_OBJ written by
	/// albetecNativeSystemEventWait. The managed side does not check that the object is of the
	/// matching kind.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* albetecNativeSystemEventMediaChangeFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Returns the count directly as a long.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventRedirectionCount(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REDIRECTION* p0);

	/// <summary>
	/// Returns a PB_STRING directly rather than through an out slot.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeSystemEventRedirectionIri(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REDIRECTION* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventRedirectionCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REDIRECTION* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REDIRECTION* albetecNativeSystemEventRedirectionFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeSystemEventRemoteDisplayNameName(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_DISPLAY_NAME* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventRemoteDisplayNameCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_DISPLAY_NAME* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_DISPLAY_NAME* albetecNativeSystemEventRemoteDisplayNameFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeSystemEventRemoteIriIri(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_IRI* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventRemoteIriCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_IRI* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_IRI* albetecNativeSystemEventRemoteIriFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Returns a PB_BUFFER, the same type that pbBufferLength and pbBufferBacking take and that
	/// albetecNativeCallSendInfo2 accepts.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_BUFFER* albetecNativeSystemEventSipInfoData(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_SIP_INFO* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeSystemEventSipInfoMimeType(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_SIP_INFO* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventSipInfoCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_SIP_INFO* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_SIP_INFO* albetecNativeSystemEventSipInfoFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Returns the text directly as a PB_STRING.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeSystemEventDtmfDtmf(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_DTMF* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventDtmfCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_DTMF* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_DTMF* albetecNativeSystemEventDtmfFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Returns an int, while the call-state and registration-state getters return long. Code that
	/// keeps these in one variable must widen this result, since narrowing the others would drop
	/// bits above 32.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int albetecNativeSystemEventHoldStateState(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_HOLD_STATE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventHoldStateCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_HOLD_STATE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_HOLD_STATE* albetecNativeSystemEventHoldStateFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventCallStateState(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_CALL_STATE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeSystemEventCallStateCall(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_CALL_STATE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_CALL_STATE* albetecNativeSystemEventCallStateFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// The device and file From imports turn a generic PB_OBJ into a bdsound device, audio device,
	/// file writer or file reader handle, with the kind unchecked on the managed side.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* albetecNativeBdsoundAudioDeviceFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* albetecNativeAudioDeviceFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* albetecNativeAudioFileWriterFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* albetecNativeAudioFileReaderFrom(pb___sort_PB_OBJ* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventRegistrationStateState(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REGISTRATION_STATE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* albetecNativeSystemEventRegistrationStateRegistration(albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REGISTRATION_STATE* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REGISTRATION_STATE* albetecNativeSystemEventRegistrationStateFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Converts a generic PB_OBJ into a call handle; like every From import here, it returns the
	/// typed pointer directly.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_CALL* albetecNativeCallFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Writes two outputs, a 64-bit long and a generic PB_OBJ pointer, and takes a PB_SIGNAL handle
	/// as input. The object has the generic type, so it must go through the matching From import,
	/// such as albetecNativeSystemEventCallStateFrom or albetecNativeSystemEventDtmfFrom, before a
	/// typed getter can take it. Pass the address of a null-initialised local for each output.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemEventWait(long* p0, pb___sort_PB_OBJ** p1, pb___sort_PB_SIGNAL* p2);

	/// <summary>
	/// Version and product are each written into a PB_STRING slot.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemVersion(pb___sort_PB_STRING** p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemProduct(pb___sort_PB_STRING** p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationLanguageFromString(pb___sort_PB_STRING* p0);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemSystemAbort(pb___sort_PB_STRING* p0);

	/// <summary>
	/// Returns the flags directly as a long computed from the PB_STRING.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long pbRuntimeFlagsFromString(pb___sort_PB_STRING* p0);

	/// <summary>
	/// The string slot is passed by address, so the native side may write a different PB_STRING
	/// pointer back into the caller's variable, and any other copy of the old pointer is not
	/// updated with it. sbyte* is how C char* maps to C#, so a byte[] from Encoding.UTF8 can be
	/// pinned and cast to sbyte* for either text argument.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pbStringDelimitedAppendCstr(pb___sort_PB_STRING** p0, sbyte* p1, long p2, sbyte* p3, long p4);

	/// <summary>
	/// Takes no arguments and returns a string handle directly.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* pbStringCreate();

	/// <summary>
	/// Has no parameters and no pointers, so no unsafe modifier is needed.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void albetecNativeSystemShutdown();

	/// <summary>
	/// Converts a generic element into a device-info handle, the type the
	/// albetecNativeAudioDeviceInfo getters take.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* albetecNativeAudioDeviceInfoFrom(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Writes a PB_VECTOR whose elements pbVectorObjAt returns as generic objects for
	/// albetecNativeAudioDeviceInfoFrom to convert.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeSystemAudioDeviceInfos(pb___sort_PB_VECTOR** p0);

	/// <summary>
	/// Three 64-bit longs in, one long out, with no pointers, so no unsafe context is needed.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long albetecNativeSystemCheckVersion(long p0, long p1, long p2);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationLanguageIso(pb___sort_PB_STRING* p0, pb___sort_PB_STRING** p1);

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long albetecNativeConfigurationLanguages(pb___sort_PB_VECTOR** p0);

	/// <summary>
	/// sbyte* is the C# form of a C char*. A UTF-8 byte[] can be pinned with fixed and cast to
	/// sbyte*, and the long passed with it is 64-bit regardless of platform.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int pbRuntimeTryLoadModulesCstr(sbyte* p0, long p1);

	/// <summary>
	/// Call this last, after albetecNativeSystemShutdown. Once it has run, no engine object or string
	/// may be used.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void pbRuntimeShutdown();

	/// <summary>
	/// Takes any void*, and every C# pointer type converts to void* implicitly, so a byte* such as
	/// the one pbStringConvertToUtf8 returns can be passed without a cast.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pbMemFree(void* p0);

	/// <summary>
	/// The text comes back as a raw byte*, together with a 64-bit value written through the long*.
	/// Encoding.UTF8.GetString(byte*, int) can build a .NET string from the bytes, which needs that
	/// long narrowed to int after checking that it is at most 2147483647.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte* pbStringConvertToUtf8(pb___sort_PB_STRING* p0, int p1, long* p2);

	/// <summary>
	/// The characters cross as 32-bit uint values, not as the 16-bit char of .NET, so a
	/// System.String cannot be pinned and passed as is. Its text has to be written into a uint
	/// buffer first; three such values take 12 bytes where three .NET chars take 6.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* pbStringCreateFromCharsCopy(uint* p0, long p1);

	/// <summary>
	/// End and Encapsulated take no object, while Begin takes a PB_OBJ. Nothing on the managed side
	/// pairs a Begin with an End.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void pb___ThreadEncapsulateEnd();

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pb___ThreadEncapsulateBegin(pb___sort_PB_OBJ* p0);

	/// <summary>
	/// Returns a 32-bit int, with no arguments and no pointers, so it needs no unsafe context.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int pbThreadEncapsulated();

	/// <summary>
	/// Returns a 64-bit long directly. It is the only size in these declarations that goes with the
	/// byte* inAddressBacking returns for the same address object.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long inAddressLength(in___sort_IN_ADDRESS* p0);

	/// <summary>
	/// Marshal.Copy from this pointer into a byte[], with inAddressLength's long narrowed to int as
	/// the count, gives the caller a managed copy of the bytes.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte* inAddressBacking(in___sort_IN_ADDRESS* p0);

	/// <summary>
	/// Takes a byte* and a 64-bit long. A byte[] from Encoding.UTF8.GetBytes, pinned with fixed,
	/// supplies the pointer. Any length passed with it has to come from that array, since "é" is
	/// one .NET char but two UTF-8 bytes.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_STRING* pbStringCreateFromUtf8(byte* p0, long p1);

	/// <summary>
	/// Like inAddressLength, it returns a 64-bit long directly, the only size declared here to go
	/// with pbBufferBacking on the same buffer.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long pbBufferLength(pb___sort_PB_BUFFER* p0);

	/// <summary>
	/// Returns a raw byte*. Copy through it using the length from pbBufferLength, narrowed to int
	/// for Marshal.Copy.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte* pbBufferBacking(pb___sort_PB_BUFFER* p0);

	/// <summary>
	/// The source bytes must stay in place for the call, so the pointer has to come from a fixed
	/// block or stackalloc, the only ways C# yields an address for such data. The long goes with it
	/// as a 64-bit value.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_BUFFER* pbBufferCreateFromBytesCopy(byte* p0, long p1);

	/// <summary>
	/// Takes nothing and returns the buffer handle directly.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern pb___sort_PB_BUFFER* pbBufferCreate();

	/// <summary>
	/// Unlike the imports around it, this declaration has no DllImport, so its attributes name no
	/// library, entry point or calling convention.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	/// <summary>
	/// Also lacks DllImport and carries only the MethodImpl flags; it takes and returns nothing.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	/// <summary>
	/// StdCall here, while its albetec_native neighbours use Cdecl, so the callee removes the
	/// argument. The uint cannot be negative, so an int delay must be checked before the cast:
	/// (uint)(-1) becomes 4294967295.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	/// <summary>
	/// _cexit is the C runtime's name for running exit-time cleanup without ending the process. No
	/// pointers are involved, so no unsafe context is needed.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// _EXCEPTION_POINTERS is the Windows structure that pairs an exception record with the
	/// thread's processor context. The pointer goes through unchanged, and the int result comes
	/// straight back.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// Takes and returns nothing and involves no pointers, so, like the other pointer-free imports
	/// here, it needs no unsafe modifier.
	/// </summary>
	[DllImport("albetec_native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();
}
