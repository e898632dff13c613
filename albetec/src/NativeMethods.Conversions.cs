/*
 * Bridges a native library and managed code through three groups of static helpers in the partial
 * NativeMethods class. The first group works on std types through raw int and short slots, for
 * copy-construction, destruction and wide-string length and termination. The second group is
 * switch tables that turn native Int64 codes into managed enums, and managed error enums into
 * display text; most of them fold unrecognised codes into one fallback member. The third group
 * copies native strings, buffers and addresses into managed objects and back, freeing each
 * temporary UTF-8 buffer with pbMemFree after decoding. Defining DEBUG keeps the Debug.WriteLine
 * call in consoleOutput compiled in whatever the build configuration.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class NativeMethods
{
    /// <summary>
    /// Copies the exception pointer held in _Rhs into _this through __ExceptionPtrCopy, then
    /// returns _this so the caller can use the result directly.
    /// </summary>
    [SpecialName]
    internal static unsafe std._Exception_ptr* exceptionPtrCopyConstruct(std._Exception_ptr* _this, std._Exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(_this, _Rhs);
        return _this;
    }

    /// <summary>
    /// _N counts 16-bit chars while memmove counts bytes, so the length is doubled: _N = 5 moves 10
    /// bytes. memmove keeps overlapping source and destination correct.
    /// </summary>
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        return ((char*)memmove(_S1, _S2, _N * 2));
    }

    /// <summary>
    /// Same operation as wmemmove under another name: _Count chars become _Count * 2 bytes for
    /// memmove.
    /// </summary>
    internal static unsafe char* charTraitsMove(char* _First1, char* _First2, uint _Count)
    {
        return ((char*)memmove(_First1, _First2, _Count * 2));
    }

    /// <summary>
    /// Copies exactly one 16-bit unit by reading both pointers as ushort, with no terminator and no
    /// length.
    /// </summary>
    internal static unsafe void charTraitsAssign(char* _Left, char* _Right)
    {
        *((ushort*)_Left) = *((ushort*)_Right);
    }

    /// <summary>
    /// Clears the first two int slots (8 bytes) of _this before the assignment, so
    /// iteratorBaseAssign starts from a zeroed object rather than from leftover memory.
    /// </summary>
    [SpecialName]
    internal static unsafe std._Iterator_base12* iteratorBaseCopyConstruct(std._Iterator_base12* _this, std._Iterator_base12* _Right)
    {
        *(((int*)_this + 0)) = 0;
        *(((int*)_this + 1)) = 0;
        // iteratorBaseAssign receives the zeroed _this together with _Right and does the rest of
        // the copy.
        iteratorBaseAssign(_this, _Right);
        return _this;
    }

    /// <summary>
    /// Has no body; there is nothing for it to release.
    /// </summary>
    internal static unsafe void iteratorBaseDestruct(std._Iterator_base12* _this)
    {
    }

    /// <summary>
    /// Returns _this without reading _Other or writing any field of _this.
    /// </summary>
    [SpecialName]
    internal static unsafe std.aw* trivialCopyConstruct(std.aw* _this, std.aw* _Other)
    {
        return _this;
    }

    internal static unsafe void runtimeErrorDestruct(std.runtime_error* _this)
    {
        // The destructor does nothing of its own and hands the base exception part to
        // exceptionDestruct.
        exceptionDestruct(((std.exception*)_this));
    }

    /// <summary>
    /// Shares one facet handle between both objects instead of duplicating it. The handle sits in
    /// the first int slot, and the incref taken here is what lets _this and _Right hold the same
    /// facet.
    /// </summary>
    [SpecialName]
    internal static unsafe std.locale* localeCopyConstruct(std.locale* _this, std.locale* _Right)
    {
        *((int*)_this) = *((int*)_Right);
        // The handle is copied first and then passed to facetIncref, so facetIncref always gets the
        // value that now sits in _this.
        facetIncref((std.locale.facet*)*((int*)_this));
        return _this;
    }

    internal static unsafe void systemErrorDestruct(std.system_error* _this)
    {
        // Same pattern as runtimeErrorDestruct: only the base exception part is handed to
        // exceptionDestruct.
        exceptionDestruct(((std.exception*)_this));
    }

    internal static unsafe void iosFailureDestruct(std.ios_base.failure* _this)
    {
        // Same pattern as runtimeErrorDestruct: only the base exception part is handed to
        // exceptionDestruct.
        exceptionDestruct(((std.exception*)_this));
    }

    [SpecialName]
    internal static unsafe std.wstring* wstringCopyConstruct(std.wstring* _this, std.wstring* _Right)
    {
        *(((int*)_this + 5)) = 7;
        *(((int*)_this + 4)) = 0;
        *(((short*)_this + 0)) = 0;
        // The layout fields are reset before wstringAssign runs: slot 5 holds 7, slot 4 holds 0 and
        // the first char is 0, so the string starts empty and in-place. uint.MaxValue as the count
        // takes all of _Right starting at 0.
        wstringAssign(_this, _Right, 0, uint.MaxValue);
        return _this;
    }

    /// <summary>
    /// Releases a heap buffer only when slot 5 is 8 or more. With slot 5 = 15 the pointer in slot 0
    /// is deleted; with slot 5 = 7 the chars sit inside the object and nothing is freed. Either way
    /// the string ends empty and in-place, in the same state wstringCopyConstruct sets up.
    /// </summary>
    internal static unsafe void wstringTidy(std.wstring* _this)
    {
        // 8 is the same threshold wstringEos uses to choose between the heap pointer and the
        // in-object buffer, so both methods must keep it in step.
        if ((uint)*(((int*)_this + 5)) >= 8u)
        {
            // Slot 0 holds the heap pointer as a 32-bit int, which this cast turns back into an
            // address.
            @delete((void*)(*(((int*)_this + 0))));
        }
        *(((int*)_this + 5)) = 7;
        *(((int*)_this + 4)) = 0;
        *(((short*)_this + 0)) = 0;
    }

    /// <summary>
    /// Slot 4 holds the char count that wstringEos writes, so the result excludes the terminating
    /// zero.
    /// </summary>
    internal static unsafe uint wstringSize(std.wstring* _this)
    {
        return (uint)*(((int*)_this + 4));
    }

    /// <summary>
    /// Like the overload above, it returns _this and copies nothing from _Right.
    /// </summary>
    [SpecialName]
    internal static unsafe std.cf* trivialCopyConstruct(std.cf* _this, std.cf* _Right)
    {
        return _this;
    }

    /// <summary>
    /// Returns _this unchanged; _Al is not read.
    /// </summary>
    internal static unsafe std._String_alloc* stringAllocConstruct(std._String_alloc* _this, std.allocator* _Al)
    {
        return _this;
    }

    /// <summary>
    /// Has no body, so destroying this object frees nothing.
    /// </summary>
    internal static unsafe void stringAllocDestruct(std._String_alloc* _this)
    {
    }

    /// <summary>
    /// Returns _this; no state is taken from _Al.
    /// </summary>
    [SpecialName]
    internal static unsafe std.allocator* allocatorCopyConstruct(std.allocator* _this, std.allocator* _Al)
    {
        return _this;
    }

    /// <summary>
    /// Sets the length and writes a zero char just past it in whichever buffer is active. With
    /// _Newsize = 3 and slot 5 = 7, slot 4 becomes 3 and a zero goes to char index 3 of the
    /// in-object buffer, which is byte offset 6.
    /// </summary>
    internal static unsafe void wstringEos(std.wstring* _this, uint _Newsize)
    {
        *(((int*)_this + 4)) = (int)_Newsize;
        // Pointer arithmetic on char* steps 2 bytes per char, so ptr + _Newsize lands on the char
        // after the last one kept.
        char* ptr = ((uint)*(((int*)_this + 5)) >= 8u) ? ((char*)(*(((int*)_this + 0)))) : ((char*)_this);
        *((short*)(ptr + _Newsize)) = 0;
    }

    internal static unsafe void allocatorDeallocate(std.allocator* _this, char* _Ptr, uint _Bytes)
    {
        @delete(_Ptr);
    }

    /// <summary>
    /// Returns a fixed limit without reading _this; it is one less than allocatorMaxSize.
    /// </summary>
    internal static unsafe uint wstringMaxSize(std.wstring* _this)
    {
        return 2147483646;
    }

    /// <summary>
    /// _this is not read; only the requested count reaches the native allocator.
    /// </summary>
    internal static unsafe char* allocatorAllocate(std.allocator* _this, uint _Count)
    {
        // Allocation is delegated to the native allocate, with 0 as its second argument.
        return allocate(_Count, 0);
    }

    /// <summary>
    /// Returns a constant equal to Int32.MaxValue, independent of _this.
    /// </summary>
    internal static unsafe uint allocatorMaxSize(std.allocator* _this)
    {
        return 2147483647;
    }

    /// <summary>
    /// Gives display text for each configuration error. Error reads "Unspecified Error", and a
    /// value outside the listed members, such as an unnamed cast integer, falls to "Unknown Error".
    /// </summary>
    internal static string albetecConfigurationErrorToString(albetecConfigurationError errorCode) {
        switch (errorCode) {
        case albetecConfigurationError.NoError:
          return "No error";
        case albetecConfigurationError.Error:
          return "Unspecified Error";
        case albetecConfigurationError.InvalidArgument:
          return "Invalid Argument";
        case albetecConfigurationError.InvalidStack:
          return "Invalid Stack";
        case albetecConfigurationError.Duplicate:
          return "Duplicate";
        case albetecConfigurationError.DoesNotExist:
          return "Does not exist";
        case albetecConfigurationError.InvalidParameterValue:
          return "Invalid Parameter Value";
        case albetecConfigurationError.InvalidParameterRange:
          return "Invalid Parameter Range";
        case albetecConfigurationError.File:
          return "File";
        case albetecConfigurationError.ParameterNotSet:
          return "Parameter not set";
        case albetecConfigurationError.InvalidParameterType:
          return "Invalid Parameter Type";
        case albetecConfigurationError.Conflict:
          return "Conflict";
        case albetecConfigurationError.ParameterIsConst:
          return "Parameter is constant";
        default:
          return "Unknown Error";
        }
    }

    /// <summary>
    /// Returns the signalling port from the endpoint, or 0 when the parameter cannot be read. Both
    /// a lookup that throws albetecConfigurationException and a null result end at 0, so callers
    /// cannot tell "not set" from a stored 0. Exceptions of any other type still propagate.
    /// </summary>
    internal static Int64 getNetworkSignalingPort(albetec.albetecConfigurationEndpoint endpoint)
    {
        Int64 port = 0;

        albetec.albetecConfigurationParameter param;
        try
        {
            // The parameter is found by this fixed name string, so the name must match the native
            // configuration exactly.
            param = endpoint.getParameterByName("ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_NETWORK_SIGNALLING_PORT");
        }
        catch (albetec.albetecConfigurationException)
        {
            // Turning the exception into null lets the single null check below cover both ways the
            // lookup can fail.
            param = null;
        }
        if (param != null)
        {
            port = param.getLongValue();
        }
        return port;
    }

    /// <summary>
    /// Prints chsLength 32-bit chars by building a native string from a copy of them, converting it
    /// to UTF-8 and passing the result to the byte overload. The UTF-8 buffer is freed with
    /// pbMemFree, then this method's reference to the native string is dropped.
    /// </summary>
    internal static unsafe void consoleOutput(uint* chs, long chsLength) {
        unsafe {
            pb___sort_PB_STRING* pbString = pbStringCreateFromCharsCopy(chs, chsLength);
            byte* cString = pbStringConvertToUtf8(pbString, 1, null);
            consoleOutput(cString);
            // The UTF-8 buffer is freed only after consoleOutput has decoded it into a managed
            // string.
            pbMemFree(cString);
            if (pbString != null) {
                // The retain count lives 6 Int32 slots (24 bytes) into the object; the object is
                // freed only when this decrement reaches zero, so a reference still held elsewhere
                // keeps it alive.
                if (pb___RetainCountDecrement(((Int32*)pbString + 6L)) == 0) {
                    pb___ObjFree(((pb___sort_PB_OBJ*)pbString));
                }
            }
        }
    }
    /// <summary>
    /// Measures the zero-terminated UTF-8 text, decodes it and writes it with Debug.WriteLine,
    /// which stays active because DEBUG is defined at the top. The loop counts bytes up to the
    /// first zero: "ab\0" gives length 2, and an empty string gives length 0 and an empty line.
    /// </summary>
    internal static unsafe void consoleOutput(byte* value) {
        unsafe {
            byte* end = value;
            if (*end != 0) {
                do {
                end = (end + 1);
                } while (*end != 0);
            }
            // The byte length, not a char count, is passed on, because multi-byte UTF-8 sequences
            // decode into fewer chars.
            Int32 length = ((Int32)(end - value));
            System.Diagnostics.Debug.WriteLine(new String(((sbyte*)value), 0, length, Encoding.UTF8));
        }
    }
    /// <summary>
    /// Maps native configuration codes 0 to 12 one-to-one onto the enum. Any other code, such as 13
    /// or -1, becomes Error, the same as code 1, so an unknown code cannot be told apart from the
    /// unspecified error.
    /// </summary>
    internal static albetecConfigurationError nativeConfigurationErrorToManagedError(Int64 nativeError) {
        switch (nativeError) {
            case 0:
            {
                return albetecConfigurationError.NoError;
            }
            case 1:
            {
                return albetecConfigurationError.Error;
            }
            case 2:
            {
                return albetecConfigurationError.InvalidArgument;
            }
            case 3:
            {
                return albetecConfigurationError.InvalidStack;
            }
            case 4:
            {
                return albetecConfigurationError.Duplicate;
            }
            case 5:
            {
                return albetecConfigurationError.DoesNotExist;
            }
            case 6:
            {
                return albetecConfigurationError.InvalidParameterValue;
            }
            case 7:
            {
                return albetecConfigurationError.InvalidParameterRange;
            }
            case 8:
            {
                return albetecConfigurationError.File;
            }
            case 9:
            {
                return albetecConfigurationError.ParameterNotSet;
            }
            case 10:
            {
                return albetecConfigurationError.InvalidParameterType;
            }
            case 11:
            {
                return albetecConfigurationError.Conflict;
            }
            case 12:
            {
                return albetecConfigurationError.ParameterIsConst;
            }
            default:
            {
                return albetecConfigurationError.Error;
            }
        }
    }
    /// <summary>
    /// Gives display text for each albetecError. The Error member reads "Unspecified Error", and
    /// values outside the listed members read "Unknown Error".
    /// </summary>
    internal static String albetecErrorToString(albetecError errorCode) {
        switch (errorCode) {
            case albetecError.NoError:
            {
                return "No error";
            }
            case albetecError.Error:
            {
                return "Unspecified Error";
            }
            case albetecError.InvalidArgument:
            {
                return "Invalid Argument";
            }
            case albetecError.InvalidState:
            {
                return "Invalid state";
            }
            case albetecError.InvalidName:
            {
                return "Invalid Name";
            }
            case albetecError.QueueInoperational:
            {
                return "Queue Inoperational";
            }
            case albetecError.ResultCode:
            {
                return "Result-Code";
            }
            case albetecError.InvalidCallDirection:
            {
                return "Invalid Call direction";
            }
            case albetecError.InvalidIri:
            {
                return "Invalid Iri";
            }
            case albetecError.InvalidStack:
            {
                return "Invalid Stack";
            }
            case albetecError.DialogCreation:
            {
                return "Dialog creation failed";
            }
            case albetecError.SessionCreation:
            {
                return "Session creation failed";
            }
            case albetecError.ReferCreation:
            {
                return "Refer creation failed";
            }
            case albetecError.MissingInformation:
            {
                return "Missing Information";
            }
            case albetecError.AudioDevice:
            {
                return "Audio Device";
            }
            case albetecError.FileOpen:
            {
                return "File open";
            }
            case albetecError.InvalidMode:
            {
                return "Invalid Mode";
            }
            case albetecError.QueueEmpty:
            {
                return "Queue Empty";
            }
            case albetecError.Timeout:
            {
                return "Timeout";
            }
            case albetecError.License:
            {
                return "License";
            }
            case albetecError.VersionMismatch:
            {
                return "Version mismatch";
            }
            case albetecError.ConfigurationProblem:
            {
                return "Configuration Problem";
            }
            default:
            {
                return "Unknown Error";
            }
        }
    }
    /// <summary>
    /// Prefixes every text with "File open:". The Unknown member gives "File open: Unknown", while
    /// a value outside the enum gives the lower-case "File open: unknown error", so the two cases
    /// stay distinguishable.
    /// </summary>
    internal static String albetecAudioFileErrorToString(albetecAudioFileError audioFileError) {
        switch (audioFileError) {
            case albetecAudioFileError.Unknown:
            {
                return "File open: Unknown";
            }
            case albetecAudioFileError.NoError:
            {
                return "File open: No Error";
            }
            case albetecAudioFileError.UnrecognizedFormat:
            {
                return "File open: Unrecognized Format";
            }
            case albetecAudioFileError.System:
            {
                return "File open: System";
            }
            case albetecAudioFileError.MalformedFile:
            {
                return "File open: Malformed File";
            }
            case albetecAudioFileError.UnsupportedEncoding:
            {
                return "File open: Unsupported Encoding";
            }
            default:
            {
                return "File open: unknown error";
            }
        }
    }
    /// <summary>
    /// Prefixes every text with "Audio Device:". The member spelled UnanticpatedHostError gets
    /// correctly spelled text, and values outside the listed members give "Audio Device: unknown
    /// error".
    /// </summary>
    internal static String albetecAudioDeviceErrorToString(albetecAudioDeviceError audioDeviceError) {
        switch (audioDeviceError) {
            case albetecAudioDeviceError.BadBufferPtr:
            {
                return "Audio Device: Bad Buffer Ptr";
            }
            case albetecAudioDeviceError.NoError:
            {
                return "Audio Device: No Error";
            }
            case albetecAudioDeviceError.DeviceIdNotFound:
            {
                return "Audio Device: Device Id Not Found";
            }
            case albetecAudioDeviceError.DeviceControlFunctionNotSupported:
            {
                return "Audio Device: Device Control Function Not Supported";
            }
            case albetecAudioDeviceError.WatchdogTriggered:
            {
                return "Audio Device: Watchdog Triggered";
            }
            case albetecAudioDeviceError.License:
            {
                return "Audio Device: License";
            }
            case albetecAudioDeviceError.InvalidState:
            {
                return "Audio Device: Invalid State";
            }
            case albetecAudioDeviceError.ModeNotSupported:
            {
                return "Audio Device: Mode Not Supported";
            }
            case albetecAudioDeviceError.Misc:
            {
                return "Audio Device: Misc Error";
            }
            case albetecAudioDeviceError.IncompatibleStreamHostApi:
            {
                return "Audio Device: Incompatible Stream Host Api";
            }
            case albetecAudioDeviceError.CanNotWriteToAnInputOnlyStream:
            {
                return "Audio Device: Can Not Write To An Input Only Stream";
            }
            case albetecAudioDeviceError.CanNotReadFromAnOutputOnlyStream:
            {
                return "Audio Device: Can Not Read From An Output Only Stream";
            }
            case albetecAudioDeviceError.CanNotWriteToACallbackStream:
            {
                return "Audio Device: Can Not Write To A Callback Stream";
            }
            case albetecAudioDeviceError.CanNotReadFromACallbackStream:
            {
                return "Audio Device: Can Not Read From A Callback Stream";
            }
            case albetecAudioDeviceError.InvalidHostApi:
            {
                return "Audio Device: Invalid Host Api";
            }
            case albetecAudioDeviceError.HostApiNotFound:
            {
                return "Audio Device: Host Api Not Found";
            }
            case albetecAudioDeviceError.OutputUnderflow:
            {
                return "Audio Device: Output Underflow";
            }
            case albetecAudioDeviceError.InputOverflow:
            {
                return "Audio Device: Input Overflow";
            }
            case albetecAudioDeviceError.StreamIsNotStopped:
            {
                return "Audio Device: Stream Is Not Stopped";
            }
            case albetecAudioDeviceError.StreamIsStopped:
            {
                return "Audio Device: Stream Is Stopped";
            }
            case albetecAudioDeviceError.IncompatibleHostApiSpecificStreamInfo:
            {
                return "Audio Device: Incompatible Host Api Specific Stream Info";
            }
            case albetecAudioDeviceError.DeviceUnavailable:
            {
                return "Audio Device: Device Unavailable";
            }
            case albetecAudioDeviceError.InternalError:
            {
                return "Audio Device: Internal Error";
            }
            case albetecAudioDeviceError.TimedOut:
            {
                return "Audio Device: Timed Out";
            }
            case albetecAudioDeviceError.BadStreamPtr:
            {
                return "Audio Device: Bad Stream Ptr";
            }
            case albetecAudioDeviceError.NullCallback:
            {
                return "Audio Device: Null Callback";
            }
            case albetecAudioDeviceError.BufferTooSmall:
            {
                return "Audio Device: Buffer Too Small";
            }
            case albetecAudioDeviceError.BufferTooBig:
            {
                return "Audio Device: Buffer Too Big";
            }
            case albetecAudioDeviceError.InsufficientMemory:
            {
                return "Audio Device: Insufficient Memory";
            }
            case albetecAudioDeviceError.BadIoDeviceCombination:
            {
                return "Audio Device: Bad Io Device Combination";
            }
            case albetecAudioDeviceError.SampleFormatNotSupported:
            {
                return "Audio Device: Sample Format Not Supported";
            }
            case albetecAudioDeviceError.InvalidFlags:
            {
                return "Audio Device: Invalid Flags";
            }
            case albetecAudioDeviceError.InvalidDevice:
            {
                return "Audio Device: Invalid Device";
            }
            case albetecAudioDeviceError.InvalidSampleRate:
            {
                return "Audio Device: Invalid Sample Rate";
            }
            case albetecAudioDeviceError.InvalidChannelCount:
            {
                return "Audio Device: Invalid Channel Count";
            }
            case albetecAudioDeviceError.UnanticpatedHostError:
            {
                return "Audio Device: Unanticipated Host Error";
            }
            case albetecAudioDeviceError.NotInitialized:
            {
                return "Audio Device: Not Initialized";
            }
            default:
            {
                return "Audio Device: unknown error";
            }
        }
    }
    /// <summary>
    /// Maps native codes 0 to 3. Any other code returns Unspecified, the same as code 0.
    /// </summary>
    internal static albetecParameterPresence nativeParameterPresenceToManagedPresence(Int64 presence) {
        switch (presence) {
            case 0:
            {
                return albetecParameterPresence.Unspecified;
            }
            case 1:
            {
                return albetecParameterPresence.Optional;
            }
            case 2:
            {
                return albetecParameterPresence.Mandatory;
            }
            case 3:
            {
                return albetecParameterPresence.Constant;
            }
            default:
            {
                return albetecParameterPresence.Unspecified;
            }
        }
    }
    /// <summary>
    /// Maps native codes 0 to 4. Unknown codes return String, the same as code 0, so an unexpected
    /// type is handled as a string.
    /// </summary>
    internal static albetecParameterType nativeParameterTypeToManagedType(Int64 paramType) {
        switch (paramType) {
            case 0:
            {
                return albetecParameterType.String;
            }
            case 1:
            {
                return albetecParameterType.Long;
            }
            case 2:
            {
                return albetecParameterType.Bool;
            }
            case 3:
            {
                return albetecParameterType.Double;
            }
            case 4:
            {
                return albetecParameterType.Enum;
            }
            default:
            {
                return albetecParameterType.String;
            }
        }
    }
    /// <summary>
    /// Native codes come in two bands: 0 to 7 and 9972 to 10000. For example, 9975 gives
    /// CanNotReadFromAnOutputOnlyStream. Codes between the bands (8 to 9971) and beyond them return
    /// NotInitialized, the same as 10000.
    /// </summary>
    internal static albetecAudioDeviceError nativeAudioDeviceErrorToManagedType(Int64 nativeError) {
        switch (nativeError) {
            case 0:
            {
                return albetecAudioDeviceError.NoError;
            }
            case 1:
            {
                return albetecAudioDeviceError.DeviceIdNotFound;
            }
            case 2:
            {
                return albetecAudioDeviceError.DeviceControlFunctionNotSupported;
            }
            case 3:
            {
                return albetecAudioDeviceError.WatchdogTriggered;
            }
            case 4:
            {
                return albetecAudioDeviceError.License;
            }
            case 5:
            {
                return albetecAudioDeviceError.InvalidState;
            }
            case 6:
            {
                return albetecAudioDeviceError.ModeNotSupported;
            }
            case 7:
            {
                return albetecAudioDeviceError.Misc;
            }
            case 9972:
            {
                return albetecAudioDeviceError.BadBufferPtr;
            }
            case 9973:
            {
                return albetecAudioDeviceError.IncompatibleStreamHostApi;
            }
            case 9974:
            {
                return albetecAudioDeviceError.CanNotWriteToAnInputOnlyStream;
            }
            case 9975:
            {
                return albetecAudioDeviceError.CanNotReadFromAnOutputOnlyStream;
            }
            case 9976:
            {
                return albetecAudioDeviceError.CanNotWriteToACallbackStream;
            }
            case 9977:
            {
                return albetecAudioDeviceError.CanNotReadFromACallbackStream;
            }
            case 9978:
            {
                return albetecAudioDeviceError.InvalidHostApi;
            }
            case 9979:
            {
                return albetecAudioDeviceError.HostApiNotFound;
            }
            case 9980:
            {
                return albetecAudioDeviceError.OutputUnderflow;
            }
            case 9981:
            {
                return albetecAudioDeviceError.InputOverflow;
            }
            case 9982:
            {
                return albetecAudioDeviceError.StreamIsNotStopped;
            }
            case 9983:
            {
                return albetecAudioDeviceError.StreamIsStopped;
            }
            case 9984:
            {
                return albetecAudioDeviceError.IncompatibleHostApiSpecificStreamInfo;
            }
            case 9985:
            {
                return albetecAudioDeviceError.DeviceUnavailable;
            }
            case 9986:
            {
                return albetecAudioDeviceError.InternalError;
            }
            case 9987:
            {
                return albetecAudioDeviceError.TimedOut;
            }
            case 9988:
            {
                return albetecAudioDeviceError.BadStreamPtr;
            }
            case 9989:
            {
                return albetecAudioDeviceError.NullCallback;
            }
            case 9990:
            {
                return albetecAudioDeviceError.BufferTooSmall;
            }
            case 9991:
            {
                return albetecAudioDeviceError.BufferTooBig;
            }
            case 9992:
            {
                return albetecAudioDeviceError.InsufficientMemory;
            }
            case 9993:
            {
                return albetecAudioDeviceError.BadIoDeviceCombination;
            }
            case 9994:
            {
                return albetecAudioDeviceError.SampleFormatNotSupported;
            }
            case 9995:
            {
                return albetecAudioDeviceError.InvalidFlags;
            }
            case 9996:
            {
                return albetecAudioDeviceError.InvalidDevice;
            }
            case 9997:
            {
                return albetecAudioDeviceError.InvalidSampleRate;
            }
            case 9998:
            {
                return albetecAudioDeviceError.InvalidChannelCount;
            }
            case 9999:
            {
                return albetecAudioDeviceError.UnanticpatedHostError;
            }
            case 10000:
            {
                return albetecAudioDeviceError.NotInitialized;
            }
            default:
            {
                return albetecAudioDeviceError.NotInitialized;
            }
        }
    }
    /// <summary>
    /// Maps native states 0 to 5 in order from Idle to Terminated. Any other value returns
    /// Terminated, so an unrecognised state is handled as a finished call.
    /// </summary>
    internal static albetecCallCallState nativeCallStateToManagedCallState(Int64 callState) {
        switch (callState) {
            case 0:
            {
                return albetecCallCallState.Idle;
            }
            case 1:
            {
                return albetecCallCallState.Establishing;
            }
            case 2:
            {
                return albetecCallCallState.Ringing;
            }
            case 3:
            {
                return albetecCallCallState.Active;
            }
            case 4:
            {
                return albetecCallCallState.Terminating;
            }
            case 5:
            {
                return albetecCallCallState.Terminated;
            }
            default:
            {
                return albetecCallCallState.Terminated;
            }
        }
    }
    /// <summary>
    /// Maps native states 0 to 5. Any other value returns Error, the same as code 5.
    /// </summary>
    internal static albetecRegistrationState nativeRegistrationStateToManagedRegistrationState(Int64 state) {
        switch (state) {
            case 0:
            {
                return albetecRegistrationState.NoObject;
            }
            case 1:
            {
                return albetecRegistrationState.NotYetRegistered;
            }
            case 2:
            {
                return albetecRegistrationState.Registered;
            }
            case 3:
            {
                return albetecRegistrationState.ErrorConfiguration;
            }
            case 4:
            {
                return albetecRegistrationState.ErrorProtocol;
            }
            case 5:
            {
                return albetecRegistrationState.Error;
            }
            default:
            {
                return albetecRegistrationState.Error;
            }
        }
    }
    /// <summary>
    /// Maps native codes 0 to 21 in the same order as albetecErrorToString lists them. Any other
    /// code returns Error, the same as code 1.
    /// </summary>
    internal static albetecError nativeErrorToManagedError(Int64 error) {
        switch (error) {
            case 0:
            {
                return albetecError.NoError;
            }
            case 1:
            {
                return albetecError.Error;
            }
            case 2:
            {
                return albetecError.InvalidArgument;
            }
            case 3:
            {
                return albetecError.InvalidState;
            }
            case 4:
            {
                return albetecError.InvalidName;
            }
            case 5:
            {
                return albetecError.QueueInoperational;
            }
            case 6:
            {
                return albetecError.ResultCode;
            }
            case 7:
            {
                return albetecError.InvalidCallDirection;
            }
            case 8:
            {
                return albetecError.InvalidIri;
            }
            case 9:
            {
                return albetecError.InvalidStack;
            }
            case 10:
            {
                return albetecError.DialogCreation;
            }
            case 11:
            {
                return albetecError.SessionCreation;
            }
            case 12:
            {
                return albetecError.ReferCreation;
            }
            case 13:
            {
                return albetecError.MissingInformation;
            }
            case 14:
            {
                return albetecError.AudioDevice;
            }
            case 15:
            {
                return albetecError.FileOpen;
            }
            case 16:
            {
                return albetecError.InvalidMode;
            }
            case 17:
            {
                return albetecError.QueueEmpty;
            }
            case 18:
            {
                return albetecError.Timeout;
            }
            case 19:
            {
                return albetecError.License;
            }
            case 20:
            {
                return albetecError.VersionMismatch;
            }
            case 21:
            {
                return albetecError.ConfigurationProblem;
            }
            default:
            {
                return albetecError.Error;
            }
        }
    }
    /// <summary>
    /// Maps 0 to Portaudio and 1 to Juce. Any other code also returns Portaudio.
    /// </summary>
    internal static albetecAudioDeviceFramework nativeAudioDeviceFrameworkToManagedType(Int64 framework) {
        switch (framework) {
            case 0:
            {
                return albetecAudioDeviceFramework.Portaudio;
            }
            case 1:
            {
                return albetecAudioDeviceFramework.Juce;
            }
            default:
            {
                return albetecAudioDeviceFramework.Portaudio;
            }
        }
    }
    /// <summary>
    /// Codes 1 to 5 and 7 to 16 are mapped. Code 0, code 6 and anything outside the range return
    /// Unknown, so a gap in the native numbering shows up as Unknown.
    /// </summary>
    internal static albetecAudioDeviceApi nativeAudioDeviceApiToManagedType(Int64 api) {
        switch (api) {
            case 1:
            {
                return albetecAudioDeviceApi.DirectSound;
            }
            case 2:
            {
                return albetecAudioDeviceApi.MME;
            }
            case 3:
            {
                return albetecAudioDeviceApi.ASIO;
            }
            case 4:
            {
                return albetecAudioDeviceApi.SoundManager;
            }
            case 5:
            {
                return albetecAudioDeviceApi.CoreAudio;
            }
            case 7:
            {
                return albetecAudioDeviceApi.OSS;
            }
            case 8:
            {
                return albetecAudioDeviceApi.ALSA;
            }
            case 9:
            {
                return albetecAudioDeviceApi.AL;
            }
            case 10:
            {
                return albetecAudioDeviceApi.BEOS;
            }
            case 11:
            {
                return albetecAudioDeviceApi.WDMKS;
            }
            case 12:
            {
                return albetecAudioDeviceApi.JACK;
            }
            case 13:
            {
                return albetecAudioDeviceApi.WASAPI;
            }
            case 14:
            {
                return albetecAudioDeviceApi.AudioScienceHPI;
            }
            case 15:
            {
                return albetecAudioDeviceApi.IOS;
            }
            case 16:
            {
                return albetecAudioDeviceApi.Android;
            }
            default:
            {
                return albetecAudioDeviceApi.Unknown;
            }
        }
    }
    /// <summary>
    /// Maps native codes 0 to 4. Every other code returns Unknown, which has no native code of its
    /// own here.
    /// </summary>
    internal static albetecAudioFileError nativeAudioFileErrorToManagedType(Int64 fileError) {
        switch (fileError) {
            case 0:
            {
                return albetecAudioFileError.NoError;
            }
            case 1:
            {
                return albetecAudioFileError.UnrecognizedFormat;
            }
            case 2:
            {
                return albetecAudioFileError.System;
            }
            case 3:
            {
                return albetecAudioFileError.MalformedFile;
            }
            case 4:
            {
                return albetecAudioFileError.UnsupportedEncoding;
            }
            default:
            {
                return albetecAudioFileError.Unknown;
            }
        }
    }
    /// <summary>
    /// Maps native codes 1 to 7. Code 0 and all other codes return Other.
    /// </summary>
    internal static albetecAudioFileType nativeAudioFileTypeToManagedType(Int64 fileType) {
        switch (fileType) {
            case 1:
            {
                return albetecAudioFileType.Raw;
            }
            case 2:
            {
                return albetecAudioFileType.WAV;
            }
            case 3:
            {
                return albetecAudioFileType.AIFF;
            }
            case 4:
            {
                return albetecAudioFileType.AU;
            }
            case 5:
            {
                return albetecAudioFileType.RF64;
            }
            case 6:
            {
                return albetecAudioFileType.WAVE64;
            }
            case 7:
            {
                return albetecAudioFileType.FLAC;
            }
            default:
            {
                return albetecAudioFileType.Other;
            }
        }
    }
    /// <summary>
    /// Maps native codes 0 to 7. All other codes return Unknown.
    /// </summary>
    internal static albetecAudioCodec nativeAudioCodecToManagedType(Int64 codec) {
        switch (codec) {
            case 0:
            {
                return albetecAudioCodec.PCM;
            }
            case 1:
            {
                return albetecAudioCodec.ALAW;
            }
            case 2:
            {
                return albetecAudioCodec.MULAW;
            }
            case 3:
            {
                return albetecAudioCodec.LINEAR8;
            }
            case 4:
            {
                return albetecAudioCodec.LINEAR16;
            }
            case 5:
            {
                return albetecAudioCodec.G722;
            }
            case 6:
            {
                return albetecAudioCodec.G729;
            }
            case 7:
            {
                return albetecAudioCodec.OPUS;
            }
            default:
            {
                return albetecAudioCodec.Unknown;
            }
        }
    }
    /// <summary>
    /// Copies the native buffer's bytes into a new managed array, so the array stays valid whatever
    /// later happens to the buffer. An empty buffer gives an empty array. The buffer itself is not
    /// released here.
    /// </summary>
    internal static unsafe Byte[] nativeBufferToManagedByteArray(pb___sort_PB_BUFFER* buffer) {
        unsafe {
            // The native length is narrowed to Int32 because both the array size and Marshal.Copy
            // take an int.
            Int32 length = ((Int32)pbBufferLength(buffer));
            Byte[] array = new Byte[length];
            IntPtr unmanagedPtr = new IntPtr(pbBufferBacking(buffer));
            Marshal.Copy(unmanagedPtr, array, 0, length);
            return array;
        }
    }
    /// <summary>
    /// Copies the native address bytes and hands them to IPAddress. That constructor accepts 4
    /// bytes for IPv4 or 16 for IPv6 and throws ArgumentException for any other length.
    /// </summary>
    internal static unsafe System.Net.IPAddress nativeAddressToManagedIPAddress(in___sort_IN_ADDRESS* ina) {
        unsafe {
            IntPtr backing = new IntPtr(inAddressBacking(ina));
            Byte[] address = new Byte[(Int32)inAddressLength(ina)];
            Marshal.Copy(backing, address, 0, address.Length);
            // The new IPAddress gets its own byte array, so the native address may be released
            // afterwards.
            return new System.Net.IPAddress(address);
        }
    }
    /// <summary>
    /// A null native string gives "" rather than null. Otherwise the text goes through a temporary
    /// UTF-8 buffer, which is measured, decoded and freed. pbString's own reference count is left
    /// unchanged.
    /// </summary>
    internal static unsafe String nativeStringToManagedString(pb___sort_PB_STRING* pbString) {
        if (pbString == null) {
            return "";
        }
        byte* cString = pbStringConvertToUtf8(pbString, 1, null);
        byte* end = cString;
        if (*end != 0) {
            do {
            end = (end + 1);
            } while (*end != 0);
        }
        Int32 length = ((Int32)(end - cString));
        String managedString = new String(((sbyte*)cString), 0, length, Encoding.UTF8);
        // The managed String already holds decoded chars, so the UTF-8 buffer can be freed before
        // returning.
        pbMemFree(cString);
        return managedString;
    }
    /// <summary>
    /// Builds a native string (32-bit code points) from a managed one; null gives an empty string.
    /// The caller owns the returned reference and releases it after use.
    /// </summary>
    internal static unsafe pb___sort_PB_STRING* managedStringToNativeString(String managedString) {
        if (managedString == null) {
            return pbStringCreate();
        }
        // One slot per UTF-16 unit is always enough, because a surrogate pair yields a single code
        // point. For "a😀", Length is 3, two code points are written and length ends at 2.
        Int32[] codePoints = new Int32[managedString.Length];
        Int32 length = 0;
        // The index advances by 2 over a surrogate pair and by 1 otherwise. Char.ConvertToUtf32
        // throws ArgumentException on a lone surrogate, so such strings do not convert.
        for (Int32 i = 0; i < managedString.Length; i += Char.IsSurrogatePair(managedString, i) ? 2 : 1) {
            codePoints[length++] = Char.ConvertToUtf32(managedString, i);
        }
        // fixed pins the array while the native side copies it, and only the first length entries
        // are passed. For an empty managed string the pointer is null and the count is 0.
        fixed (Int32* chars = codePoints) {
            return pbStringCreateFromCharsCopy((uint*)chars, length);
        }
    }
    /// <summary>
    /// Returns _this unchanged; no state is set.
    /// </summary>
    internal static unsafe albetec.albetecUtils* staticStart_albetecUtils(albetec.albetecUtils* _this) {
        return _this;
    }
    /// <summary>
    /// The first byte records whether the thread was already encapsulated on entry. Encapsulation
    /// begins only when it was not, and the destructor ends it only in that case. With nested
    /// instances, only the outermost one calls Begin and End.
    /// </summary>
    internal static unsafe albetec.ThreadEncapsulation* ThreadEncapsulation_ThreadEncapsulation(albetec.ThreadEncapsulation* _this) {
        unsafe {
            *((Byte*)_this) = (Byte)((pbThreadEncapsulated() == 0) ? 0 : 1);
            // When the stored flag is 0, no enclosing encapsulation exists, so this instance
            // starts one and owns its end.
            if (*((Byte*)_this) == 0) {
                pb___ThreadEncapsulateBegin(null);
            }
            return _this;
        }
    }
    /// <summary>
    /// Ends encapsulation only if the matching constructor began it, which keeps Begin and End
    /// paired.
    /// </summary>
    internal static unsafe void staticThreadEncapsulationDestruct(albetec.ThreadEncapsulation* _this) {
        unsafe {
            if (*((Byte*)_this) == 0) {
                pb___ThreadEncapsulateEnd();
            }
        }
    }
    /// <summary>
    /// Returns true whenever the recorded load reason differs from 0xFFFFFFFF. The attribute makes
    /// the result marshal as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean isThreadAttached() {
        return __native_dllmain_reason != 0xFFFFFFFF;
    }
    /// <summary>
    /// Returns true only for a recorded reason of exactly 1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean isNativeLoadThread() {
        return (__native_dllmain_reason == 1);
    }
    /// <summary>
    /// Returns true only for a recorded reason of exactly 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean isNativeUnloadThread() {
        return (__native_dllmain_reason == 0);
    }
    /// <summary>
    /// Reads the second reason value in the same way isThreadAttached reads the first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean didThreadMarshalDllMainNotification() {
        return __native_vcclrit_reason != 0xFFFFFFFF;
    }
    /// <summary>
    /// Returns false only when the load reason is 1 or 0 and the second reason is still 0xFFFFFFFF.
    /// For example, a load reason of 1 with the second reason unset gives false, while a load
    /// reason of 2 gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean isSafeForManagedCode() {
        return ((__native_dllmain_reason == 0xFFFFFFFF) || (__native_vcclrit_reason != 0xFFFFFFFF) || ((__native_dllmain_reason != 1) && (__native_dllmain_reason != 0)));
    }
    /// <summary>
    /// Never returns normally: it always throws, carrying both the inner and the nested exception
    /// so neither is lost.
    /// </summary>
    internal static void ReportUnhandledInnerExceptionAsNested(System.Exception innerException, System.Exception nestedException) {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n",
      innerException, nestedException);
    }
}
