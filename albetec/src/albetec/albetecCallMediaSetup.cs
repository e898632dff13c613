using System;

namespace albetec
{
/**
 * This class represents a call media setup object.
 * @see albetecCall
 */
public abstract class albetecCallMediaSetup : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecCallMediaSetup() {
	}
	
	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// SuppressFinalize is reached only after Dispose(true) returns normally; a throwing
		// release keeps the finalizer.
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
	 * Returns the call media setup codec.
	 * @return the call media setup codec
	 */
	public abstract albetecAudioCodec getCodec();

	/**
	 * Returns the call media setup samplerate.
	 * @return the call media setup samplerate
	 */
	public abstract long getSamplerate();

	/**
	 * Returns the number of call mdia setup channels.
	 * @return the number of call media setup channels
	 */
	public abstract long getChannels();
}
}
