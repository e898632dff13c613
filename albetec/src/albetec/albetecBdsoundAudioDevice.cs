using System;
using System.Runtime.InteropServices;

namespace albetec
{
/**
 * This class represents an audio device used for calls.
 * @see albetecCall
 * @see albetecAudioDeviceInfo
 */
public abstract class albetecBdsoundAudioDevice : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecBdsoundAudioDevice() {
	}
	
	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// SuppressFinalize is reached only after Dispose(true) returns normally. A derived class's
		// Dispose(Boolean) override must call base.Dispose so this chain completes.
		Dispose(true);
		// Shut down garbage collector since we have called Dispose() manually
		GC.SuppressFinalize(this);
	}

	/**
	 * Releases the resources held by the instance.
	 */
	protected virtual void Dispose(Boolean disposing) {
	}

	/**
	 * Returns the albetecAudioSource for the audio device. 
	 * @return audio source
	 * @see getAudioSink()
	 */
	public abstract albetecAudioSource getAudioSource();

	/**
	 * Returns the albetecAudioSink for the audio device. 
	 * @return audio sink
	 * @see getAudioSource()
	 */
	public abstract albetecAudioSink getAudioSink();

	/**
	 * Returns the albetecAudioDeviceError from the device.
	 * @see isEnded()
	 * @return audio device error
	 */
	public abstract albetecAudioDeviceError getError();

	/**
	 * Check if device is ended (removed from call).
	 * @return @c true if ended
	 * @see getError()
	 */	
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean isEnded();


	/**
	 * Get state of line echo cancellator. 
	 * @return @c true if enabled
	 * @see setLec()
	 * @see setLecAttenuation()
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean getLec();

	/**
	 * Enable/disable line echo cancellator.
	 *
	 * @param lec @c true to enable
	 * @see getLec()
	 * @see setLecAttenuation()
	 */
	public abstract void setLec(Boolean lec);

	/**
	 * Ge attenuation of line echo cancellator attenuation.
	 *
	 * @return attenuation
	 * @see setLecAttenuation()
	 */
	public abstract Single getLecAttenuation();

	/**
	 * Set attenuation of line echo cancellator.
	 *
	 * Not all stacks/platforms support setting in line echo cannel attenuation.
	 * If not supported zero is always returned by the getter.
	 *
	 * Valid attenuations are from and including 0 to 1, where 1 is full 
	 * attenuation, and 0 is no attenuation.
	 * @param attenuation the attenuation level
	 * @see setLec()
	 */
	public abstract void setLecAttenuation(Single attenuation);

	/**
	 * Get state of adaptive echo cancellator. 
	 * @return @c true if enabled
	 * @see setAec()
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean getAec();

	/**
	 * Enables/disables adaptive echo a cancellator. If enabled the 
	 * albetecBdsoundAudioDevice will configure itself to use the optimal
	 * performance/latency scheme available on the platform.
	 *
	 * @param aec @c true to enable
	 * @see getAec()
	 */
	public abstract void setAec(Boolean aec);

	/**
	 * Controls if device captures microphone input from physical microphone.
	 * @param mic @c true to capture input from mic
	 */
	public abstract void setMicControl(Boolean mic);

	/**
	 * Suspend given device from using any of the resource.
	 *
	 * The device releases any associated resources, which enables the system
	 * to use them elsewhere. It is then up to the application to resume the device
	 * using the resume() method, before the physical microphone and speaker is available to it.	
	 */	
	public abstract void suspend();

	/**
	 * Resume given device.
	 * @param diagnostics optional diagnostics information
	 */
	public abstract void resume(String diagnostics);

	/**
	 * Resume given device.
	 */
	public abstract void resume();

	/**
	 * Returns @c true if albetecBdsoundAudioDevice is suspended.
	 * @return @c true if device is suspended
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean isSuspended();

	/**
	 * Register callback with device. Called by stack when device ends.
	 * After receiving this callback, the device has already ended!
	 * @param ntf a delegate to a albetecOnBdsoundAudioDeviceEnded
	 * @param context an optional user supplied object
	 */
	 public abstract void setEndedNotification(albetecOnBdsoundAudioDeviceEnded ntf, Object context);
}
} // namespace albetec
