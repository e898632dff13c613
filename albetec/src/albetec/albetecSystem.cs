/*
 * Declares the library's public surface: exception types that carry an error kind and a message
 * taken from NativeMethods; an abstract configuration tree in which a configuration holds
 * endpoints, an endpoint holds codecs, and both endpoints and codecs expose parameters; and the
 * abstract albetecSystem entry point that creates calls, audio devices, file readers and writers,
 * and streams. getInstance builds a single albetecSystemImp under a type lock and stores it in a
 * static field, which disposal clears. Every class shares one dispose pattern: Dispose() runs
 * Dispose(true), which runs a private Destruct, and then suppresses finalization. The DEBUG symbol
 * keeps the Debug.WriteLine calls here compiled in.
 */
#define DEBUG
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Collections.Generic;

namespace albetec
{
    /// <summary>
    /// Carries an albetecConfigurationError and, optionally, the endpoint, codec and parameter it
    /// concerns. The message is fixed at construction by
    /// NativeMethods.albetecConfigurationErrorToString, so it always matches the stored code.
    /// </summary>
    public class albetecConfigurationException : Exception, IDisposable
    {
        /// <summary>
        /// These are set only by the four-argument constructor. The single-argument constructor
        /// leaves the three context references at null, so getEndpoint, getCodec and getParameter
        /// then return null.
        /// </summary>
        protected albetecConfigurationError errorCode;
        protected albetecConfigurationEndpoint endpoint;
        protected albetecConfigurationCodec codec;
        protected albetecConfigurationParameter parameter;
        // constructors
        public albetecConfigurationException(albetecConfigurationError errorCode,
        albetecConfigurationEndpoint? endpoint, albetecConfigurationCodec? codec,
        albetecConfigurationParameter? parameter) : base(NativeMethods.albetecConfigurationErrorToString(errorCode))
        
        {
            // The base constructor has already run by this point, so Message is set from the error
            // code before the context objects are stored. Any of endpoint, codec or parameter may
            // be null here.
            this.errorCode = errorCode;
            this.endpoint = endpoint;
            this.codec = codec;
            this.parameter = parameter;
        }
        public albetecConfigurationException(albetecConfigurationError errorCode) : base(NativeMethods.albetecConfigurationErrorToString(errorCode))
        {
            // Only the error code is recorded, so the three context getters return null for an
            // exception built this way.
            this.errorCode = errorCode;
        }
        // destructor
        private void Destruct()
        {
        }
        // methods
        public albetecConfigurationError getErrorCode()
        {
            return errorCode;
        }
        public albetecConfigurationEndpoint? getEndpoint()
        {
            return endpoint;
        }
        public albetecConfigurationCodec? getCodec()
        {
            return codec;
        }
        public albetecConfigurationParameter? getParameter()
        {
            return parameter;
        }
        // implementation details
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When disposing is false nothing runs; only the true path reaches Destruct. The
            // one-byte MarshalAs on the bool matters only if the call crosses into native code; a
            // managed caller passes it as an ordinary bool.
            if (disposing)
            {
                Destruct();
            }
        }
        //** IDisposable : public
        // methods
        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to finalize this object, because Dispose(true) has
            // already run the cleanup path.
            GC.SuppressFinalize(this);
        }
        //class albetecConfigurationException
    }

    /// <summary>
    /// Abstract root of a configuration. Endpoints are added under a stack name with an endpoint
    /// type, and the catalogue of types (descriptions, friendly names, flags, country) is queried
    /// by type string. Most returns are nullable, so callers must handle null strings and lists.
    /// </summary>
    public abstract class albetecConfiguration : IDisposable
    {
        // destructor
        private void Destruct()
        {
        }
        // methods
        public abstract albetecConfigurationEndpoint? addEndpoint(string stack, string? stackComment,
        string endpointType);

        /// <summary>
        /// These lookups are keyed by an endpoint type string, such as one taken from getEndpoints.
        /// Flag descriptions and friendly names are keyed by the strings returned from getFlags or
        /// getEndpointFlags.
        /// </summary>
        public abstract string? getEndpointDescription(string endpointType);
        public abstract string? getEndpointFriendly(string endpointType);
        public abstract List<string>? getEndpointFlags(string endpointType);
        /// <summary>
        /// The country comes back as a .NET RegionInfo rather than a code string, and it may be
        /// null.
        /// </summary>
        public abstract RegionInfo? getEndpointCountry(string endpointType);
        public abstract List<string>? getEndpoints();
        public abstract string? getFlagDescription(string flag);
        public abstract string? getFlagFriendly(string flag);
        public abstract List<string>? getFlags();
        /// <summary>
        /// Keyed by the stack name, which is the same value passed as the stack argument to
        /// addEndpoint.
        /// </summary>
        public abstract void removeEndpoint(string stack);
        /// <summary>
        /// The configuration is saved to the named file. configLoad on albetecSystem reads a
        /// configuration file.
        /// </summary>
        public abstract void writeToFile(string filename);
        // implementation details
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destruct();
            }
        }
        //** IDisposable : public
        // methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // constructors
        public albetecConfiguration()
        {
        }//class albetecConfiguration
    }

    /// <summary>
    /// An endpoint owns a list of codecs. addCodec takes a type string, moveCodec takes a position
    /// as a long index, and removeCodec takes the codec object. Parameters can be fetched by name
    /// or as a list and are arranged in groups, each with an index, description and friendly name.
    /// The endpoint also carries an enabled flag and an optional comment.
    /// </summary>
    public abstract class albetecConfigurationEndpoint : IDisposable
    {
        // destructor
        private void Destruct()
        {
        }
        // methods
        public abstract albetecConfigurationCodec? addCodec(string codecType);
        /// <summary>
        /// Takes the codec object itself rather than its type string, so the caller must keep the
        /// reference that addCodec returned.
        /// </summary>
        public abstract void moveCodec(albetecConfigurationCodec codec, long index);
        public abstract void removeCodec(albetecConfigurationCodec codec);
        public abstract string? getCodecDescription(string codecType);
        public abstract string? getCodecFriendly(string codecType);
        public abstract List<string>? getCodecs();
        public abstract albetecConfigurationParameter? getParameterByName(string name);
        public abstract string? getParameterGroupDescription(string group);
        public abstract string? getParameterGroupFriendly(string group);
        /// <summary>
        /// Returns a plain long rather than a nullable value, unlike the group description and
        /// friendly-name lookups beside it.
        /// </summary>
        public abstract long getParameterGroupIndex(string group);
        public abstract List<string>? getParameterGroups();
        public abstract List<albetecConfigurationParameter>? getParameters();
        /// <summary>
        /// The one-byte marshaling attribute applies to the return value and matters only when the
        /// call crosses into native code.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool isEnabled();
        public abstract void setEnabled([MarshalAs(UnmanagedType.U1)] bool enabled);
        public abstract string? getComment();
        /// <summary>
        /// The parameter is nullable, so null is accepted here as well as text, matching the
        /// nullable return of getComment.
        /// </summary>
        public abstract void setComment(string? comment);
        // implementation details
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destruct();
            }
        }
        //** IDisposable : public
        // methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // constructors
        public albetecConfigurationEndpoint()
        {
        }//class albetecConfigurationEndpoint
    }

    /// <summary>
    /// Exposes a codec's type and a friendly-name suffix, plus the same six parameter lookup and
    /// grouping members an endpoint has, so code that walks parameters can treat endpoints and
    /// codecs alike.
    /// </summary>
    public abstract class albetecConfigurationCodec : IDisposable
    {
        // destructor
        private void Destruct()
        {
        }
        // methods
        public abstract string? getFriendlySuffix();
        public abstract string? getCodecType();
        public abstract albetecConfigurationParameter? getParameterByName(string name);
        public abstract string? getParameterGroupDescription(string group);
        public abstract string? getParameterGroupFriendly(string group);
        public abstract long getParameterGroupIndex(string group);
        public abstract List<string>? getParameterGroups();
        public abstract List<albetecConfigurationParameter>? getParameters();
        // implementation details
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destruct();
            }
        }
        //** IDisposable : public
        // methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // constructors
        public albetecConfigurationCodec()
        {
        }//class albetecConfigurationCodec
    }

    /// <summary>
    /// A single setting with typed access: bool, long and double getters and setters, long and
    /// double limits, enum values with their descriptions, and a string form through getValue,
    /// setValue and getRange. Its metadata covers name, group and group index, flags, presence,
    /// type and a hidden marker. setDefault is the only setter that takes no value.
    /// </summary>
    public abstract class albetecConfigurationParameter : IDisposable
    {
        // destructor
        private void Destruct()
        {
        }
        // methods
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool getBoolValue();
        public abstract string? getDescription();
        /// <summary>
        /// Limits come as a double pair and a long pair, matching the two numeric accessors
        /// getDoubleValue and getLongValue.
        /// </summary>
        public abstract double getDoubleMax();
        public abstract double getDoubleMin();
        public abstract double getDoubleValue();
        public abstract string? getEnumDescription(string enumValue);
        public abstract string? getEnumFriendly(string enumValue);
        public abstract List<string>? getEnumValues();
        public abstract albetecParameterFlags getFlags();
        public abstract string? getFriendly();
        public abstract string? getGroup();
        public abstract long getGroupIndex();
        public abstract long getLongMax();
        public abstract long getLongMin();
        public abstract long getLongValue();
        public abstract string? getName();
        public abstract albetecParameterPresence getPresence();
        public abstract string? getRange();
        public abstract albetecParameterType getType();
        public abstract string? getValue();
        public abstract string? getValueHint();
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool isHidden();
        public abstract void setBoolValue([MarshalAs(UnmanagedType.U1)] bool value);
        public abstract void setDefault();
        public abstract void setDoubleValue(double value);
        public abstract void setLongValue(long value);
        /// <summary>
        /// Takes a non-nullable string, unlike the string getters above, which may return null.
        /// </summary>
        public abstract void setValue(string value);
        // implementation details
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destruct();
            }
        }
        //** IDisposable : public
        // methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // constructors
        public albetecConfigurationParameter()
        {
        }//class albetecConfigurationParameter
    }

    /// <summary>
    /// Base exception for system-level failures, holding an albetecError. The derived types below
    /// fix the error kind themselves and add their own detail field.
    /// </summary>
    public class albetecException : Exception, IDisposable
    {
        protected albetecError errorCode;
        // constructors
        public albetecException(albetecError errorCode, string? Message) : base(Message)
        {
            // Message is passed straight to Exception and may be null, in which case Exception
            // supplies its own default text.
            this.errorCode = errorCode;
        }
        public albetecException(albetecError errorCode) : base(NativeMethods.albetecErrorToString(errorCode))
        {
            // Here the message is not supplied by the caller but derived from the code through
            // NativeMethods.albetecErrorToString.
            this.errorCode = errorCode;
        }
        // destructor
        private void Destruct()
        {
        }
        // methods
        public albetecError getErrorCode()
        {
            return errorCode;
        }
        // implementation details
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destruct();
            }
        }
        //** IDisposable : public
        // methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        //class albetecException
    }

    /// <summary>
    /// Always reports albetecError.ResultCode and adds a numeric status code. For example, new
    /// albetecExceptionReason(42, "text") gives getErrorCode() == ResultCode, getStatusCode() == 42
    /// and Message "text".
    /// </summary>
    public class albetecExceptionReason : albetecException
    {
        /// <summary>
        /// Stored as a long, exactly as passed; nothing here checks its range.
        /// </summary>
        protected long statusCode;
        // constructors
        public albetecExceptionReason(long sipStatusCode, string reasonPhrase)
        : base(albetecError.ResultCode, reasonPhrase)
        {
            // If anything throws after the base constructor has run, the catch disposes the base
            // part and rethrows with throw;, which keeps the original stack trace.
            try
            {
                statusCode = sipStatusCode;
            }
            catch
            {
                // base.Dispose(true) calls albetecException's overload directly, skipping this
                // class's override, so this class's own Destruct is not run on this path.
                base.Dispose(true);
                throw;
            }

        }
        /// <summary>
        /// Without a reason phrase, the message comes from NativeMethods.albetecErrorToString for
        /// ResultCode.
        /// </summary>
        public albetecExceptionReason(long sipStatusCode) : base(albetecError.ResultCode)
        {
            // Same guard as in the other constructor: the base part is disposed before the
            // exception propagates.
            try
            {
                statusCode = sipStatusCode;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }

        }
        // destructor
        private void Destruct()
        {
        }
        // methods
        public long getStatusCode()
        {
            return statusCode;
        }
        // implementation details
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing true, this class's Destruct runs first, and the finally ensures the
            // base cleanup still runs if it throws. With false, only the base is called, and the
            // base does nothing for false. The attribute above lets this method observe
            // corrupted-state exceptions on runtimes that honour it.
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        //class albetecExceptionReason
    }

    /// <summary>
    /// Always uses albetecError.FileOpen as the general code, whatever the specific
    /// albetecAudioFileError, while the message comes from
    /// NativeMethods.albetecAudioFileErrorToString. Callers that need the detail must read
    /// getAudioFileError.
    /// </summary>
    public class albetecAudioFileException : albetecException
    {
        protected albetecAudioFileError audioFileError;
        // constructors
        public albetecAudioFileException(albetecAudioFileError audioFileError)
        : base(albetecError.FileOpen, NativeMethods.albetecAudioFileErrorToString(audioFileError))
        {

            // On failure after base construction, the base part is disposed and the exception
            // rethrown unchanged.
            try
            {
                this.audioFileError = audioFileError;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }

        }
        // destructor
        private void Destruct()
        {
        }
        // methods
        public albetecAudioFileError getAudioFileError()
        {
            return audioFileError;
        }
        // implementation details
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Same ordering as the status-code exception: this class's Destruct first, then the
            // base cleanup inside finally.
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        //class albetecAudioFileException
    }

    /// <summary>
    /// Always uses albetecError.AudioDevice as the general code. The message comes from
    /// NativeMethods.albetecAudioDeviceErrorToString, and the specific value is kept for
    /// getAudioDeviceError.
    /// </summary>
    public class albetecAudioDeviceException : albetecException
    {
        protected albetecAudioDeviceError audioDeviceError;
        // constructors
        public albetecAudioDeviceException(albetecAudioDeviceError audioDeviceError)
        : base(albetecError.AudioDevice, NativeMethods.albetecAudioDeviceErrorToString(audioDeviceError))
        {

            // If the assignment fails, the base part is disposed before the exception is rethrown.
            try
            {
                this.audioDeviceError = audioDeviceError;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }

        }
        // destructor
        private void Destruct()
        {
        }
        // methods
        public albetecAudioDeviceError getAudioDeviceError()
        {
            return audioDeviceError;
        }
        // implementation details
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // This class's Destruct runs before the base cleanup, and the finally keeps the base
            // step even if Destruct throws.
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        //class albetecAudioDeviceException
    }

    /// <summary>
    /// Abstract entry point reached through getInstance. Besides license and trace control,
    /// notification setup and registration-state queries, it is the factory for configurations,
    /// calls, audio devices, file readers and writers, and audio streams.
    /// </summary>
    public abstract class albetecSystem : IDisposable
    {
        // static protected fields
        internal static albetecSystem? singleton;
        // destructor
        private void Destruct()
        {
            // Compiled in because DEBUG is defined at the top of the file; without that symbol,
            // Debug.WriteLine calls are removed.
            Debug.WriteLine("albetecSystem::~albetecSystem()");
            // Clearing the field makes the next getInstance build a fresh albetecSystemImp instead
            // of returning the disposed object.
            singleton = null;
        }
        // methods
        public abstract void configLoad(string configFile);
        public abstract void licenseLoad(string licenseFile);
        public abstract long getLicenseSessionsTotal();
        public abstract long getLicenseSessionsUsed();
        public abstract long getLicenseAudioDeviceRxChannelsTotal();
        public abstract long getLicenseAudioDeviceRxChannelsUsed();
        public abstract long getLicenseAudioDeviceTxChannelsTotal();
        public abstract long getLicenseAudioDeviceTxChannelsUsed();
        /// <summary>
        /// Two overloads exist: this one adds the ignoreHighVolume and ignorePayload switches,
        /// while the shorter one takes only the trace file.
        /// </summary>
        public abstract void traceActivate(string traceFile,
        [MarshalAs(UnmanagedType.U1)] bool ignoreHighVolume,
        [MarshalAs(UnmanagedType.U1)] bool ignorePayload);

        public abstract void traceActivate(string traceFile);
        public abstract void traceDeactivate();
        /// <summary>
        /// The context object is handed over together with the delegate, which may be null. The
        /// second overload narrows the notification to one named stack.
        /// </summary>
        public abstract void setIncomingCallNotification(albetecOnSystemIncomingCall? ntf, object context);
        public abstract void setIncomingCallNotification(string stack,
        albetecOnSystemIncomingCall? ntf, object context);

        public abstract void setSoundcardsChangedNotification(albetecOnSystemSoundcardsChanged? ntf, object context);
        /// <summary>
        /// Keyed by a registration name, such as one returned by getRegistration(stack);
        /// getRegistrationState and waitRegistrationActive take the same key.
        /// </summary>
        public abstract void setRegistrationStateNotification(string registration,
        albetecOnSystemRegistrationChanged? ntf, object context);

        public abstract void setNetworkChangedNotification(albetecOnSystemNetworkChanged? ntf, object context);
        public abstract string? getRegistration(string stack);
        public abstract albetecRegistrationState getRegistrationState(string registration);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool waitRegistrationActive(string registration, long timeout);
        public abstract void setDefaultStack(string stack);
        public abstract string? getVersion();
        public abstract string? getWrapperVersion();
        public abstract string? getProduct();
        public abstract List<albetecAudioDeviceInfo>? getAudioDeviceInfos();
        /// <summary>
        /// Returns void, so results can only come back through the two caller-supplied lists, which
        /// must be non-null instances owned by the caller.
        /// </summary>
        public abstract void getBdsoundAudioDeviceIds(List<string> playbackIds, List<string> recordIds);
        public abstract List<albetecNetworkInterfaceInfo>? getNetworkInterfaces();
        public abstract List<string>? getSystemIds();
        public abstract string? getSystemIdDescription(string id);
        public abstract List<string>? getStacks();
        public abstract string? getStackComment(string stack);
        public abstract List<CultureInfo>? getConfigurationLanguages();
        public abstract albetecConfiguration? newConfiguration(CultureInfo language);
        public abstract albetecCall? newCall(string stack);
        public abstract albetecCall? newCall();
        /// <summary>
        /// Three overloads select the channels differently: explicit rx and tx channel maps as
        /// nullable long arrays, plain channel counts, or the sample rate alone.
        /// </summary>
        public abstract albetecAudioDevice? newAudioDevice(string deviceId, long samplerate,
        long[]? rxChannelMap, long[]? txChannelMap);

        public abstract albetecAudioDevice? newAudioDevice(string deviceId, long samplerate,
        long rxChannelCount, long txChannelCount);

        public abstract albetecAudioDevice? newAudioDevice(string deviceId, long samplerate);
        /// <summary>
        /// licenceCode and diagnosticFolder are nullable, while the device ids, sample rate and
        /// frame duration are required.
        /// </summary>
        public abstract albetecBdsoundAudioDevice? newBdsoundAudioDevice(string playbackId, string recordId,
        long samplerate, long frameDuration, string? licenceCode, string? diagnosticFolder);

        public abstract albetecAudioFileReader? newFileReader(string filename,
        [MarshalAs(UnmanagedType.U1)] bool loop);

        public abstract albetecAudioFileReader? newFileReaderFormat(string filename,
        long samplerate, long channels,
        albetecAudioFileEncoding encoding, [MarshalAs(UnmanagedType.U1)] bool loop);

        public abstract albetecAudioFileWriter? newFileWriterFormat(string filename, albetecAudioFileType fileType,
        long samplerate, long channels, albetecAudioFileEncoding encoding, long maxDuration,
        [MarshalAs(UnmanagedType.U1)] bool append);

        /// <summary>
        /// The five-argument overload adds optMaxBuffer. Both overloads pair the source and sink
        /// with their own long masks.
        /// </summary>
        public abstract albetecAudioStream? newAudioStream(albetecAudioSource src, long srcMask, albetecAudioSink sink, long sinkMask,
        long optMaxBuffer);

        public abstract albetecAudioStream? newAudioStream(albetecAudioSource src, long srcMask, albetecAudioSink sink, long sinkMask);
        public abstract void abort();
        // static protected methods
        public static albetecSystem? getInstance()
        {
            // Only the first getInstance call's arguments take effect. A later call with different
            // flags or application details gets back the existing object unchanged. The null check
            // and the assignment are locked, so two threads calling at once get the same instance.
            lock (typeof(albetecSystem))
            {
                if (singleton == null)
                {
                    // With no arguments, the instance starts with albetecStartupFlags.None and a
                    // null application id, friendly name and version.
                    singleton = new albetecSystemImp(albetecStartupFlags.None, null, null, null);
                }
            }
            return singleton;
        }
        public static albetecSystem? getInstance(albetecStartupFlags flags)
        {
            lock (typeof(albetecSystem))
            {
                if (singleton == null)
                {
                    // Only the flags are forwarded; the three application strings go through as
                    // null.
                    singleton = new albetecSystemImp(flags, null, null, null);
                }
            }
            return singleton;
        }
        public static albetecSystem? getInstance(albetecStartupFlags flags, string? appId,
        string? appFriendly, string? appVersion)
        
        {
            lock (typeof(albetecSystem))
            {
                if (singleton == null)
                {
                    // This is the only overload that passes application strings on to
                    // albetecSystemImp.
                    singleton = new albetecSystemImp(flags, appId, appFriendly, appVersion);
                }
            }
            return singleton;
        }
        // implementation details
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the disposing path clears the singleton; Dispose(false) leaves the static field
            // as it was.
            if (disposing)
            {
                Destruct();
            }
        }
        //** IDisposable : public
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // constructors
        public albetecSystem()
        {
        }
        /// <summary>
        /// Runs once, before the type is first used, and leaves singleton at null, the state in
        /// which the first getInstance call constructs albetecSystemImp.
        /// </summary>
        static albetecSystem()
        {
            singleton = null;
        }
        //class albetecSystem
    }
}
