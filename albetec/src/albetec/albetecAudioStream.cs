using System;

namespace albetec
{
/**
 * This class represents an audio stream. A call delivers media through an object which
 * this class is the parent class of.
 * @see albetecCall
 * @see albetecOnSystemIncomingCall
 */
public abstract class albetecAudioStream : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecAudioStream() {
	}
	
	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// The order matters: Dispose(true) runs first, and the finalizer is suppressed only once
		// that call has returned without throwing.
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
	 * Get number of dropped frames.
	 * @return number of dropped frames
	 */
	public abstract long getDroppedFrames();

	/**
	 * Get max frames buffered.
	 * @return max frames buffered
	 */
	public abstract long getMaxFramesBuffered();
}
}
