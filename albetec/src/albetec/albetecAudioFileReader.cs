using System;
using System.Runtime.InteropServices;

namespace albetec
{
/**
 * This class represents an audio file reader. Used for playing audio.
 */
public abstract class albetecAudioFileReader : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecAudioFileReader() {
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
	 * Returns the albetecAudioSource belonging to the albetecAudioFileReader.
	 * @return audio source
	 */
	public abstract albetecAudioSource getAudioSource();

	/**
	 * Returns the channels in the reader.
	 * @return channels
	 * @see getSamplerate()
	 */
	public abstract long getChannels();

	/**
	 * Returns the samplerate of the reader.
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
	 * Returns the playback position in microseconds. Requires media to be flowing
	 * for time to be increased.
	 * @return playback position in microseconds
	 */
	public abstract long getPosition();

	/**
	 * Returns the audio file error.
	 * @return audio file error
	 */
	public abstract albetecAudioFileError getError();

	/**
	 * Returns @c true if the audio file reader has ended.
	 * @return @c true if ended
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean isEnded();

	/**
	 * Wait until the audio file reader ends. 
	 * @param timeout the timeout to wait in milliseconds
	 * @return @c true if audio file reader ended
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean waitEnded(long timeout);

	/**
	 * Register callback with audio file reader. Called by stack when the file reader
	 * finished playing the file.
	 * @param ntf a delegate to a albetecOnFileReaderEnded
	 * @param context an optional user supplied object
	 * @see isEnded()
	 */
	public abstract void setEndedNotification(albetecOnFileReaderEnded ntf, Object context);
}
}
