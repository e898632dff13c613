using System;
using System.Runtime.InteropServices;


namespace albetec
{
/**
 * This class represents a general information purpose audio device, 
 * that interfaces directly to the given audio API.
 *
 * The class is responsible for creating the device with the supplied configuration, and managing it. 
 * The configuration is supplied through the albetecAudioDeviceInfo.
 * 
 * The API's provide two enpoints (input = receiving from remote endpoint, output = sending to remote endpoint), representing 
 * the physical speaker(s) and microphone(s) of the audio device.
 *
 * A single albetecAudioDevice thus represents the physical device, and is able to receive audio samples from 
 * a remote endpoint, and send audio samples to a remote endpoint.
 *	
 * Each albetecAudioDevice have:
 * - one albetecAudioSource (input samples from the remote endpoint) that can be retrieved with albetecAudioDevice::getAudioSource()
 * - one albetecAudioSink (output samples to the remote endpoint) that can be retrieved with albetecAudioDevice::getAudioSink()
 *
 * According to the audio standard interface, with the framework provided here, it is possible
 * to create an audio device for each direction (input, output). Typically in phone applications
 * users only need one device speaker/microphone.
 * 
 * When the audio device is assiged to a call, the application may terminate the call, and re-call the call with 
 * another or the same device. It is not possible to re-assign or change the device, once the device is created,
 * and an audio device may only be in one call at a time.
 *
 * @see getError() for error handling
 * @see albetecAudioDeviceInfo for configuration
 */
public abstract class albetecAudioDevice : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecAudioDevice() {
	}
	
	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// Dispose(true) runs before SuppressFinalize. albetecAudioDeviceImp's override calls
		// FinalizeInstance on an explicit dispose and TlsDispose when run from the finalizer.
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
	 * Returns the albetecAudioSource that feeds the audio device with audio 
	 * data, received from the remote endpoint for playback.
	 * 
	 * @return audio source, or null on error
	 * @see getError()
	 * @see getAudioSink()
	 */
	public abstract albetecAudioSource getAudioSource();

	/**
	 * Returns the albetecAudioSink that receives the audio device with audio 
	 * data, and sends to the remote endpoint for play.
	 * 
	 * @return audio sink, or null on error
	 * @see getError()
	 * @see getAudioSource()
	 */
	public abstract albetecAudioSink getAudioSink();

	/**
	 * Returns the albetecAudioDeviceError information about the error occured on the device.
	 *
	 * @return device error
	 */
	public abstract albetecAudioDeviceError getError();

	/**
	 * Check if device is ended (removed from call).
	 *
	 * @return @c true if ended
	 */	
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean isEnded();

	/**
	 * Register callback with device. Called by stack when device stops.
	 *
	 * @param ntf a delegate to a albetecOnAudioDeviceEnded
	 * @param context an optional user supplied object
	 */
	public abstract void setEndedNotification(albetecOnAudioDeviceEnded ntf, Object context);
}
} // namespace albetec
