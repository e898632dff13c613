using System;
using System.Runtime.InteropServices;


namespace albetec
{
/**
 * This class represents an abstraction of an audio device, which is either a physical speaker/microphone
 * on the system, or an endpoint exposed on the system, given by a single audio driver 
 * (e.g Wave/MME, DirectSound, WASAPI, ALSA, etc).
 *
 * For example, the MME API will have its own albetecAudioDeviceInfo 
 * for each physical speaker/microphone available. Which in case enables the ability 
 * to create an albetecAudioDevice using different APIs (MME and DirectSound).
 *
 * The application does not have to deal with backend specific albetecAudioDeviceInfo, 
 * since the framework fully takes care of this.
 *
 * @see albetecAudioDevice, albetecAudioDeviceApi, albetecAudioDeviceFramework, albetecAudioDeviceDirection 
 */
public abstract class albetecAudioDeviceInfo : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecAudioDeviceInfo() {
	}
	
	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// SuppressFinalize runs after Dispose(true), so a throwing release keeps the finalizer.
		// albetecAudioDeviceInfoImp's override does its managed cleanup only when disposing is
		// true.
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
	 * A unique deterministic identifier for the device. 
	 * The identifier stays persistent even if the hardware device is reinserted, 
	 * or the computer is rebooted. The device-id can be used to address additional 
	 * device specific configurations to the automatically detected default values browsable
	 * by getSamplerates(), getChannels(), etc. The OS based default configurations
	 * can be configured by the users in the control panel (assuming that the backend implements that).
	 *
     * @return device identifier
	 */
	public abstract String getId();

	/**
	 * Returns the API to use for this device.
	 *
	 * MME: Uses legacy Wave API. Uses sample conversion. Lowest performance.
	 * DS: Uses DirectSound API. Uses sample conversion. Average performance. 
	 * WASAPI: Uses WASAPI API ("Hi Def"). No sample conversion. Higher performance. Vista and above only.
	 * ALSA: Uses ALSA API.
	 *
	 * @return API
	 */
	public abstract albetecAudioDeviceApi getApi();

	/**
	 * Returns the framework to use for this device (only set when the 'application' 
	 * creates the device configuration through the APi).
	 * @return framework
	 */
	public abstract albetecAudioDeviceFramework getFramework();

	/**
	 * Returns the name of the device.
	 * @return device name
	 */
	public abstract String getName();

	/**
	 * Returns the number of channels for a given direction (input/out).
	 * An input device is typically a microphone, and the number of 
	 * channels will typically be 1 (Mono). Common Mono handsets, and other
	 * high end headsets with microphones will often assign 2 channels (stereo).
	 *
	 * An device output device is typically a loudspeaker(s), and the number of 
	 * channels will then typically be stereo, however advanced hardware based
	 * soundcards and equipment exists to e.g record 8 channels. 
	 * 
	 * Multi channel device support is outside of the scope of the albetecAudioDevice class.
	 *
	 * @param direction input or output direction
	 * @return number of channels in the given direction
	 */
	public abstract long getChannels(albetecAudioDeviceDirection direction);

	/**
	 * Returns the channels name at a specific index for a given direction (input/out).
	 *
	 * @param direction input or output direction
	 * @param index of the channel to get the name from
	 * @return channel name at index
	 */
	public abstract String getChannelName(albetecAudioDeviceDirection direction, long index);

	/**
	 * Returns the supported sample rates of the device.
	 *
	 * The sampling rate cannot be changed on an albetecAudioDevice once it has been created.
	 * If it is required to change the sample rate after creating an albetecAudioDevice,
	 * delete the albetecAudioDevice, and create a new one with the new sample rate.
	 *
	 * @return the supported samplerates 
	 */
	public abstract albetecSamplerates getSamplerates();

	/**
	 * Returns @c true if the backend supports channel mapping.
	 *
	 * @return @c true if channel map is supported
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean isChannelMapSupported();
}
} // namespace albetec
