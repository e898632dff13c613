using System;

namespace albetec
{
/**
 * This class represents a call media statistics object.
 * @see albetecCall
 */
public abstract class albetecCallMediaStatistics : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecCallMediaStatistics() {
	}
	
	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// SuppressFinalize follows Dispose(true), so a failed release still leaves finalization in
		// place.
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
	 * Returns the number of received RTP packets.
	 * @return the number of received RTP packets
	 */
	public abstract long getRxPackets();

	/**
	 * Returns the number of lost RTP packets.
	 * @return the number of lost RTP packets
	 */
	public abstract long getRxLost();

	/**
	 * Returns the number of sent RTP packets.
	 * @return the number of sent RTP packets
	 */
	public abstract long getTxPackets();

	/**
	 * Returns the number of lost RTP packets.
	 * @return the number of lost RTP packets
	 */
	public abstract long getTxLost();
}
}
