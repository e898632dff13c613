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
		if (direction == albetecAudioDeviceDirection.IN) {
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
		if (direction == albetecAudioDeviceDirection.IN) {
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
	unsafe private ALBETEC_NATIVE.PB_MONITOR* monitor;
	unsafe private ALBETEC_NATIVE.PB_SIGNAL* abortSignal;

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

	#endregion

	#region Public (overriden) methods

	override public String getWrapperVersion() {
		if (disposed)
			throw new Exception("albetecSystem instance already disposed!");
		// The wrapper version string ends in a literal NUL character, so the returned String is
		// one character longer than the visible text.
		return "2.5.8.0\0";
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

		ALBETEC_NATIVE.albetecNativeSystemSystemAbort(0);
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
	unsafe internal void RemoveCall(ALBETEC_NATIVE.ALBETEC_NATIVE_CALL* nativeCall) {
		// The containment check makes removal idempotent, so a handle that is missing or was
		// already removed is ignored. pbMonitorLeave is not in a finally block, so an exception
		// between Enter and Leave would leave the monitor held.
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeCall;
		if (callDict.ContainsKey(key)) {
			callDict.Remove(key);
		}
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddCall(ALBETEC_NATIVE.ALBETEC_NATIVE_CALL* nativeCall, albetecCall call) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeCall;
		// Dictionary.Add throws on a duplicate key, so registering the same native call twice
		// fails. Because the throw comes before pbMonitorLeave, the monitor is then left held.
		callDict.Add(key, call);
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveFileReader(ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_FILE_READER* nativeReader) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeReader;
		// A reader that is missing or was already removed is skipped, so calling this twice is
		// harmless.
		if (fileReaderDict.ContainsKey(key)) {
			fileReaderDict.Remove(key);
		}
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddFileReader(ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_FILE_READER* nativeReader, albetecAudioFileReader reader) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeReader;
		// Add throws if the native reader is already registered, and that throw skips the monitor
		// release.
		fileReaderDict.Add(key, reader);
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveFileWriter(ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_FILE_WRITER* nativeWriter) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeWriter;
		// Removal is idempotent for writers that are missing or were already removed.
		if (fileWriterDict.ContainsKey(key)) {
			fileWriterDict.Remove(key);
		}
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor); 
	}

	unsafe internal void AddFileWriter(ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_FILE_WRITER* nativeWriter, albetecAudioFileWriter writer) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeWriter;
		// A duplicate native writer handle makes Add throw before pbMonitorLeave is reached.
		fileWriterDict.Add(key, writer);
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveAudioDevice(ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_DEVICE* nativeAudioDevice) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		// Removal is idempotent: a device that is missing or was already removed is ignored.
		if (audioDeviceDict.ContainsKey(key)) {
			audioDeviceDict.Remove(key);
		}
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddAudioDevice(ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_DEVICE* nativeAudioDevice, albetecAudioDevice device) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		// A duplicate device handle makes Add throw while the monitor is still held.
		audioDeviceDict.Add(key, device);
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveBdsoundAudioDevice(ALBETEC_NATIVE.ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* nativeAudioDevice) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		if (bdsoundAudioDeviceDict.ContainsKey(key)) {
			bdsoundAudioDeviceDict.Remove(key);
		}
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void AddBdsoundAudioDevice(ALBETEC_NATIVE.ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* nativeAudioDevice, albetecBdsoundAudioDevice device) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeAudioDevice;
		// Add throws on a duplicate handle before pbMonitorLeave runs, so the monitor stays held.
		bdsoundAudioDeviceDict.Add(key, device);
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	unsafe internal void RemoveConfig(ALBETEC_NATIVE.ALBETEC_NATIVE_CONFIGURATION* nativeConfig) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeConfig;
		if (configurationDict.ContainsKey(key)) {
			configurationDict.Remove(key);
		}
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	/// <summary>
	/// A duplicate configuration handle makes Add throw with the monitor still held.
	/// </summary>
	unsafe internal void AddConfig(ALBETEC_NATIVE.ALBETEC_NATIVE_CONFIGURATION* nativeConfig, albetecConfiguration config) {
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		IntPtr key = (IntPtr)nativeConfig;
		configurationDict.Add(key, config);
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);
	}

	#endregion

}

partial class albetecAudioSourceImp : albetecAudioSource
{
	#region Internal members

	unsafe internal ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_SOURCE* source;

	#endregion

	#region Public (overriden) methods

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

	#endregion
}

partial class albetecAudioSinkImp : albetecAudioSink
{

	#region Internal members

	unsafe internal ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_SINK* sink;

	#endregion

	#region Public (overriden) methods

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

	#endregion

}

partial class albetecAudioDeviceImp : albetecAudioDevice
{

	#region Internal members

	unsafe internal ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_DEVICE* device;
	unsafe internal ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_SOURCE* source;
	unsafe internal ALBETEC_NATIVE.ALBETEC_NATIVE_AUDIO_SINK* sink;


	albetecAudioSourceImp sourceImp;
	albetecAudioSinkImp sinkImp;

	#endregion


	#region Public (overriden) methods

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
		ALBETEC_NATIVE.pbMonitorEnter(this.monitor);
		albetecOnAudioDeviceEnded notification = this.cbAudioDeviceEnded;
		Object context = this.contextAudioDeviceEnded;
		ALBETEC_NATIVE.pbMonitorLeave(this.monitor);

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
	unsafe private ALBETEC_NATIVE.PB_MONITOR* monitor;
	String _deviceId;
	Int64 _samplerate;

	private albetecSystem _system;

	#endregion


}
} // namespace albetec
