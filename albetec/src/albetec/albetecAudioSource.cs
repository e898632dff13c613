using System;

namespace albetec
{
/**
 * This class represents an audio source. A call sends the audio of its
 * source, returned by albetecCall::getAudioSource(), to the remote party.
 * @see albetecCall
 * @see albetecAudioDevice
 * @see albetecAudioFileWriter
 * @see albetecAudioFileReader
 */
public abstract class albetecAudioSource : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecAudioSource() {
	}

	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// Dispose(true) runs first and SuppressFinalize only after it returns, so a release that
		// throws still leaves the finalizer in place. albetecAudioSourceImp overrides the
		// protected Dispose(Boolean) to tell an explicit call (disposing true) from finalization
		// (disposing false).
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
	 * Returns the sample rate.
	 * @return the sample rate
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
