using System;
using System.Runtime.InteropServices;

namespace albetec
{
/**
 * This class represents a sip call.
 * @see albetecSystem
 */
public abstract class albetecCall : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecCall() {
	}

	/**
	 * Explicital destructor invocation.
	 */
	public void Dispose() {
		// Dispose(true) runs before SuppressFinalize, so an exception thrown while releasing
		// leaves the finalizer registered and it still runs later with disposing false. Subclasses
		// put their cleanup in the protected Dispose(Boolean) override; this public method is not
		// virtual, so every caller goes through the same sequence.
		Dispose(true);
		// Shut down garbage collector since we have called Dispose() manually
		GC.SuppressFinalize(this);
	}

	/**
	 * Releases the resources held by the instance.
	 */
	protected virtual void Dispose(Boolean disposing) {
	}
	
	/***************************************************
	 * 
	 * Add sip invitation header for outbound call
	 * 
	 ***************************************************/
	public abstract void addInviteHeader(String name, String contentLine);

	/**
	 * Initiates a call.
	 *
	 * @param destIri the IRI of the callee e.g. sip:user@domain
	 * @param registration name of the SIP stack instance to use for sending the INVITE. If empty, any available
	 */
	public abstract void establish(String destIri, String registration);

	/**
	 * Initiates a call using any registration.
	 *
	 * @param destIri the IRI of the callee e.g. sip:user@domain
	 */
	public abstract void establish(String destIri);

	/**
	 * Terminates a call.
	 */
	public abstract void terminate();
	/**
	 * Terminates a call, using a specified custom SIP status code, reason phrase and Q850 cause. 
	 *
	 * @param statusCode SIP status code to be set when terminating the call - should be in range 400-600 when the call 
	 *					 is in direction albetecCallDirection::INCOMING and 600-700 when call is in direction albetecCallDirection::OUTGOING
	 * @param reasonPhrase   SIP reason phrase to be set when terminating the call
	 * @param q850CauseValue Q850 cause value to be set when terminating the call
	 * @param q850CauseText Q850 cause text to be set when terminating the call
	 */
	public abstract void terminateWithReason(long statusCode, String ReasonPhrase, long q850CauseValue, String q850CauseText);
	/**
	 * Accepts an incoming call.
	 * albetecOnSystemIncomingCall must be set for the call to be accepted.
	 */
	public abstract void accept();
	/**
	 * Sends an unattended REFER to a remote or local destination.
	 *
	 * @param destinationIri the callee IRI e.g. sip:user@domain
	 */
	public abstract void refer(String destinationIri);
	/**
	 * Sends an unattended REFER to a remote or local call.
	 * A call transfer robot will be started internally if it does not already exist.
	 *
	 * @param otherCall other call to which the callee is to be referred.
	 */
	public abstract void refer(albetecCall otherCall);
	/**
	 * Send response code 302 - Moved temporarily. Redirects the caller to the destinationIri.
	 * albetecOnSystemIncomingCall must be set for the call to be redirected.
	 *
	 * @param destinationIri the IRI of the call we are redirected to e.g. sip:user@domain
	 */
	public abstract void redirect(String destinationIri);
	/**
	 * Send response code 180 - Ringing
	 */
	public abstract void setRinging();
	/**
	 * Send privacy flag Privacy: rd;True
	 */
	public abstract void setPrivacy();
	/**
	 * Returns the number of times the call has been redirected. 
	 * For internal use only.
	 * 
	 * @return redirection count
	 * @see setRedirectionNotification()
	 */
	public abstract long getRedirectionCount();

	/**
	 * Sends a SIP INFO message.
	 *
	 * @param mimeType the MIME type of the message e.g application/dtmf
	 * @param data the message content
	 */
	public abstract void sendSipInfo(String mimeType, byte[] data);
	/**
	 * Sends a SIP INFO message with simplified DTMF functionality.
	 *
	 * @param dtmf a dtmf event to send
	 * @see setDtmfReceivedNotification()
	 */
	public abstract void sendDtmf(String dtmf);
	/**
	 * Returns the SIP termination status code of the call. If the call has never been established
	 * or terminated the status code is 0.
	 * Attention! In case of call transfer the status code is set on replaced call object.
	 * 
	 * @return SIP status code
	 * @see getTerminationQ850CauseValue()
	 */
	public abstract long getTerminationStatusCode();
	/**
	 * Returns the SIP termination reason phrase of the call. If the call has never been established
	 * or terminated the status code is 0.
	 * 
	 * @return SIP reason phrase
	 * @see getTerminationQ850CauseText()
	 */
	public abstract String getTerminationReasonPhrase();

	/**
	 * Returns the Q850 cause value of the call. If the call has never been established
	 * or terminated the value 0 is returned. A -1 value indicates that the cause is not present.
	 *
	 * @return Q850 cause value.
	 * @see getTerminationStatusCode()
	 */
	public abstract long getTerminationQ850CauseValue();

	/**
	 * Returns the Q850 cause text of the call. If the call has never been established
	 * or terminated an empty string is returned. A zero value indicates that the cause is not present.
	 *
	 * @return Q850 cause text.
	 * @see getTerminationReasonPhrase()
	 */
	public abstract String getTerminationQ850CauseText();

	/**
	 * Returns the SIP termination redirection iri of the call. If the call has never been established
	 * or terminated a non-302 reason the empty string is returned.
	 * Attention! In case of call transfer the redirection iri is set on replaced call object.
	 *
	 * @return redirection iri.
	 * @see getTerminationStatusCode()
	 */
	public abstract String getTerminationRedirectionIri();
	/**
	 * Returns the termination location of the call.
	 * Attention! In case of call transfer the termination location is set on replaced call object.
	 *
	 * @return call termination location
	 * @see getTerminationStatusCode()
	 */
	public abstract albetecCallTerminationLocation getTerminationLocation();

	/**
	 * Set callback for the call. Called by stack when the call state changes.
	 *
	 * @param ntf a delegate to a albetecCallStateChanged
	 * @param context an optional user supplied object
	 */
	public abstract void setCallStateChangedNotification(albetecOnCallStateChanged ntf, Object context);
	/**
	 * Set callback for the call. Called by stack when the call remote iri changes.
	 *
	 * @param ntf a delegate to a albetecOnCallRemoteIriChanged
	 * @param context an optional user supplied object
	 */
	public abstract void setRemoteIriChangedNotification(albetecOnCallRemoteIriChanged ntf, Object context);
	/**
	 * Set callback for the call. Called by stack when the call remote display name changes.
	 *
	 * @param ntf a delegate to a albetecOnCallRemoteDisplayNameChanged
	 * @param context an optional user supplied object
	 */
	public abstract void setRemoteDisplayNameChangedNotification(albetecOnCallRemoteDisplayNameChanged ntf, Object context);
	/**
	 * Set callback for the call. Called by stack when the call receives a sip info message.
	 *
	 * @param ntf a delegate to a albetecOnCallDtmfReceived
	 * @param context an optional user supplied object
	 */
	public abstract void setDtmfReceivedNotification(albetecOnCallDtmfReceived ntf, Object context);
	/**
	 * Set callback for the call. Called by stack when the call receives a sip info message.
	 *
	 * @param ntf a delegate to a albetecOnCallSipInfoReceived
	 * @param context an optional user supplied object
	 */
	public abstract void setSipInfoReceivedNotification(albetecOnCallSipInfoReceived ntf, Object context);
	/**
	 * Set callback for the call. Called by stack when the call is put/taken on hold.
	 *
	 * @param ntf a delegate to a albetecOnCallHoldStateChanged
	 * @param context an optional user supplied object
	 */
	public abstract void setHoldStateChangedNotification(albetecOnCallHoldStateChanged ntf, Object context);
	/**
	 * Set callback for the call. Called by stack when the call is redirected.
	 * A new call is generated and supplied as a parameter to the delegate invocation.
	 * Using accept() on the incoming call from the delegate will accept the call.
	 * Using setLocalDisplayName(null) and setLocalIri(null) on the incoming call
	 * from a delegate will inherit the name and iri from the redirecting call.
	 *
	 * @param ntf a delegate to a albetecOnCallRedirection
	 * @param context an optional user supplied object
	 */
	public abstract void setRedirectionNotification(albetecOnCallRedirection ntf, Object context);
	/**
	 * Set callback for the call. Called when media changes on the call. For internal use only.
	 *
	 * @param ntf a delegate to a albetecOnCallMediaChange
	 * @param context an optional user supplied object
	 */
	public abstract void setMediaChangeNotification(albetecOnCallMediaChange ntf, Object context);

	/**
	 * Set the local IRI of the call
	 * @param localIri the iri. E.g. sip:user@domain
	 */
	public abstract void setLocalIri(String localIri);
	/**
	 * Set the local name of the call
	 * @param localDisplayName the name
	 */
	public abstract void setLocalDisplayName(String localDisplayName);
	/**
	 * Get the local IRI of the call
	 * @return Local IRI
	 */
	public abstract String getLocalIri();
	/**
	 * Get the local name of the call
	 * @return Local name
	 */
	public abstract String getLocalDisplayName();
	/**
	 * Get the remote IRI of the call
	 * @return Remote IRI
	 */
	public abstract String getRemoteIri();
	/**
	 * Get the remote name of the call
	 * @return Remote name
	 */
	public abstract String getRemoteDisplayName();
	/**
	 * Get the SIP stack that delivered/is to deliver the call.
	 * @return SIP stack of the call
	 */
	public abstract String getStack();
	/**
	 * Get the hold state of the call
	 * @return @c true if the call is on hold
	 * @see setHoldStateChangedNotification()
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract bool getHoldState();
	/**
	 * Get the current call state of the call
	 * @return Call state
	 */
	public abstract albetecCallCallState getCallState();
	/**
	 * Get the call direction of the call
	 * @return Direction
	 */
	public abstract albetecCallDirection getCallDirection();

	/**
	 * Get media statistics
	 * @return Media statistics object
	 */
	public abstract albetecCallMediaStatistics getMediaStatistics();

	/**
	 * Sets the audio source sample rate. Must be called before getAudioSource()
	 */
	public abstract void initAudioSourceSamplerate(long samplerate);

	/**
	 * Sets the audio source channel count. Must be called before getAudioSource()
	 */
	public abstract void initAudioSourceChannels(long channelCount);

	/**
	 * Sets the audio sink sample rate. Must be called before getAudioSink()
	 */
	public abstract void initAudioSinkSamplerate(long samplerate);

	/**
	 * Sets the audio sink channel count. Must be called before getAudioSink()
	 */
	public abstract void initAudioSinkChannels(long channelCount);

	/**
	 * Returns the albetecAudioSource that owns the audio data sent to the remote party.
	 * @return audio source, or null on error
	 */
	public abstract albetecAudioSource getAudioSource();

	/**
	 * Returns the albetecAudioSink that owns the audio data received from the remote party.
	 * @return audio sink, or null on error
	 */
	public abstract albetecAudioSink getAudioSink();

	/**
	 * Wait for call to become active i.e. media to start flowing.
	 * @param timeout the time to wait in milliseconds.
	 * @return true if call is active, false if timed out or terminated
	 * @see waitTerminated()
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract bool waitActive(long timeout);

	/**
	 * Wait for call to become terminated.
	 * @param timeout the time to wait in milliseconds.
	 * @return true if call is terminated, false if timedout out
	 * @see waitActive()
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract bool waitTerminated(long timeout);
}
}
