using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.Globalization;

namespace albetec
{
/// <summary>
/// Holds device details in plain fields and returns them as they are: every getter is a field read
/// with no native call, so the values never change after construction.
/// </summary>
class albetecAudioDeviceInfoImp : albetecAudioDeviceInfo
{
	#region Private members

	private String id;
	private String name;
	private albetecAudioDeviceFramework framework;
	private albetecAudioDeviceApi api;
	private List<String> inChannels;
	private List<String> outChannels;
	private albetecSamplerates samplerates;
	private Boolean channelMapSupported;

	/// <summary>
	/// Empty: this class holds only managed fields, so an explicit dispose has nothing of its own
	/// to release.
	/// </summary>
	private void FinalizeInstance() {
	}

	/// <summary>
	/// Reads every detail of the native info once (the info is lent, not kept). Channel names are
	/// read per direction: 0 input, 1 output.
	/// </summary>
	unsafe public albetecAudioDeviceInfoImp(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* info) {
		pb___sort_PB_STRING* str = null;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoId(info, &str));
		this.id = albetecSystemImp.takeString(str);

		str = null;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoName(info, &str));
		this.name = albetecSystemImp.takeString(str);

		long value = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoFramework(info, &value));
		this.framework = NativeMethods.nativeAudioDeviceFrameworkToManagedType(value);

		value = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoApi(info, &value));
		this.api = NativeMethods.nativeAudioDeviceApiToManagedType(value);

		value = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoSamplerates(info, &value));
		this.samplerates = (albetecSamplerates)value;

		int supported = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoChannelMapSupported(info, &supported));
		this.channelMapSupported = supported != 0;

		this.inChannels = readChannelNames(info, (long)albetecAudioDeviceDirection.In);
		this.outChannels = readChannelNames(info, (long)albetecAudioDeviceDirection.Out);
	}

	unsafe private static List<String> readChannelNames(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE_INFO* info, long direction) {
		List<String> names = new List<String>();
		long count = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoChannels(info, direction, &count));
		for (long i = 0; i < count; i++) {
			pb___sort_PB_STRING* str = null;
			albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceInfoChannelName(info, direction, i, &str));
			names.Add(albetecSystemImp.takeString(str));
		}
		return names;
	}

	#endregion

	#region Public (overriden) methods

	public override String getId() {
		return this.id;
	}

	public override albetecAudioDeviceFramework getFramework() {
		return this.framework;
	}

	public override albetecAudioDeviceApi getApi() {
		return this.api;
	}

	public override String getName() {
		return this.name;
	}

	/// <summary>
	/// Any direction other than IN is treated as output, so only IN selects inChannels. The count
	/// is the length of the channel-name list, so getChannels and getChannelName stay consistent.
	/// </summary>
	public override long getChannels(albetecAudioDeviceDirection direction) {
		if (direction == albetecAudioDeviceDirection.In) {
			return this.inChannels.Count;
		}
		else {
			return outChannels.Count;
		}
	}

	/// <summary>
	/// The long index is narrowed to int before indexing the list. An index below zero or at or
	/// past getChannels for that direction makes List throw ArgumentOutOfRangeException.
	/// </summary>
	public override String getChannelName(albetecAudioDeviceDirection direction, long index) {
		if (direction == albetecAudioDeviceDirection.In) {
			return this.inChannels[(int)index];
		}
		else {
			return outChannels[(int)index];
		}
	}

	public override albetecSamplerates getSamplerates() {
		return this.samplerates;
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public override bool isChannelMapSupported() {
		return this.channelMapSupported;
	}
	/// <summary>
	/// The base Dispose sits in finally, so it runs even when FinalizeInstance throws.
	/// </summary>
	protected override void Dispose(bool disposing) {
		try {
			if (disposing) {
				FinalizeInstance();
			}
		}
		finally {
			base.Dispose(disposing);
		}
	}

	#endregion

}


partial class albetecSystemImp : albetecSystem
{
	#region Private members

	/// <summary>
	/// Each table maps a native handle, cast to IntPtr, to the managed wrapper for it, so a native
	/// callback can look up the managed object. Every Add and Remove below holds monitor while it
	/// runs.
	/// </summary>
	private Dictionary<IntPtr, albetecCall> callDict;
	private Dictionary<IntPtr, albetecAudioDevice> audioDeviceDict;
	private Dictionary<IntPtr, albetecBdsoundAudioDevice> bdsoundAudioDeviceDict;
	private Dictionary<IntPtr, albetecAudioFileReader> fileReaderDict;
	private Dictionary<IntPtr, albetecAudioFileWriter> fileWriterDict;
	private Dictionary<IntPtr, albetecConfiguration> configurationDict;
	/// <summary>
	/// getConfigurationLanguages returns the keys of this map.
	/// </summary>
	private Dictionary<CultureInfo, String> configLanguages;

	private Thread eventThread;
	private Thread systemThread;

	/// <summary>
	/// Native lock guarding the handle tables and the callback fields. It is entered and left
	/// through pbMonitorEnter and pbMonitorLeave.
	/// </summary>
	unsafe private pb___sort_PB_MONITOR* monitor;
	unsafe private pb___sort_PB_SIGNAL* abortSignal;

	private ManualResetEvent systemShutdownEvent;
	private ManualResetEvent systemStartupEvent;

	private long startupFlags;

	String appId;
	String appFriendly;
	String appVersion;
	List<albetecAudioDeviceInfo> audioDeviceInfos;

	// ------------------- Notifications -------------------
	albetecOnSystemIncomingCall cbIncomingCall;
	albetecOnSystemSoundcardsChanged cbSoundcardsChanged;
	albetecOnSystemRegistrationChanged cbRegistrationChanged;
	albetecOnSystemNetworkChanged cbNetworkChanged;

	Object contextIncomingCall;
	Object contextSoundcardsChanged;
	Object contextRegistrationChanged;
	Object contextNetworkChanged;

	Boolean disposed;
	Boolean diag;

	/// <summary>
	/// disposed is set before shutdown starts, so the public methods that check it throw from here
	/// on rather than work on a system that is shutting down.
	/// </summary>
	private void FinalizeInstance() {
		disposed = true;

		if (diag)
			Debug.WriteLine("albetecSystemImp::~albetecSystemImp()");

		// Tell the system thread to finish
		deinit();

		// wait for the system thread is finished
		if (this.systemThread != null) {
			// Join has no timeout, so disposal blocks until the system thread exits. Calling
			// Dispose from that thread itself would never return.
			this.systemThread.Join();
		}

		if (diag)
			Debug.WriteLine("albetecSystemImp::~albetecSystemImp() done");
	}

	/// <summary>
	/// Keeps the flags and application data, creates the tables, the monitor, the abort signal and
	/// the two events, and starts the system thread; returns once the thread signalled the start.
	/// A failed start is thrown here.
	/// </summary>
	unsafe public albetecSystemImp(albetecStartupFlags flags, String appId, String appFriendly, String appVersion) {
		this.startupFlags = (long)flags;
		this.appId = appId;
		this.appFriendly = appFriendly;
		this.appVersion = appVersion;
		this.diag = (flags & albetecStartupFlags.NoDiagnostics) == 0;

		if (diag)
			Debug.WriteLine("albetecSystemImp::albetecSystemImp()");

		this.callDict = new Dictionary<IntPtr, albetecCall>();
		this.audioDeviceDict = new Dictionary<IntPtr, albetecAudioDevice>();
		this.bdsoundAudioDeviceDict = new Dictionary<IntPtr, albetecBdsoundAudioDevice>();
		this.fileReaderDict = new Dictionary<IntPtr, albetecAudioFileReader>();
		this.fileWriterDict = new Dictionary<IntPtr, albetecAudioFileWriter>();
		this.configurationDict = new Dictionary<IntPtr, albetecConfiguration>();
		this.configLanguages = new Dictionary<CultureInfo, String>();
		this.audioDeviceInfos = new List<albetecAudioDeviceInfo>();

		this.monitor = NativeMethods.pbMonitorCreate();
		this.abortSignal = NativeMethods.pbSignalCreate();
		this.systemStartupEvent = new ManualResetEvent(false);
		this.systemShutdownEvent = new ManualResetEvent(false);

		this.systemThread = new Thread(new ThreadStart(systemThreadProc));
		this.systemThread.IsBackground = true;
		this.systemThread.Start();
		this.systemStartupEvent.WaitOne();

		if (this.startupException != null) {
			this.systemThread.Join();
			throw this.startupException;
		}
	}

	/// <summary>
	/// The error of a failed start, carried from the system thread to the constructor, which
	/// throws it. null when the start went well.
	/// </summary>
	private Exception startupException;

	/// <summary>
	/// Tells the system thread to finish: it then ends the event thread and shuts the engine down.
	/// </summary>
	private void deinit() {
		this.systemShutdownEvent.Set();
	}

	/// <summary>
	/// Starts the engine, reads the device infos and the configuration languages, starts the event
	/// thread and signals the start; then waits for deinit and shuts everything down in reverse
	/// order. A failed start is kept in startupException and signalled the same way.
	/// </summary>
	unsafe private void systemThreadProc() {
		try {
			checkError(NativeMethods.albetecNativeSystemCheckVersion(2, 5, 8));

			// runtime flags from the startup flags, as words ("NoDiagnostics, ExceptionHandler")
			pb___sort_PB_STRING* flagsText = NativeMethods.managedStringToNativeString(((albetecStartupFlags)this.startupFlags).ToString());
			long runtimeFlags = NativeMethods.pbRuntimeFlagsFromString(flagsText);
			releaseObject(flagsText);
			if (diag)
				Debug.WriteLine("albetecSystemImp: runtime flags " + runtimeFlags);

			byte[] modules = System.Text.Encoding.ASCII.GetBytes("albetec_native");
			fixed (byte* m = modules) {
				if (NativeMethods.pbRuntimeTryLoadModulesCstr((sbyte*)m, modules.Length) == 0)
					throw new albetecException(albetecError.Error);
			}

			pb___sort_PB_VECTOR* infos = null;
			checkError(NativeMethods.albetecNativeSystemAudioDeviceInfos(&infos));
			long count = NativeMethods.pbVectorLength(infos);
			for (long i = 0; i < count; i++) {
				audioDeviceInfos.Add(new albetecAudioDeviceInfoImp(NativeMethods.albetecNativeAudioDeviceInfoFrom(NativeMethods.pbVectorObjAt(infos, i))));
			}
			releaseObject(infos);

			pb___sort_PB_VECTOR* languages = null;
			checkError(NativeMethods.albetecNativeConfigurationLanguages(&languages));
			count = NativeMethods.pbVectorLength(languages);
			for (long i = 0; i < count; i++) {
				pb___sort_PB_STRING* language = NativeMethods.pbStringFrom(NativeMethods.pbVectorObjAt(languages, i));
				pb___sort_PB_STRING* iso = null;
				checkError(NativeMethods.albetecNativeConfigurationLanguageIso(language, &iso));
				configLanguages[new CultureInfo(NativeMethods.nativeStringToManagedString(iso))] = NativeMethods.nativeStringToManagedString(language);
				releaseObject(iso);
			}
			releaseObject(languages);
		}
		catch (Exception e) {
			this.startupException = e;
			this.systemStartupEvent.Set();
			return;
		}

		this.eventThread = new Thread(new ThreadStart(eventThreadProc));
		this.eventThread.IsBackground = true;
		this.eventThread.Start();

		if (diag)
			Debug.WriteLine("albetecSystemImp: started");
		this.systemStartupEvent.Set();

		this.systemShutdownEvent.WaitOne();

		// the abort signal ends the event wait with type 0
		NativeMethods.pbSignalAssert(this.abortSignal);
		this.eventThread.Join();

		NativeMethods.albetecNativeSystemShutdown();
		NativeMethods.pbRuntimeShutdown();

		if (diag)
			Debug.WriteLine("albetecSystemImp: shut down");
	}

	/// <summary>
	/// Waits for the engine's events until the abort signal ends the wait (type 0) and hands each
	/// on; the event object is released after it was handled.
	/// </summary>
	unsafe private void eventThreadProc() {
		while (true) {
			long type = 0;
			pb___sort_PB_OBJ* obj = null;
			NativeMethods.albetecNativeSystemEventWait(&type, &obj, this.abortSignal);
			if (type != 0) {
				handleEvent(type, obj);
			}
			releaseObject(obj);
			if (type == 0) {
				break;
			}
		}
	}

	/// <summary>
	/// Dispatches one event. Tables and callback fields are read under the monitor, the callbacks
	/// and push methods are called after it is left.
	/// </summary>
	unsafe private void handleEvent(long type, pb___sort_PB_OBJ* obj) {
		switch (type) {
			case 1: {
				// incoming call: the wrapper takes over one reference of its own
				albetec_native___sort_ALBETEC_NATIVE_CALL* nativeCall = NativeMethods.albetecNativeCallFrom(obj);
				NativeMethods.pb___RetainCountIncrement((int*)(((byte*)nativeCall) + 24));
				// the constructor adds the call to callDict
				albetecCall call = new albetecCallImp(this, nativeCall);
				NativeMethods.pbMonitorEnter(this.monitor);
				albetecOnSystemIncomingCall notification = this.cbIncomingCall;
				Object context = this.contextIncomingCall;
				NativeMethods.pbMonitorLeave(this.monitor);
				if (notification != null) {
					notification(this, call, context);
				}
				break;
			}
			case 2: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_CALL_STATE* ev = NativeMethods.albetecNativeSystemEventCallStateFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventCallStateCall(ev));
				if (call != null) {
					call.pushCallState(NativeMethods.albetecNativeSystemEventCallStateState(ev));
				}
				break;
			}
			case 3: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_IRI* ev = NativeMethods.albetecNativeSystemEventRemoteIriFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventRemoteIriCall(ev));
				if (call != null) {
					call.pushRemoteIriChanged(NativeMethods.albetecNativeSystemEventRemoteIriIri(ev));
				}
				break;
			}
			case 4: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REMOTE_DISPLAY_NAME* ev = NativeMethods.albetecNativeSystemEventRemoteDisplayNameFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventRemoteDisplayNameCall(ev));
				if (call != null) {
					call.pushRemoteDisplayChanged(NativeMethods.albetecNativeSystemEventRemoteDisplayNameName(ev));
				}
				break;
			}
			case 5: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_DTMF* ev = NativeMethods.albetecNativeSystemEventDtmfFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventDtmfCall(ev));
				if (call != null) {
					call.pushDTMFReceived(NativeMethods.albetecNativeSystemEventDtmfDtmf(ev));
				}
				break;
			}
			case 6: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_SIP_INFO* ev = NativeMethods.albetecNativeSystemEventSipInfoFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventSipInfoCall(ev));
				if (call != null) {
					call.pushSipInfoReceived(NativeMethods.albetecNativeSystemEventSipInfoMimeType(ev), NativeMethods.albetecNativeSystemEventSipInfoData(ev));
				}
				break;
			}
			case 7: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_HOLD_STATE* ev = NativeMethods.albetecNativeSystemEventHoldStateFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventHoldStateCall(ev));
				if (call != null) {
					call.pushHoldState(NativeMethods.albetecNativeSystemEventHoldStateState(ev));
				}
				break;
			}
			case 8: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REDIRECTION* ev = NativeMethods.albetecNativeSystemEventRedirectionFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventRedirectionCall(ev));
				if (call != null) {
					call.pushRedirection(NativeMethods.albetecNativeSystemEventRedirectionIri(ev), NativeMethods.albetecNativeSystemEventRedirectionCount(ev));
				}
				break;
			}
			case 9: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_MEDIA_CHANGE* ev = NativeMethods.albetecNativeSystemEventMediaChangeFrom(obj);
				albetecCallImp call = findCall(NativeMethods.albetecNativeSystemEventMediaChangeCall(ev));
				if (call != null) {
					call.pushMediaChange(NativeMethods.albetecNativeSystemEventMediaChangeRxCodec(ev), NativeMethods.albetecNativeSystemEventMediaChangeRxChannels(ev), NativeMethods.albetecNativeSystemEventMediaChangeRxSamplerate(ev),
						NativeMethods.albetecNativeSystemEventMediaChangeTxCodec(ev), NativeMethods.albetecNativeSystemEventMediaChangeTxChannels(ev), NativeMethods.albetecNativeSystemEventMediaChangeTxSamplerate(ev));
				}
				break;
			}
			case 10: {
				albetec_native___sort_ALBETEC_NATIVE_SYSTEM_EVENT_REGISTRATION_STATE* ev = NativeMethods.albetecNativeSystemEventRegistrationStateFrom(obj);
				String registration = NativeMethods.nativeStringToManagedString(NativeMethods.albetecNativeSystemEventRegistrationStateRegistration(ev));
				albetecRegistrationState state = NativeMethods.nativeRegistrationStateToManagedRegistrationState(NativeMethods.albetecNativeSystemEventRegistrationStateState(ev));
				NativeMethods.pbMonitorEnter(this.monitor);
				albetecOnSystemRegistrationChanged notification = this.cbRegistrationChanged;
				Object context = this.contextRegistrationChanged;
				NativeMethods.pbMonitorLeave(this.monitor);
				if (notification != null) {
					notification(this, registration, state, context);
				}
				break;
			}
			case 11: {
				albetecAudioDevice device = null;
				NativeMethods.pbMonitorEnter(this.monitor);
				audioDeviceDict.TryGetValue((IntPtr)NativeMethods.albetecNativeAudioDeviceFrom(obj), out device);
				NativeMethods.pbMonitorLeave(this.monitor);
				if (device != null) {
					((albetecAudioDeviceImp)device).pushEnded();
				}
				break;
			}
			case 12: {
				albetecBdsoundAudioDevice device = null;
				NativeMethods.pbMonitorEnter(this.monitor);
				bdsoundAudioDeviceDict.TryGetValue((IntPtr)NativeMethods.albetecNativeBdsoundAudioDeviceFrom(obj), out device);
				NativeMethods.pbMonitorLeave(this.monitor);
				if (device != null) {
					((albetecBdsoundAudioDeviceImp)device).pushEnded();
				}
				break;
			}
			case 13: {
				albetecAudioFileReader reader = null;
				NativeMethods.pbMonitorEnter(this.monitor);
				fileReaderDict.TryGetValue((IntPtr)NativeMethods.albetecNativeAudioFileReaderFrom(obj), out reader);
				NativeMethods.pbMonitorLeave(this.monitor);
				if (reader != null) {
					((albetecAudioFileReaderImp)reader).pushEnded();
				}
				break;
			}
			case 14: {
				albetecAudioFileWriter writer = null;
				NativeMethods.pbMonitorEnter(this.monitor);
				fileWriterDict.TryGetValue((IntPtr)NativeMethods.albetecNativeAudioFileWriterFrom(obj), out writer);
				NativeMethods.pbMonitorLeave(this.monitor);
				if (writer != null) {
					((albetecAudioFileWriterImp)writer).pushEnded();
				}
				break;
			}
			case 15: {
				NativeMethods.pbMonitorEnter(this.monitor);
				albetecOnSystemSoundcardsChanged notification = this.cbSoundcardsChanged;
				Object context = this.contextSoundcardsChanged;
				NativeMethods.pbMonitorLeave(this.monitor);
				if (notification != null) {
					notification(this, context);
				}
				break;
			}
			case 16: {
				NativeMethods.pbMonitorEnter(this.monitor);
				albetecOnSystemNetworkChanged notification = this.cbNetworkChanged;
				Object context = this.contextNetworkChanged;
				NativeMethods.pbMonitorLeave(this.monitor);
				if (notification != null) {
					notification(this, context);
				}
				break;
			}
		}
	}

	unsafe private albetecCallImp findCall(albetec_native___sort_ALBETEC_NATIVE_CALL* nativeCall) {
		albetecCall call = null;
		NativeMethods.pbMonitorEnter(this.monitor);
		callDict.TryGetValue((IntPtr)nativeCall, out call);
		NativeMethods.pbMonitorLeave(this.monitor);
		return (albetecCallImp)call;
	}

	/// <summary>
	/// A non-zero result of a system function becomes an albetecException with the mapped error.
	/// </summary>
	internal static void checkError(long error) {
		if (error != 0)
			throw new albetecException(NativeMethods.nativeErrorToManagedError(error));
	}

	/// <summary>
	/// Releases one reference of an engine object; null is ignored.
	/// </summary>
	unsafe internal static void releaseObject(void* obj) {
		if (obj != null && NativeMethods.pb___RetainCountDecrement((int*)(((byte*)obj) + 24)) == 0)
			NativeMethods.pb___ObjFree((pb___sort_PB_OBJ*)obj);
	}

	/// <summary>
	/// A non-zero result of a device or bdsound function becomes an albetecAudioDeviceException
	/// with the error the engine reported through the function's trailing long*.
	/// </summary>
	internal static void checkAudioDeviceError(long result, long error) {
		if (result != 0)
			throw new albetecAudioDeviceException(NativeMethods.nativeAudioDeviceErrorToManagedType(error));
	}

	/// <summary>
	/// Converts a native string handed out to the wrapper (an out-parameter or a new string) and
	/// releases it.
	/// </summary>
	unsafe internal static String takeString(pb___sort_PB_STRING* str) {
		String result = NativeMethods.nativeStringToManagedString(str);
		releaseObject(str);
		return result;
	}

	/// <summary>
	/// Converts a native vector of strings handed out to the wrapper and releases the vector.
	/// </summary>
	unsafe internal static List<String> takeStrings(pb___sort_PB_VECTOR* vector) {
		List<String> list = new List<String>();
		long count = NativeMethods.pbVectorLength(vector);
		for (long i = 0; i < count; i++) {
			list.Add(NativeMethods.nativeStringToManagedString(NativeMethods.pbStringFrom(NativeMethods.pbVectorObjAt(vector, i))));
		}
		releaseObject(vector);
		return list;
	}

	#endregion

	#region Public (overriden) methods

	override public String getWrapperVersion() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");
		return "2.5.8.0";
	}

	unsafe override public void configLoad(String configFile) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* file = NativeMethods.managedStringToNativeString(configFile);
		long error = NativeMethods.albetecNativeSystemConfigLoadFile(file);
		releaseObject(file);
		checkError(error);
	}

	unsafe override public void licenseLoad(String licenseFile) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* file = NativeMethods.managedStringToNativeString(licenseFile);
		long error = NativeMethods.albetecNativeSystemLicenseLoadFile(file);
		releaseObject(file);
		checkError(error);
	}

	unsafe override public long getLicenseSessionsTotal() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		long value = 0;
		checkError(NativeMethods.albetecNativeSystemLicenseSessionsTotal(&value));
		return value;
	}

	unsafe override public long getLicenseSessionsUsed() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		long value = 0;
		checkError(NativeMethods.albetecNativeSystemLicenseSessionsUsed(&value));
		return value;
	}

	unsafe override public long getLicenseAudioDeviceRxChannelsTotal() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		long value = 0;
		checkError(NativeMethods.albetecNativeSystemLicenseAudioDeviceRxChannelsTotal(&value));
		return value;
	}

	unsafe override public long getLicenseAudioDeviceRxChannelsUsed() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		long value = 0;
		checkError(NativeMethods.albetecNativeSystemLicenseAudioDeviceRxChannelsUsed(&value));
		return value;
	}

	unsafe override public long getLicenseAudioDeviceTxChannelsTotal() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		long value = 0;
		checkError(NativeMethods.albetecNativeSystemLicenseAudioDeviceTxChannelsTotal(&value));
		return value;
	}

	unsafe override public long getLicenseAudioDeviceTxChannelsUsed() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		long value = 0;
		checkError(NativeMethods.albetecNativeSystemLicenseAudioDeviceTxChannelsUsed(&value));
		return value;
	}

	unsafe override public void traceActivate(String traceFile, [MarshalAs(UnmanagedType.U1)] bool ignoreHighVolume, [MarshalAs(UnmanagedType.U1)] bool ignorePayload) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* file = NativeMethods.managedStringToNativeString(traceFile);
		long error = NativeMethods.albetecNativeSystemSetTraceFileWithFlags(file, ignoreHighVolume ? 1 : 0, ignorePayload ? 1 : 0);
		releaseObject(file);
		checkError(error);
	}

	unsafe override public void traceActivate(String traceFile) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* file = NativeMethods.managedStringToNativeString(traceFile);
		long error = NativeMethods.albetecNativeSystemSetTraceFile(file);
		releaseObject(file);
		checkError(error);
	}

	/// <summary>
	/// An empty trace file name ends tracing.
	/// </summary>
	unsafe override public void traceDeactivate() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* file = NativeMethods.pbStringCreate();
		long error = NativeMethods.albetecNativeSystemSetTraceFile(file);
		releaseObject(file);
		checkError(error);
	}

	/// <summary>
	/// The default stack: the empty stack name stands for it.
	/// </summary>
	override public void setIncomingCallNotification(albetecOnSystemIncomingCall ntf, Object context) {
		setIncomingCallNotification("", ntf, context);
	}

	/// <summary>
	/// One notification serves every stack; the stack named starts (ntf set) or stops (ntf null)
	/// listening for calls.
	/// </summary>
	unsafe override public void setIncomingCallNotification(String stack, albetecOnSystemIncomingCall ntf, Object context) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		NativeMethods.pbMonitorEnter(this.monitor);
		this.cbIncomingCall = ntf;
		this.contextIncomingCall = context;
		NativeMethods.pbMonitorLeave(this.monitor);

		pb___sort_PB_STRING* nativeStack = NativeMethods.managedStringToNativeString(stack);
		long error = NativeMethods.albetecNativeSystemSetCallListen(nativeStack, ntf != null ? 1 : 0);
		releaseObject(nativeStack);
		checkError(error);
	}

	unsafe override public void setSoundcardsChangedNotification(albetecOnSystemSoundcardsChanged ntf, Object context) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		NativeMethods.pbMonitorEnter(this.monitor);
		this.cbSoundcardsChanged = ntf;
		this.contextSoundcardsChanged = context;
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	/// <summary>
	/// One notification serves every registration; the registration named starts (ntf set) or
	/// stops (ntf null) reporting its state.
	/// </summary>
	unsafe override public void setRegistrationStateNotification(String registration, albetecOnSystemRegistrationChanged ntf, Object context) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		NativeMethods.pbMonitorEnter(this.monitor);
		this.cbRegistrationChanged = ntf;
		this.contextRegistrationChanged = context;
		NativeMethods.pbMonitorLeave(this.monitor);

		pb___sort_PB_STRING* nativeRegistration = NativeMethods.managedStringToNativeString(registration);
		long error = NativeMethods.albetecNativeSystemSetRegistrationListen(nativeRegistration, ntf != null ? 1 : 0);
		releaseObject(nativeRegistration);
		checkError(error);
	}

	unsafe override public void setNetworkChangedNotification(albetecOnSystemNetworkChanged ntf, Object context) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		NativeMethods.pbMonitorEnter(this.monitor);
		this.cbNetworkChanged = ntf;
		this.contextNetworkChanged = context;
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe override public String getRegistration(String stack) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* nativeStack = NativeMethods.managedStringToNativeString(stack);
		pb___sort_PB_STRING* registration = null;
		long error = NativeMethods.albetecNativeSystemNativeStackRegistration(nativeStack, &registration);
		releaseObject(nativeStack);
		checkError(error);
		return takeString(registration);
	}

	unsafe override public albetecRegistrationState getRegistrationState(String registration) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* nativeRegistration = NativeMethods.managedStringToNativeString(registration);
		long state = 0;
		long error = NativeMethods.albetecNativeSystemRegistrationState(nativeRegistration, &state);
		releaseObject(nativeRegistration);
		checkError(error);
		return NativeMethods.nativeRegistrationStateToManagedRegistrationState(state);
	}

	/// <summary>
	/// Waits up to timeout milliseconds; true once the registration is active.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe override public bool waitRegistrationActive(String registration, long timeout) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* nativeRegistration = NativeMethods.managedStringToNativeString(registration);
		int active = 0;
		long error = NativeMethods.albetecNativeSystemRegistrationActiveWaitTimed(nativeRegistration, timeout, &active);
		releaseObject(nativeRegistration);
		checkError(error);
		return active != 0;
	}

	unsafe override public void setDefaultStack(String stack) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* nativeStack = NativeMethods.managedStringToNativeString(stack);
		long error = NativeMethods.albetecNativeSystemSetDefaultStack(nativeStack);
		releaseObject(nativeStack);
		checkError(error);
	}

	unsafe override public String getVersion() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* version = null;
		checkError(NativeMethods.albetecNativeSystemVersion(&version));
		return takeString(version);
	}

	unsafe override public String getProduct() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* product = null;
		checkError(NativeMethods.albetecNativeSystemProduct(&product));
		return takeString(product);
	}

	/// <summary>
	/// Adds the ids to the lists the caller gives.
	/// </summary>
	unsafe override public void getBdsoundAudioDeviceIds(List<String> playbackIds, List<String> recordIds) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_VECTOR* playback = null;
		pb___sort_PB_VECTOR* record = null;
		checkError(NativeMethods.albetecNativeSystemBdsoundAudioIds(&playback, &record));
		playbackIds.AddRange(takeStrings(playback));
		recordIds.AddRange(takeStrings(record));
	}

	unsafe override public List<albetecNetworkInterfaceInfo> getNetworkInterfaces() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_VECTOR* interfaces = null;
		checkError(NativeMethods.albetecNativeSystemNetworkInterfaces(&interfaces));
		List<albetecNetworkInterfaceInfo> list = new List<albetecNetworkInterfaceInfo>();
		long count = NativeMethods.pbVectorLength(interfaces);
		for (long i = 0; i < count; i++) {
			list.Add(new albetecNetworkInterfaceInfoImp(NativeMethods.albetecNativeNetworkInterfaceFrom(NativeMethods.pbVectorObjAt(interfaces, i))));
		}
		releaseObject(interfaces);
		return list;
	}

	unsafe override public List<String> getSystemIds() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_VECTOR* ids = null;
		checkError(NativeMethods.albetecNativeSystemSystemIds(&ids));
		return takeStrings(ids);
	}

	unsafe override public String getSystemIdDescription(String id) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* nativeId = NativeMethods.managedStringToNativeString(id);
		pb___sort_PB_STRING* description = null;
		long error = NativeMethods.albetecNativeSystemSystemIdDescription(nativeId, &description);
		releaseObject(nativeId);
		checkError(error);
		return takeString(description);
	}

	unsafe override public List<String> getStacks() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_VECTOR* stacks = null;
		checkError(NativeMethods.albetecNativeSystemStacks(&stacks));
		return takeStrings(stacks);
	}

	unsafe override public String getStackComment(String stack) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* nativeStack = NativeMethods.managedStringToNativeString(stack);
		pb___sort_PB_STRING* comment = null;
		long error = NativeMethods.albetecNativeSystemStackComment(nativeStack, &comment);
		releaseObject(nativeStack);
		checkError(error);
		return takeString(comment);
	}

	/// <summary>
	/// The language is one of getConfigurationLanguages; its native id names the native language.
	/// </summary>
	unsafe override public albetecConfiguration newConfiguration(CultureInfo language) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		pb___sort_PB_STRING* nativeLanguage = NativeMethods.managedStringToNativeString(configLanguages[language]);
		Int64 languageNumber = NativeMethods.albetecNativeConfigurationLanguageFromString(nativeLanguage);
		releaseObject(nativeLanguage);
		return new albetecConfigurationImp(this, languageNumber);
	}

	override public albetecAudioDevice newAudioDevice(String deviceId, long samplerate, long[] rxChannelMap, long[] txChannelMap) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioDeviceImp(this, deviceId, samplerate, rxChannelMap, txChannelMap);
	}

	override public albetecAudioDevice newAudioDevice(String deviceId, long samplerate, long rxChannelCount, long txChannelCount) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioDeviceImp(this, deviceId, samplerate, rxChannelCount, txChannelCount);
	}

	override public albetecAudioDevice newAudioDevice(String deviceId, long samplerate) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioDeviceImp(this, deviceId, samplerate);
	}

	override public albetecBdsoundAudioDevice newBdsoundAudioDevice(String playbackId, String recordId, long samplerate, long frameDuration, String licenceCode, String diagnosticFolder) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecBdsoundAudioDeviceImp(this, playbackId, recordId, samplerate, frameDuration, licenceCode, diagnosticFolder);
	}

	override public albetecAudioFileReader newFileReader(String filename, [MarshalAs(UnmanagedType.U1)] bool loop) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioFileReaderImp(this, filename, loop);
	}

	override public albetecAudioFileReader newFileReaderFormat(String filename, long samplerate, long channels, albetecAudioFileEncoding encoding, [MarshalAs(UnmanagedType.U1)] bool loop) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioFileReaderImp(this, filename, samplerate, channels, encoding, loop);
	}

	override public albetecAudioFileWriter newFileWriterFormat(String filename, albetecAudioFileType fileType, long samplerate, long channels, albetecAudioFileEncoding encoding, long maxDuration, [MarshalAs(UnmanagedType.U1)] bool append) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioFileWriterImp(this, filename, fileType, samplerate, channels, encoding, maxDuration, append);
	}

	override public albetecAudioStream newAudioStream(albetecAudioSource src, long srcMask, albetecAudioSink sink, long sinkMask, long optMaxBuffer) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioStreamImp(this, src, srcMask, sink, sinkMask, optMaxBuffer);
	}

	override public albetecAudioStream newAudioStream(albetecAudioSource src, long srcMask, albetecAudioSink sink, long sinkMask) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecAudioStreamImp(this, src, srcMask, sink, sinkMask);
	}

	/// <summary>
	/// Returns the internal list itself, not a copy, so any change a caller makes to it is visible
	/// to the system object as well.
	/// </summary>
	override public List<albetecAudioDeviceInfo> getAudioDeviceInfos() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return audioDeviceInfos;
	}

	/// <summary>
	/// This method does not check disposed. It returns a new list on each call, so callers can
	/// change it without touching the map.
	/// </summary>
	override public List<CultureInfo> getConfigurationLanguages() {
		return new List<CultureInfo>(configLanguages.Keys);
	}

	/// <summary>
	/// Throws once the system is disposed. Otherwise each call makes a new call object bound to
	/// this system and to the named SIP stack.
	/// </summary>
	override public albetecCall newCall(String sipuaStack) {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecCallImp(this, sipuaStack);
	}

	override public albetecCall newCall() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		return new albetecCallImp(this);
	}

	/// <summary>
	/// Calls the native system abort with argument 0 and does not touch the handle tables here.
	/// </summary>
	unsafe override public void abort() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");

		NativeMethods.albetecNativeSystemSystemAbort(null);
	}

	/// <summary>
	/// Explicit dispose runs FinalizeInstance, which shuts the system down and joins its thread.
	/// Finalization (disposing false) skips that and goes straight to the base.
	/// </summary>
	protected override void Dispose(Boolean disposing) {

		try {
			if (disposing) {
				FinalizeInstance();
			}
		}
		finally {
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// With doThrow false this only reports the flag; with doThrow true it throws once disposed is
	/// set. The wrapper classes forward their own disposed checks here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal Boolean checkDisposed(Boolean doThrow) {
		if (disposed && doThrow)
			throw new Exception("albetecSystem instance already disposed!");
		return this.disposed;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal Boolean isDiag() {
		return this.diag;
	}

	// for internal use
	unsafe internal void RemoveCall(albetec_native___sort_ALBETEC_NATIVE_CALL* nativeCall) {
		// The containment check makes removal idempotent, so a handle that is missing or was
		// already removed is ignored. pbMonitorLeave is not in a finally block, so an exception
		// between Enter and Leave would leave the monitor held.
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeCall;
		if (callDict.ContainsKey(key)) {
			callDict.Remove(key);
		}
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddCall(albetec_native___sort_ALBETEC_NATIVE_CALL* nativeCall, albetecCall call) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeCall;
		// Dictionary.Add throws on a duplicate key, so registering the same native call twice
		// fails. Because the throw comes before pbMonitorLeave, the monitor is then left held.
		callDict.Add(key, call);
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveFileReader(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* nativeReader) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeReader;
		// A reader that is missing or was already removed is skipped, so calling this twice is
		// harmless.
		if (fileReaderDict.ContainsKey(key)) {
			fileReaderDict.Remove(key);
		}
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddFileReader(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* nativeReader, albetecAudioFileReader reader) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeReader;
		// Add throws if the native reader is already registered, and that throw skips the monitor
		// release.
		fileReaderDict.Add(key, reader);
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveFileWriter(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* nativeWriter) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeWriter;
		// Removal is idempotent for writers that are missing or were already removed.
		if (fileWriterDict.ContainsKey(key)) {
			fileWriterDict.Remove(key);
		}
		NativeMethods.pbMonitorLeave(this.monitor); 
	}

	unsafe internal void AddFileWriter(albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* nativeWriter, albetecAudioFileWriter writer) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeWriter;
		// A duplicate native writer handle makes Add throw before pbMonitorLeave is reached.
		fileWriterDict.Add(key, writer);
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveAudioDevice(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* nativeAudioDevice) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		// Removal is idempotent: a device that is missing or was already removed is ignored.
		if (audioDeviceDict.ContainsKey(key)) {
			audioDeviceDict.Remove(key);
		}
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddAudioDevice(albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* nativeAudioDevice, albetecAudioDevice device) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		// A duplicate device handle makes Add throw while the monitor is still held.
		audioDeviceDict.Add(key, device);
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveBdsoundAudioDevice(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* nativeAudioDevice) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		if (bdsoundAudioDeviceDict.ContainsKey(key)) {
			bdsoundAudioDeviceDict.Remove(key);
		}
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddBdsoundAudioDevice(albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* nativeAudioDevice, albetecBdsoundAudioDevice device) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		// Add throws on a duplicate handle before pbMonitorLeave runs, so the monitor stays held.
		bdsoundAudioDeviceDict.Add(key, device);
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveConfig(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* nativeConfig) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeConfig;
		if (configurationDict.ContainsKey(key)) {
			configurationDict.Remove(key);
		}
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	/// <summary>
	/// A duplicate configuration handle makes Add throw with the monitor still held.
	/// </summary>
	unsafe internal void AddConfig(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* nativeConfig, albetecConfiguration config) {
		NativeMethods.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeConfig;
		configurationDict.Add(key, config);
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	#endregion

}

partial class albetecAudioSourceImp : albetecAudioSource
{
	#region Internal members

	unsafe internal albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source;

	#endregion

	#region Public (overriden) methods

	/// <summary>
	/// Takes over the one reference to the native source that the caller hands in (a call,
	/// device, bdsound device or reader retains one for it); Dispose or the finalizer releases it.
	/// </summary>
	unsafe internal albetecAudioSourceImp(albetecSystem system, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source) {
		this._system = system;
		this.source = source;
	}

	unsafe public override long getSamplerate() {
		checkDisposed(true);
		long samplerate = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSourceSamplerate(this.source, &samplerate));
		return samplerate;
	}

	unsafe public override long getChannels() {
		checkDisposed(true);
		long channels = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSourceChannels(this.source, &channels));
		return channels;
	}

	unsafe public override double getVolumeFactor() {
		checkDisposed(true);
		double factor = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSourceVolumeFactor(this.source, &factor));
		return factor;
	}

	unsafe public override void setVolumeFactor(double factor) {
		checkDisposed(true);
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSourceSetVolumeFactor(this.source, factor));
	}

	/// <summary>
	/// One factor per channel set in channelMask; the engine is given an array of that many
	/// doubles and their count. No channels gives an empty array.
	/// </summary>
	unsafe public override double[] getVolumeFactors(long channelMask) {
		checkDisposed(true);
		double[] factors = new double[NativeMethods.pbIntBitCount(channelMask)];
		if (factors.Length == 0)
			return factors;
		fixed (double* nativeFactors = factors) {
			albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSourceVolumeFactors(this.source, nativeFactors, factors.Length));
		}
		return factors;
	}

	/// <summary>
	/// factors holds one factor per channel set in channelMask; the engine is given that count. A
	/// shorter array is an invalid argument, since the engine reads that many doubles.
	/// </summary>
	unsafe public override void setVolumeFactors(double[] factors, long channelMask) {
		checkDisposed(true);
		long count = NativeMethods.pbIntBitCount(channelMask);
		if (factors.Length < count)
			throw new albetecException(albetecError.InvalidArgument);
		if (count == 0)
			return;
		fixed (double* nativeFactors = factors) {
			albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSourceSetVolumeFactors(this.source, nativeFactors, count));
		}
	}

	/// <summary>
	/// One peak per channel set in channelMask, as getVolumeFactors.
	/// </summary>
	unsafe public override double[] getPeaks(long channelMask) {
		checkDisposed(true);
		double[] peaks = new double[NativeMethods.pbIntBitCount(channelMask)];
		if (peaks.Length == 0)
			return peaks;
		fixed (double* nativePeaks = peaks) {
			albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSourcePeaks(this.source, nativePeaks, peaks.Length));
		}
		return peaks;
	}

	/// <summary>
	/// An explicit Dispose runs FinalizeInstance; finalization runs only TlsDispose. The base
	/// Dispose runs in either case because it sits in finally.
	/// </summary>
	protected override void Dispose(Boolean disposing) {
		try {
			if (disposing) {
				// Do this in the protected method for the object such that it can
				// be overriden by inheriting objects using the "new modifier"
				FinalizeInstance();
			}
			else {
				// Do also in this method, for inheriting classes that have unmanaged
				// refs to delete
				TlsDispose();
			}
		}
		finally {
			// if we call finalize() (not Dispose()) we only cleanup unmanaged references
			base.Dispose(disposing);
		}
	}

	#endregion

	#region Private members

	private albetecSystem _system;

	/// <summary>
	/// A null _system means this wrapper was already torn down: it throws if asked, else reports
	/// true. Otherwise it reports the owning system's disposed state.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal Boolean checkDisposed(Boolean doThrow) {
		if (this._system == null) {
			if (doThrow)
				throw new Exception("albetecAudioSource instance already disposed!");
			return true;
		}
		return ((albetecSystemImp)this._system).checkDisposed(doThrow);
	}

	/// <summary>
	/// Explicit dispose: releases the native reference and marks this wrapper disposed. Streams
	/// made from the source keep their own references. A second call does nothing.
	/// </summary>
	unsafe private void FinalizeInstance() {
		TlsDispose();
		this._system = null;
	}

	/// <summary>
	/// Finalizer path: releases the native reference only.
	/// </summary>
	unsafe private void TlsDispose() {
		albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* nativeSource = this.source;
		this.source = null;
		albetecSystemImp.releaseObject(nativeSource);
	}

	#endregion
}

partial class albetecAudioSinkImp : albetecAudioSink
{

	#region Internal members

	unsafe internal albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink;

	#endregion

	#region Public (overriden) methods

	/// <summary>
	/// Takes over the one reference to the native sink that the caller hands in (a call,
	/// device, bdsound device or writer retains one for it); Dispose or the finalizer releases it.
	/// </summary>
	unsafe internal albetecAudioSinkImp(albetecSystem system, albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink) {
		this._system = system;
		this.sink = sink;
	}

	unsafe public override long getSamplerate() {
		checkDisposed(true);
		long samplerate = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSinkSamplerate(this.sink, &samplerate));
		return samplerate;
	}

	unsafe public override long getChannels() {
		checkDisposed(true);
		long channels = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSinkChannels(this.sink, &channels));
		return channels;
	}

	unsafe public override double getVolumeFactor() {
		checkDisposed(true);
		double factor = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSinkVolumeFactor(this.sink, &factor));
		return factor;
	}

	unsafe public override void setVolumeFactor(double factor) {
		checkDisposed(true);
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSinkSetVolumeFactor(this.sink, factor));
	}

	/// <summary>
	/// One factor per channel set in channelMask; the engine is given an array of that many
	/// doubles and their count. No channels gives an empty array.
	/// </summary>
	unsafe public override double[] getVolumeFactors(long channelMask) {
		checkDisposed(true);
		double[] factors = new double[NativeMethods.pbIntBitCount(channelMask)];
		if (factors.Length == 0)
			return factors;
		fixed (double* nativeFactors = factors) {
			albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSinkVolumeFactors(this.sink, nativeFactors, factors.Length));
		}
		return factors;
	}

	/// <summary>
	/// factors holds one factor per channel set in channelMask; the engine is given that count. A
	/// shorter array is an invalid argument, since the engine reads that many doubles.
	/// </summary>
	unsafe public override void setVolumeFactors(double[] factors, long channelMask) {
		checkDisposed(true);
		long count = NativeMethods.pbIntBitCount(channelMask);
		if (factors.Length < count)
			throw new albetecException(albetecError.InvalidArgument);
		if (count == 0)
			return;
		fixed (double* nativeFactors = factors) {
			albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSinkSetVolumeFactors(this.sink, nativeFactors, count));
		}
	}

	/// <summary>
	/// One peak per channel set in channelMask, as getVolumeFactors.
	/// </summary>
	unsafe public override double[] getPeaks(long channelMask) {
		checkDisposed(true);
		double[] peaks = new double[NativeMethods.pbIntBitCount(channelMask)];
		if (peaks.Length == 0)
			return peaks;
		fixed (double* nativePeaks = peaks) {
			albetecSystemImp.checkError(NativeMethods.albetecNativeAudioSinkPeaks(this.sink, nativePeaks, peaks.Length));
		}
		return peaks;
	}

	/// <summary>
	/// The same split as the source: FinalizeInstance on an explicit Dispose, TlsDispose from the
	/// finalizer, and the base always called in finally.
	/// </summary>
	protected override void Dispose(Boolean disposing) {
		try {
			if (disposing) {
				// Do this in the protected method for the object such that it can
				// be overriden by inheriting objects using the "new modifier"
				FinalizeInstance();
			}
			else {
				// Do also in this method, for inheriting classes that have unmanaged
				// refs to delete
				TlsDispose();
			}
		}
		finally {
			// if we call finalize() (not Dispose()) we only cleanup unmanaged references
			base.Dispose(disposing);
		}
	}

	#endregion

	#region Private members

	private albetecSystem _system;

	/// <summary>
	/// A null _system means this wrapper was already torn down: it throws if asked, else reports
	/// true. Otherwise it reports the owning system's disposed state.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal Boolean checkDisposed(Boolean doThrow) {
		if (this._system == null) {
			if (doThrow)
				throw new Exception("albetecAudioSink instance already disposed!");
			return true;
		}
		return ((albetecSystemImp)this._system).checkDisposed(doThrow);
	}

	/// <summary>
	/// Explicit dispose: releases the native reference and marks this wrapper disposed. Streams
	/// into the sink keep their own references. A second call does nothing.
	/// </summary>
	unsafe private void FinalizeInstance() {
		TlsDispose();
		this._system = null;
	}

	/// <summary>
	/// Finalizer path: releases the native reference only.
	/// </summary>
	unsafe private void TlsDispose() {
		albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* nativeSink = this.sink;
		this.sink = null;
		albetecSystemImp.releaseObject(nativeSink);
	}

	#endregion

}

partial class albetecAudioDeviceImp : albetecAudioDevice
{

	#region Internal members

	unsafe internal albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* device;
	unsafe internal albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source;
	unsafe internal albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink;


	albetecAudioSourceImp sourceImp;
	albetecAudioSinkImp sinkImp;

	#endregion


	#region Public (overriden) methods

	/// <summary>
	/// Opens the device with the engine's default channels.
	/// </summary>
	unsafe internal albetecAudioDeviceImp(albetecSystem system, String deviceId, long samplerate) {
		albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* nativeDevice = null;
		long error = 0;
		pb___sort_PB_STRING* nativeDeviceId = NativeMethods.managedStringToNativeString(deviceId);
		long result = NativeMethods.albetecNativeAudioDeviceCreate(nativeDeviceId, samplerate, &nativeDevice, &error);
		albetecSystemImp.releaseObject(nativeDeviceId);
		albetecAudioDeviceInit(system, deviceId, samplerate, result, error, nativeDevice);
	}

	/// <summary>
	/// Opens the device with the given number of receive and transmit channels.
	/// </summary>
	unsafe internal albetecAudioDeviceImp(albetecSystem system, String deviceId, long samplerate, long rxChannelCount, long txChannelCount) {
		albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* nativeDevice = null;
		long error = 0;
		pb___sort_PB_STRING* nativeDeviceId = NativeMethods.managedStringToNativeString(deviceId);
		long result = NativeMethods.albetecNativeAudioDeviceCreateWithCount(nativeDeviceId, samplerate, rxChannelCount, txChannelCount, &nativeDevice, &error);
		albetecSystemImp.releaseObject(nativeDeviceId);
		albetecAudioDeviceInit(system, deviceId, samplerate, result, error, nativeDevice);
	}

	/// <summary>
	/// Opens the device with explicit channel maps; each map goes to the engine pinned, with its
	/// length. A null map is passed as a null pointer and length 0.
	/// </summary>
	unsafe internal albetecAudioDeviceImp(albetecSystem system, String deviceId, long samplerate, long[] rxChannelMap, long[] txChannelMap) {
		albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* nativeDevice = null;
		long error = 0;
		long result;
		pb___sort_PB_STRING* nativeDeviceId = NativeMethods.managedStringToNativeString(deviceId);
		fixed (long* rxMap = rxChannelMap, txMap = txChannelMap) {
			result = NativeMethods.albetecNativeAudioDeviceCreateWithMap(nativeDeviceId, samplerate,
				rxMap, rxChannelMap == null ? 0 : rxChannelMap.Length,
				txMap, txChannelMap == null ? 0 : txChannelMap.Length,
				&nativeDevice, &error);
		}
		albetecSystemImp.releaseObject(nativeDeviceId);
		albetecAudioDeviceInit(system, deviceId, samplerate, result, error, nativeDevice);
	}

	/// <summary>
	/// The native source is fetched once; the device keeps that reference in source and hands a
	/// retained extra one to the single albetecAudioSourceImp it returns every time. Null when the
	/// engine has no source for the device.
	/// </summary>
	unsafe public override albetecAudioSource getAudioSource() {
		checkDisposed(true);
		NativeMethods.pbMonitorEnter(this.monitor);
		if (this.sourceImp == null) {
			if (this.source == null) {
				albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* nativeSource = null;
				if (NativeMethods.albetecNativeAudioDeviceSource(this.device, &nativeSource) == 0)
					this.source = nativeSource;
			}
			if (this.source != null) {
				NativeMethods.pb___RetainCountIncrement((int*)(((byte*)this.source) + 24));
				this.sourceImp = new albetecAudioSourceImp(this._system, this.source);
			}
		}
		albetecAudioSourceImp audioSource = this.sourceImp;
		NativeMethods.pbMonitorLeave(this.monitor);
		return audioSource;
	}

	/// <summary>
	/// Same as getAudioSource, for the sink.
	/// </summary>
	unsafe public override albetecAudioSink getAudioSink() {
		checkDisposed(true);
		NativeMethods.pbMonitorEnter(this.monitor);
		if (this.sinkImp == null) {
			if (this.sink == null) {
				albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* nativeSink = null;
				if (NativeMethods.albetecNativeAudioDeviceSink(this.device, &nativeSink) == 0)
					this.sink = nativeSink;
			}
			if (this.sink != null) {
				NativeMethods.pb___RetainCountIncrement((int*)(((byte*)this.sink) + 24));
				this.sinkImp = new albetecAudioSinkImp(this._system, this.sink);
			}
		}
		albetecAudioSinkImp audioSink = this.sinkImp;
		NativeMethods.pbMonitorLeave(this.monitor);
		return audioSink;
	}

	unsafe public override albetecAudioDeviceError getError() {
		checkDisposed(true);
		long error = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceError(this.device, &error));
		return NativeMethods.nativeAudioDeviceErrorToManagedType(error);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public override Boolean isEnded() {
		checkDisposed(true);
		int ended = 0;
		albetecSystemImp.checkError(NativeMethods.albetecNativeAudioDeviceEnd(this.device, &ended));
		return ended != 0;
	}

	unsafe public override void setEndedNotification(albetecOnAudioDeviceEnded ntf, Object context) {
		checkDisposed(true);
		NativeMethods.pbMonitorEnter(this.monitor);
		this.cbAudioDeviceEnded = ntf;
		this.contextAudioDeviceEnded = context;
		NativeMethods.pbMonitorLeave(this.monitor);
	}

	/// <summary>
	/// An example of the format: device id "abc" at 16000 gives "albetecAudioDevice: abc ( 16000
	/// )".
	/// </summary>
	public override String ToString() {
		return "albetecAudioDevice: " + _deviceId + " ( " + _samplerate + " )";
	}

	/// <summary>
	/// Returns true without consulting any system once _system is null. Otherwise it forwards the
	/// check to the owning system.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal Boolean checkDisposed(Boolean doThrow) {
		if (this._system == null) {
			if (doThrow)
				throw new Exception("albetecAudioDevice instance already disposed!");
			return true;
		}
		return ((albetecSystemImp)this._system).checkDisposed(doThrow);
	}

	/// <summary>
	/// The callback and its context are copied under the monitor, then the callback is invoked
	/// after the monitor is released. This keeps the lock free during user code, so a handler can
	/// call back into this device; it also means the pair read is consistent, though a handler set
	/// just after the copy is not called.
	/// </summary>
	unsafe internal void pushEnded() {
		NativeMethods.pbMonitorEnter(this.monitor);
		albetecOnAudioDeviceEnded notification = this.cbAudioDeviceEnded;
		Object context = this.contextAudioDeviceEnded;
		NativeMethods.pbMonitorLeave(this.monitor);

		if (notification != null) {
			notification(this, context);
		}
	}

	/// <summary>
	/// Explicit dispose runs FinalizeInstance; the finalizer path runs only TlsDispose. The base is
	/// always called in finally.
	/// </summary>
	protected override void Dispose(Boolean disposing) {
		try {
			if (disposing) {
				// Do this in the protected method for the object such that it can
				// be overriden by inheriting objects using the "new modifier"
				FinalizeInstance();
			}
			else {
				// Do also in this method, for inheriting classes that have unmanaged
				// refs to delete
				TlsDispose();
			}
		}
		finally {
			// if we call finalize() (not Dispose()) we only cleanup unmanaged references
			base.Dispose(disposing);
		}
	}
	#endregion

	#region Private members

	Object contextAudioDeviceEnded;
	albetecOnAudioDeviceEnded cbAudioDeviceEnded;

	/// <summary>
	/// This lock guards cbAudioDeviceEnded and contextAudioDeviceEnded, which pushEnded reads
	/// together.
	/// </summary>
	unsafe private pb___sort_PB_MONITOR* monitor;
	String _deviceId;
	Int64 _samplerate;

	private albetecSystem _system;

	/// <summary>
	/// Shared end of the three constructors: throws albetecAudioDeviceException with the error the
	/// engine reported, otherwise keeps the device (the one reference creation handed over) and
	/// registers it with the system, whose event loop then finds it for pushEnded.
	/// </summary>
	unsafe private void albetecAudioDeviceInit(albetecSystem system, String deviceId, long samplerate, long result, long error, albetec_native___sort_ALBETEC_NATIVE_AUDIO_DEVICE* nativeDevice) {
		albetecSystemImp.checkAudioDeviceError(result, error);
		this.device = nativeDevice;
		this.source = null;
		this.sink = null;
		this.sourceImp = null;
		this.sinkImp = null;
		this.monitor = NativeMethods.pbMonitorCreate();
		this.cbAudioDeviceEnded = null;
		this.contextAudioDeviceEnded = null;
		this._deviceId = deviceId;
		this._samplerate = samplerate;
		this._system = system;
		((albetecSystemImp)this._system).AddAudioDevice(this.device, this);
	}

	/// <summary>
	/// Explicit dispose: unregisters from the system (unless the system is already disposed),
	/// terminates the native device, disposes the source and sink wrappers and releases the native
	/// references. Streams made from the source or sink keep their own references. A second call
	/// does nothing.
	/// </summary>
	unsafe private void FinalizeInstance() {
		if (this.device == null)
			return;
		if (!((albetecSystemImp)this._system).checkDisposed(false))
			((albetecSystemImp)this._system).RemoveAudioDevice(this.device);
		NativeMethods.albetecNativeAudioDeviceTerminate(this.device);
		if (this.sourceImp != null) {
			this.sourceImp.Dispose();
			this.sourceImp = null;
		}
		if (this.sinkImp != null) {
			this.sinkImp.Dispose();
			this.sinkImp = null;
		}
		TlsDispose();
		this._system = null;
	}

	/// <summary>
	/// Finalizer path: releases the native references only.
	/// </summary>
	unsafe private void TlsDispose() {
		albetecSystemImp.releaseObject(this.source);
		this.source = null;
		albetecSystemImp.releaseObject(this.sink);
		this.sink = null;
		albetecSystemImp.releaseObject(this.device);
		this.device = null;
		albetecSystemImp.releaseObject(this.monitor);
		this.monitor = null;
	}

	#endregion


}
} // namespace albetec
