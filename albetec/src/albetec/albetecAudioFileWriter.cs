using System;
using System.Runtime.InteropServices;

namespace albetec
{
/**
 * This class represents an audio file writer. Used for recording audio from calls.
 * @see albetecCall
 */
public abstract class albetecAudioFileWriter : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecAudioFileWriter() {
	}

	/**
	* Explicital destructor invocation
	*/
	public void Dispose() {
		// Dispose(true) runs before SuppressFinalize, so the finalizer is cancelled only once the
		// release has actually succeeded.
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
	 * Returns the albetecAudioSink belonging to the albetecAudioFileWriter.
	 * @return audio sink
	 */
	public abstract albetecAudioSink getAudioSink();

	/**
	 * Returns the channels in the writer.
	 * @return channels
	 * @see getSamplerate()
	 */
	public abstract long getChannels();

	/**
	 * Returns the samplerate of the writer.
	 * @return samplerate
	 * @see getChannels()
	 */
	public abstract long getSamplerate();

	/**
	 * Returns the file type.
	 * @return file type
	 */
	public abstract albetecAudioFileType getFileType();

	/**
	 * Returns the recorded duration in microseconds. Requires media to be flowing
	 * for time to be increased.
	 * @return duration in microseconds
	 */
	public abstract long getDuration();

	/**
	 * Returns the audio file error.
	 * @return audio file error
	 */
	public abstract albetecAudioFileError getError();

	/**
	 * Returns @c true if the audio file writer has ended.
	 * @return @c true if ended
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean isEnded();

	/**
	 * Wait until the audio file writer ends. 
	 * @param timeout the timeout to wait in milliseconds
	 * @return @c true if audio file writer ended
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean waitEnded(long timeout);

	/**
	 * Register callback with audio file writer. Called by stack when the file writer
	 * finished writing the file.
	 * @param ntf a delegate to a albetecOnFileWriterEnded
	 * @param context an optional user supplied object
	 * @see isEnded()
	 */
	public abstract void setEndedNotification(albetecOnFileWriterEnded ntf, Object context);
}
}
