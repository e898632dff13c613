using System;

namespace albetec
{
/**
 * This class represents an audio sink. A call delivers the audio received
 * from the remote party to its sink, returned by albetecCall::getAudioSink().
 * @see albetecCall
 * @see albetecAudioDevice
 * @see albetecAudioFileWriter
 * @see albetecAudioFileReader
 */
public abstract class albetecAudioSink : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecAudioSink() {
	}

	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// Dispose(true) runs before SuppressFinalize, so a throwing release keeps the finalizer
		// registered as a second chance. albetecAudioSinkImp overrides the protected
		// Dispose(Boolean) and splits managed from unmanaged cleanup on the disposing flag.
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
	 * Returns the samplerate.
	 * @return the samplerate
	 */
	public abstract long getSamplerate();

	/**
	 * Returns the number of channels.
	 * @return the number of channels
	 */
	public abstract long getChannels();

	/**
	 * Returns the volume factor.
	 * @return volume factor [0.0 .. 1.0]
	 */
	public abstract double getVolumeFactor();

	/**
	 * Set volume factor for all channels.
	 *
	 * @param factor volume factor [0.0 .. 1.0], 0 is equal to quiet
	 */
	public abstract void setVolumeFactor(double factor);

	/**
	 * Get volumes.
	 *
	 * @param channelMask channels bit mask of the channels to get volume from
	 * @return volume factors or empty if no channels
	 * @see setVolumeFactor()
	 */
	public abstract double[] getVolumeFactors(long channelMask);

	/**
	 * Set volume factors.
	 *
	 * @param factors array with volume factors
	 * @param channelMask channels bit mask of the channels to apply volume to
	 * @see getVolumeFactor()
	 */
	public abstract void setVolumeFactors(double[] factors, long channelMask);

	/**
	 * Get peaks.
	 *
	 * @param channelMask channels bit mask of the channels to get peaks from
	 * @return peaks array
	 */
	public abstract double[] getPeaks(long channelMask);
}
}
