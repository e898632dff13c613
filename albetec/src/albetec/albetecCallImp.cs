/*
 * Wraps a native call and turns its engine events into managed callbacks. Three constructors make
 * outgoing calls, on a named or the default stack, or wrap an incoming call the engine hands over.
 * Each registers the call with the system, which routes events to the push… methods. Each push…
 * method copies its callback and context under the monitor and calls them outside it.
 * pushCallState also filters out backward state changes, records the state, and asserts the active
 * or terminated signal that waitActive and waitTerminated block on. Setting a notification flips
 * that event's bit in the listen mask sent to the engine. destroy and finalizeNative halt and
 * release the native call.
 */
using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecCallImp : albetecCall
    {
        /// <summary>
        /// One callback per event type, each paired with the context field below. All of them are
        /// read and written under the monitor.
        /// </summary>
        private albetecOnCallStateChanged cbCallStateChanged;
        private albetecOnCallRemoteIriChanged cbRemoteIriChanged;
        private albetecOnCallRemoteDisplayNameChanged cbRemoteDisplayNameChanged;
        private albetecOnCallDtmfReceived cbDtmfReceived;
        private albetecOnCallSipInfoReceived cbSipInfoReceived;
        private albetecOnCallHoldStateChanged cbHoldStateChanged;
        private albetecOnCallMediaChange cbMediaChange;
        private albetecOnCallRedirection cbRedirection;
        private object contextCallStateChanged;
        private object contextRemoteIriChanged;
        private object contextRemoteDisplayNameChanged;
        private object contextDtmfReceived;
        private object contextSipInfoReceived;
        private object contextHoldStateChanged;
        private object contextRedirection;
        private object contextMediaChange;
        /// <summary>
        /// The last state accepted by pushCallState; it starts at Idle.
        /// </summary>
        private albetecCallCallState callState;
        /// <summary>
        /// Fixed by the constructor: Outgoing for the two creating constructors, Incoming for the
        /// one that wraps an engine call.
        /// </summary>
        private albetecCallDirection direction;
        /// <summary>
        /// Made on first getAudioSource and getAudioSink, and disposed by destroy.
        /// </summary>
        private albetecAudioSourceImp sourceImp;
        private albetecAudioSinkImp sinkImp;
        /// <summary>
        /// Asserted when pushCallState accepts Terminated; waitTerminated waits on it, and
        /// waitActive polls it.
        /// </summary>
        private unsafe pb___sort_PB_SIGNAL* terminatedSignal;
        /// <summary>
        /// Asserted when pushCallState accepts Active; waitActive waits on it.
        /// </summary>
        private unsafe pb___sort_PB_SIGNAL* activeSignal;
        /// <summary>
        /// The native call. It is null between albetecCallInit and the constructor's assignment,
        /// and again after finalizeNative.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_CALL* nativeCall;
        /// <summary>
        /// Guards the callbacks, the contexts, callState, listenMask and the lazy audio wrappers.
        /// </summary>
        private unsafe pb___sort_PB_MONITOR* monitor;
        /// <summary>
        /// One bit per event type. The constructors set only bit 2, giving 4, and setListenBit sets
        /// or clears bits 3 to 9.
        /// </summary>
        private long listenMask;
    
        private string _stack;
        /// <summary>
        /// Set for incoming calls at construction and by a successful establish; used only by
        /// ToString.
        /// </summary>
        private string _remoteIri;
        private albetecSystem _system;
    
        public override String ToString()
        {
            // For example, an outgoing active call on stack "s" to "sip:a" gives "albetecCall:
            // Outgoing/Active ( s: ->sip:a )". With no remote IRI, the text ends in "-> )".
            if (_remoteIri != null) {
                return "albetecCall: " + direction.ToString() + "/" + callState.ToString() + " ( " + _stack + ": ->" + _remoteIri + " )";                
            }
            return "albetecCall: " + direction.ToString() + "/" + callState.ToString() + " ( " + _stack + ": -> )";
        }
        
    
        public override albetecCallCallState getCallState()
        {
            if (_system == null) {
                throw new Exception("albetecCall instance already disposed!");
            }
            ((albetecSystemImp)_system).checkDisposed(true);
            // An incoming call that has had no state event yet reports Establishing rather than
            // Idle.
            if (direction == albetecCallDirection.Incoming && callState == albetecCallCallState.Idle) {
                return albetecCallCallState.Establishing;
            }
            return callState;
        }
        
        public override albetecCallDirection getCallDirection()
        {
            if (_system == null) {
                throw new Exception("albetecCall instance already disposed!");
            }
            ((albetecSystemImp)_system).checkDisposed(true);
            return direction;
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            // A null _system means destroyed; otherwise the system's state decides, so a disposed
            // system makes every call method throw.
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecCall instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        unsafe internal void pushCallState(long callState) {
            // The comparison and update of callState happen under the monitor, so two concurrent
            // pushes cannot both pass the filter for the same state.
            NativeMethods.pbMonitorEnter(monitor);
            // The native state number is mapped first, so the comparisons below use managed enum
            // values.
            albetecCallCallState newCallState = NativeMethods.nativeCallStateToManagedCallState(callState);
            // A repeated state is dropped without running the callback or asserting a signal.
            if (this.callState == newCallState) {
                NativeMethods.pbMonitorLeave(monitor);
                return;
            }
            // Discards stale or backward updates: while the current state is Active (3) a new
            // Idle, Establishing or Ringing is dropped, while Terminating (4) also Active, while
            // Terminated (5) also Terminating, while Ringing (2) Idle or Establishing, and while
            // Establishing (1) Idle. Every early return must leave the monitor.
            if (((this.callState == albetecCallCallState.Active) && ((newCallState == albetecCallCallState.Idle) || (newCallState == albetecCallCallState.Establishing) || (newCallState == albetecCallCallState.Ringing))) || ((this.callState == albetecCallCallState.Terminating) && ((newCallState == albetecCallCallState.Idle) || (newCallState == albetecCallCallState.Establishing) || (newCallState == albetecCallCallState.Ringing) || (newCallState == albetecCallCallState.Active))) || ((this.callState == albetecCallCallState.Terminated) && ((newCallState == albetecCallCallState.Idle) || (newCallState == albetecCallCallState.Establishing) || (newCallState == albetecCallCallState.Ringing) || (newCallState == albetecCallCallState.Active) || (newCallState == albetecCallCallState.Terminating))) || ((this.callState == albetecCallCallState.Ringing) && ((newCallState == albetecCallCallState.Idle) || (newCallState == albetecCallCallState.Establishing))) || ((this.callState == albetecCallCallState.Establishing) && (newCallState == albetecCallCallState.Idle))) {
                NativeMethods.pbMonitorLeave(monitor);
                return;
            }
            // For example, Ringing followed by Active passes the filter: callState becomes Active,
            // the callback runs, and the active signal is asserted. A later Ringing would then be
            // dropped.
            this.callState = newCallState;
            // The state is set before the callback runs, so getCallState inside the callback
            // already returns the new state.
            albetecOnCallStateChanged tempCbCallStateChanged = cbCallStateChanged;
            object tempContextCallStateChanged = contextCallStateChanged;
            // The monitor is left before the callback, so the callback can call methods that take
            // it, such as the set…Notification methods.
            NativeMethods.pbMonitorLeave(monitor);
            pb___sort_PB_SIGNAL * tempActiveSignal;
            // Each signal is retained into a local, so a callback that disposes the call cannot
            // free a signal before the assert below.
            if (activeSignal != null) {
                NativeMethods.pb___RetainCountIncrement((int*) (((byte*) activeSignal) + 24));
                tempActiveSignal = activeSignal;
            }
            else {
                tempActiveSignal = null;
            }
            pb___sort_PB_SIGNAL * tempTerminatedSignal;
            if (terminatedSignal != null) {
                NativeMethods.pb___RetainCountIncrement((int*) (((byte*) terminatedSignal) + 24));
                tempTerminatedSignal = terminatedSignal;
            }
            else {
                tempTerminatedSignal = null;
            }
            // The callback receives the mapped state, not the raw native number.
            if (tempCbCallStateChanged != null) {
                tempCbCallStateChanged(this, newCallState, tempContextCallStateChanged);
            }
            // Only Active and Terminated assert a signal; every other accepted state just runs the
            // callback.
            if (newCallState == albetecCallCallState.Active) {
                NativeMethods.pbSignalAssert(tempActiveSignal);
            }
            else if (newCallState == albetecCallCallState.Terminated) {
                NativeMethods.pbSignalAssert(tempTerminatedSignal);
            }
            // Drops the local references. When the call was disposed during the callback these are
            // the last ones, so the signals are freed here.
            if (tempTerminatedSignal != null && NativeMethods.pb___RetainCountDecrement((int*) (((byte*) tempTerminatedSignal) + 24)) == 0) {
                NativeMethods.pb___ObjFree((pb___sort_PB_OBJ *) tempTerminatedSignal);
            }
            if (tempActiveSignal != null && NativeMethods.pb___RetainCountDecrement((int*) (((byte*) tempActiveSignal) + 24)) == 0) {
                NativeMethods.pb___ObjFree((pb___sort_PB_OBJ *) tempActiveSignal);
            }
        }
    
        unsafe internal void pushRemoteIriChanged(pb___sort_PB_STRING * iri) {
            NativeMethods.pbMonitorEnter(monitor);
            // Same pattern in every push… method: copy callback and context under the monitor,
            // then call outside it with the native value converted to managed.
            albetecOnCallRemoteIriChanged tempCbRemoteIriChanged = cbRemoteIriChanged;
            object tempContextRemoteIriChanged = contextRemoteIriChanged;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbRemoteIriChanged != null) {
                // The IRI is converted only when a callback is set.
                tempCbRemoteIriChanged(this, NativeMethods.nativeStringToManagedString(iri), tempContextRemoteIriChanged);
            }
        }
    
        unsafe internal void pushRemoteDisplayChanged(pb___sort_PB_STRING * display) {
            NativeMethods.pbMonitorEnter(monitor);
            albetecOnCallRemoteDisplayNameChanged tempCbRemoteDisplayNameChanged = cbRemoteDisplayNameChanged;
            object tempContextRemoteDisplayNameChanged = contextRemoteDisplayNameChanged;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbRemoteDisplayNameChanged != null) {
                tempCbRemoteDisplayNameChanged(this, NativeMethods.nativeStringToManagedString(display), tempContextRemoteDisplayNameChanged);
            }
        }
    
        unsafe internal void pushDTMFReceived(pb___sort_PB_STRING * dtmf) {
            NativeMethods.pbMonitorEnter(monitor);
            albetecOnCallDtmfReceived tempCbDtmfReceived = cbDtmfReceived;
            object tempContextDtmfReceived = contextDtmfReceived;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbDtmfReceived != null) {
                tempCbDtmfReceived(this, NativeMethods.nativeStringToManagedString(dtmf), tempContextDtmfReceived);
            }
        }
    
        unsafe internal void pushSipInfoReceived(pb___sort_PB_STRING * mimeType, pb___sort_PB_BUFFER * buffer) {
            NativeMethods.pbMonitorEnter(monitor);
            albetecOnCallSipInfoReceived tempCbSipInfoReceived = cbSipInfoReceived;
            byte[] byteBuff;
            object tempContextSipInfoReceived = contextSipInfoReceived;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbSipInfoReceived != null) {
                // The native buffer is copied into a managed array only when a callback will
                // receive it.
                byteBuff = NativeMethods.nativeBufferToManagedByteArray(buffer);
                tempCbSipInfoReceived(this, NativeMethods.nativeStringToManagedString(mimeType), byteBuff, tempContextSipInfoReceived);
            }
        }
        
        unsafe internal void pushHoldState(int held) {
            NativeMethods.pbMonitorEnter(monitor);
            albetecOnCallHoldStateChanged tempCbHoldStateChanged = cbHoldStateChanged;
            object tempContextHoldStateChanged = contextHoldStateChanged;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbHoldStateChanged != null) {
                // Any nonzero held value reports true.
                if (held != 0) {
                    tempCbHoldStateChanged(this, true, tempContextHoldStateChanged);
                }
                else {
                    tempCbHoldStateChanged(this, false, tempContextHoldStateChanged);
                }
            }
        }
        unsafe internal void pushRedirection(pb___sort_PB_STRING * iri, long count) {
            NativeMethods.pbMonitorEnter(monitor);
            albetecOnCallRedirection tempCbRedirection = cbRedirection;
            object tempContextRedirection = contextRedirection;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbRedirection != null) {
                // count is passed through as the engine gives it.
                tempCbRedirection(this, NativeMethods.nativeStringToManagedString(iri), count, tempContextRedirection);
            }
        }
        
        unsafe internal void pushMediaChange(long rxCodec, long rxChannels, long rxSamplerate, long txCodec, long txChannels, long txSamplerate) {
            // Both setups are built before the monitor is taken, whether or not a callback is set.
            // The setup constructor takes samplerate before channels.
            albetecCallMediaSetupImp mediaSetupRx = new albetecCallMediaSetupImp(NativeMethods.nativeAudioCodecToManagedType(rxCodec), rxSamplerate, rxChannels);
            albetecCallMediaSetupImp mediaSetupTx = new albetecCallMediaSetupImp(NativeMethods.nativeAudioCodecToManagedType(txCodec), txSamplerate, txChannels);
            NativeMethods.pbMonitorEnter(monitor);
            albetecOnCallMediaChange tempCbMediaChange = cbMediaChange;
            object tempContextMediaChange = contextMediaChange;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbMediaChange != null) {
                tempCbMediaChange(this, mediaSetupRx, mediaSetupTx, tempContextMediaChange);
            }
        }
    
    
        /// <summary>
        /// Outgoing call on the named stack.
        /// </summary>
        unsafe public albetecCallImp(albetecSystem system, String stack)
        {
            // Creates the signals and the monitor first, so they exist even when the native create
            // below throws.
            albetecCallInit(albetecCallDirection.Outgoing);
            _system = system;
            _stack = stack;
            albetec_native___sort_ALBETEC_NATIVE_CALL* call = null;
            pb___sort_PB_STRING* nativeStack = NativeMethods.managedStringToNativeString(stack);
            // The stack name goes across as a native string and is released before the result
            // check, so it is freed on failure too.
            long result = NativeMethods.albetecNative___CallCreateWithStack(nativeStack, &call);
            albetecSystemImp.releaseObject(nativeStack);
            albetecSystemImp.checkError(result);
            nativeCall = call;
            ((albetecSystemImp)system).AddCall(nativeCall, this);
            // 1 << 2 is 4: only the call state bit, which the state-based waits depend on.
            listenMask = 1 << 2;
            // The mask is sent to the engine after registration with the system.
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallSetListenMask(nativeCall, listenMask));
        }

        /// <summary>
        /// Outgoing call on the default stack; the stack name is read back from the engine.
        /// </summary>
        unsafe public albetecCallImp(albetecSystem system)
        {
            // Direction and signals are set up before the native call is created.
            albetecCallInit(albetecCallDirection.Outgoing);
            _system = system;
            albetec_native___sort_ALBETEC_NATIVE_CALL* call = null;
            albetecSystemImp.checkError(NativeMethods.albetecNative___CallCreate(&call));
            nativeCall = call;
            pb___sort_PB_STRING* nativeStack = null;
            // The engine picks the stack, so the name is read back afterwards for getStack and
            // ToString.
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallStack(nativeCall, &nativeStack));
            _stack = albetecSystemImp.takeString(nativeStack);
            ((albetecSystemImp)system).AddCall(nativeCall, this);
            listenMask = 1 << 2;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallSetListenMask(nativeCall, listenMask));
        }

        /// <summary>
        /// Incoming call from the engine. Takes over the one reference the caller hands in.
        /// </summary>
        unsafe public albetecCallImp(albetecSystem system, albetec_native___sort_ALBETEC_NATIVE_CALL* nativeCall)
        {
            // Incoming direction makes getCallState report Establishing until a state event
            // arrives.
            albetecCallInit(albetecCallDirection.Incoming);
            _system = system;
            this.nativeCall = nativeCall;
            pb___sort_PB_STRING* nativeIri = null;
            // The remote IRI is known at once for an incoming call, so it is read here for
            // ToString.
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallRemoteIri(nativeCall, &nativeIri));
            _remoteIri = albetecSystemImp.takeString(nativeIri);
            pb___sort_PB_STRING* nativeStack = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallStack(nativeCall, &nativeStack));
            _stack = albetecSystemImp.takeString(nativeStack);
            ((albetecSystemImp)system).AddCall(nativeCall, this);
            // Incoming calls start with the same mask, 4, as outgoing ones.
            listenMask = 1 << 2;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallSetListenMask(nativeCall, listenMask));
        }

        /// <summary>
        /// Sets or clears the listen mask bit of a call event type and passes the mask to the
        /// engine. Called with the monitor held.
        /// </summary>
        unsafe private long setListenBit(int eventType, bool listen) {
            if (listen) {
                // For example, with the mask at 4, setting bit 3 gives 4 | 8 = 12, and clearing it
                // again gives 12 & ~8 = 4.
                listenMask |= (1L << eventType);
            }
            else {
                listenMask &= ~(1L << eventType);
            }
            // The whole mask is resent each time, and the result is returned so the caller can
            // check it after leaving the monitor.
            return NativeMethods.albetecNativeCallSetListenMask(nativeCall, listenMask);
        }

        unsafe public override void addInviteHeader(String name, String contentLine)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeName = NativeMethods.managedStringToNativeString(name);
            pb___sort_PB_STRING* nativeContentLine = NativeMethods.managedStringToNativeString(contentLine);
            // Both strings are released before checkError, so they are freed whether or not the
            // header was added.
            long result = NativeMethods.albetecNativeCallAddInviteHeader(nativeCall, nativeName, nativeContentLine);
            albetecSystemImp.releaseObject(nativeName);
            albetecSystemImp.releaseObject(nativeContentLine);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void establish(String destIri, String registration)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeDestIri = NativeMethods.managedStringToNativeString(destIri);
            pb___sort_PB_STRING* nativeRegistration = NativeMethods.managedStringToNativeString(registration);
            // The registration string is passed as given; the one-argument overload passes "".
            long result = NativeMethods.albetecNativeCallEstablish(nativeCall, nativeDestIri, nativeRegistration);
            albetecSystemImp.releaseObject(nativeDestIri);
            albetecSystemImp.releaseObject(nativeRegistration);
            albetecSystemImp.checkError(result);
            // Recorded only after checkError has passed, so a failed establish leaves the previous
            // remote IRI in place.
            _remoteIri = destIri;
        }

        public override void establish(String destIri)
        {
            // An empty registration string is passed in place of a named one.
            establish(destIri, "");
        }

        unsafe public override void terminate()
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallTerminate(nativeCall));
        }

        unsafe public override void terminateWithReason(long statusCode, String ReasonPhrase, long q850CauseValue, String q850CauseText)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeReasonPhrase = NativeMethods.managedStringToNativeString(ReasonPhrase);
            pb___sort_PB_STRING* nativeCauseText = NativeMethods.managedStringToNativeString(q850CauseText);
            // statusCode and q850CauseValue pass through unchanged; the two texts are converted
            // and then released before the check.
            long result = NativeMethods.albetecNativeCallTerminateWithReason(nativeCall, statusCode, nativeReasonPhrase, q850CauseValue, nativeCauseText);
            albetecSystemImp.releaseObject(nativeReasonPhrase);
            albetecSystemImp.releaseObject(nativeCauseText);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void accept()
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallAccept(nativeCall));
        }

        unsafe public override void refer(String destinationIri)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeDestinationIri = NativeMethods.managedStringToNativeString(destinationIri);
            long result = NativeMethods.albetecNativeCallReferToIri(nativeCall, nativeDestinationIri);
            albetecSystemImp.releaseObject(nativeDestinationIri);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void refer(albetecCall otherCall)
        {
            checkDisposed(true);
            // The other call must be an albetecCallImp, since its native call is read through the
            // cast.
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallRefer(nativeCall, ((albetecCallImp)otherCall).nativeCall));
        }

        unsafe public override void redirect(String destinationIri)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeDestinationIri = NativeMethods.managedStringToNativeString(destinationIri);
            long result = NativeMethods.albetecNativeCallRedirect(nativeCall, nativeDestinationIri);
            albetecSystemImp.releaseObject(nativeDestinationIri);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setRinging()
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallSetRinging(nativeCall));
        }

        unsafe public override void setPrivacy()
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallSetPrivacy(nativeCall));
        }

        unsafe public override long getRedirectionCount()
        {
            checkDisposed(true);
            long count = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallRedirectionCount(nativeCall, &count));
            return count;
        }

        /// <summary>
        /// An answer outside 200-299 throws albetecExceptionReason with the answer's status code
        /// and reason phrase.
        /// </summary>
        unsafe public override void sendSipInfo(String mimeType, byte[] data)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeMimeType = NativeMethods.managedStringToNativeString(mimeType);
            pb___sort_PB_BUFFER* nativeBuffer;
            // fixed pins data while its bytes are copied into a new native buffer; the pin ends
            // with the block.
            fixed (byte* bytes = data) {
                nativeBuffer = NativeMethods.pbBufferCreateFromBytesCopy(bytes, data.Length);
            }
            long statusCode = 0;
            pb___sort_PB_STRING* nativeReasonPhrase = null;
            // The engine fills in the answer's status code and reason phrase.
            long result = NativeMethods.albetecNativeCallSendInfo2(nativeCall, nativeMimeType, nativeBuffer, &statusCode, &nativeReasonPhrase);
            albetecSystemImp.releaseObject(nativeMimeType);
            albetecSystemImp.releaseObject(nativeBuffer);
            // A failed send throws here, before the status code is looked at.
            albetecSystemImp.checkError(result);
            String reasonPhrase = albetecSystemImp.takeString(nativeReasonPhrase);
            // For example, 200 returns normally, while 486 throws albetecExceptionReason(486,
            // phrase).
            if (statusCode < 200 || statusCode > 299) {
                throw new albetecExceptionReason(statusCode, reasonPhrase);
            }
        }

        unsafe public override void sendDtmf(String dtmf)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeDtmf = NativeMethods.managedStringToNativeString(dtmf);
            long result = NativeMethods.albetecNativeCallSendDtmf(nativeCall, nativeDtmf);
            albetecSystemImp.releaseObject(nativeDtmf);
            albetecSystemImp.checkError(result);
        }

        unsafe public override long getTerminationStatusCode()
        {
            checkDisposed(true);
            long statusCode = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallTerminationStatusCode(nativeCall, &statusCode));
            return statusCode;
        }

        unsafe public override String getTerminationReasonPhrase()
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeReasonPhrase = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallTerminationReasonPhrase(nativeCall, &nativeReasonPhrase));
            return albetecSystemImp.takeString(nativeReasonPhrase);
        }

        unsafe public override long getTerminationQ850CauseValue()
        {
            checkDisposed(true);
            long causeValue = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallTerminationQ850CauseValue(nativeCall, &causeValue));
            return causeValue;
        }

        unsafe public override String getTerminationQ850CauseText()
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeCauseText = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallTerminationQ850CauseText(nativeCall, &nativeCauseText));
            return albetecSystemImp.takeString(nativeCauseText);
        }

        unsafe public override String getTerminationRedirectionIri()
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeRedirectionIri = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallTerminationRedirectionIri(nativeCall, &nativeRedirectionIri));
            return albetecSystemImp.takeString(nativeRedirectionIri);
        }

        /// <summary>
        /// The native locations 0-3 are the enum's numbers.
        /// </summary>
        unsafe public override albetecCallTerminationLocation getTerminationLocation()
        {
            checkDisposed(true);
            long location = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallTerminationLocation(nativeCall, &location));
            // The cast does not check the range.
            return (albetecCallTerminationLocation)location;
        }

        /// <summary>
        /// The call state bit of the listen mask stays set whatever the callback, since
        /// waitActive and waitTerminated rest on the state events.
        /// </summary>
        unsafe public override void setCallStateChangedNotification(albetecOnCallStateChanged ntf, Object context)
        {
            checkDisposed(true);
            // Unlike the other setters, this one leaves the listen mask untouched.
            NativeMethods.pbMonitorEnter(monitor);
            cbCallStateChanged = ntf;
            contextCallStateChanged = context;
            NativeMethods.pbMonitorLeave(monitor);
        }

        unsafe public override void setRemoteIriChangedNotification(albetecOnCallRemoteIriChanged ntf, Object context)
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            cbRemoteIriChanged = ntf;
            contextRemoteIriChanged = context;
            // Bit 3 is set when a callback is given and cleared for null, so the engine only sends
            // IRI events someone listens to.
            long result = setListenBit(3, ntf != null);
            NativeMethods.pbMonitorLeave(monitor);
            // The engine's result is checked after the monitor has been left, so a throw never
            // leaves it held.
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setRemoteDisplayNameChangedNotification(albetecOnCallRemoteDisplayNameChanged ntf, Object context)
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            cbRemoteDisplayNameChanged = ntf;
            contextRemoteDisplayNameChanged = context;
            // Bit 4 follows whether a display name callback is set.
            long result = setListenBit(4, ntf != null);
            NativeMethods.pbMonitorLeave(monitor);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setDtmfReceivedNotification(albetecOnCallDtmfReceived ntf, Object context)
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            cbDtmfReceived = ntf;
            contextDtmfReceived = context;
            // Bit 5 follows whether a DTMF callback is set.
            long result = setListenBit(5, ntf != null);
            NativeMethods.pbMonitorLeave(monitor);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setSipInfoReceivedNotification(albetecOnCallSipInfoReceived ntf, Object context)
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            cbSipInfoReceived = ntf;
            contextSipInfoReceived = context;
            // Bit 6 follows whether a SIP INFO callback is set.
            long result = setListenBit(6, ntf != null);
            NativeMethods.pbMonitorLeave(monitor);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setHoldStateChangedNotification(albetecOnCallHoldStateChanged ntf, Object context)
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            cbHoldStateChanged = ntf;
            contextHoldStateChanged = context;
            // Bit 7 follows whether a hold state callback is set.
            long result = setListenBit(7, ntf != null);
            NativeMethods.pbMonitorLeave(monitor);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setRedirectionNotification(albetecOnCallRedirection ntf, Object context)
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            cbRedirection = ntf;
            contextRedirection = context;
            // Bit 8 follows whether a redirection callback is set.
            long result = setListenBit(8, ntf != null);
            NativeMethods.pbMonitorLeave(monitor);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setMediaChangeNotification(albetecOnCallMediaChange ntf, Object context)
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            cbMediaChange = ntf;
            contextMediaChange = context;
            // Bit 9 follows whether a media change callback is set.
            long result = setListenBit(9, ntf != null);
            NativeMethods.pbMonitorLeave(monitor);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setLocalIri(String localIri)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeLocalIri = NativeMethods.managedStringToNativeString(localIri);
            // The string is released before the check, so it is freed on failure too.
            long result = NativeMethods.albetecNativeCallSetLocalIri(nativeCall, nativeLocalIri);
            albetecSystemImp.releaseObject(nativeLocalIri);
            albetecSystemImp.checkError(result);
        }

        unsafe public override void setLocalDisplayName(String localDisplayName)
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeLocalDisplayName = NativeMethods.managedStringToNativeString(localDisplayName);
            long result = NativeMethods.albetecNativeCallSetLocalDisplayName(nativeCall, nativeLocalDisplayName);
            albetecSystemImp.releaseObject(nativeLocalDisplayName);
            albetecSystemImp.checkError(result);
        }

        unsafe public override String getLocalIri()
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeLocalIri = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallLocalIri(nativeCall, &nativeLocalIri));
            return albetecSystemImp.takeString(nativeLocalIri);
        }

        unsafe public override String getLocalDisplayName()
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeLocalDisplayName = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallLocalDisplayName(nativeCall, &nativeLocalDisplayName));
            return albetecSystemImp.takeString(nativeLocalDisplayName);
        }

        unsafe public override String getRemoteIri()
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeRemoteIri = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallRemoteIri(nativeCall, &nativeRemoteIri));
            // Read from the engine each time; this can differ from the cached _remoteIri that
            // ToString uses.
            return albetecSystemImp.takeString(nativeRemoteIri);
        }

        unsafe public override String getRemoteDisplayName()
        {
            checkDisposed(true);
            pb___sort_PB_STRING* nativeRemoteDisplayName = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallRemoteDisplayName(nativeCall, &nativeRemoteDisplayName));
            return albetecSystemImp.takeString(nativeRemoteDisplayName);
        }

        public override String getStack()
        {
            checkDisposed(true);
            // Cached at construction, so the engine is not asked again.
            return _stack;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public override bool getHoldState()
        {
            checkDisposed(true);
            int held = 0;
            // Any nonzero held value reports true.
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallMediaHeld(nativeCall, &held));
            return held != 0;
        }

        unsafe public override albetecCallMediaStatistics getMediaStatistics()
        {
            checkDisposed(true);
            long rxPackets = 0;
            long rxLost = 0;
            long txPackets = 0;
            long txLost = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallMediaStatistics(nativeCall, &rxPackets, &rxLost, &txPackets, &txLost));
            // A snapshot: the returned object keeps these four counts and does not change
            // afterwards.
            return new albetecCallMediaStatisticsImp(rxPackets, rxLost, txPackets, txLost);
        }

        unsafe public override void initAudioSourceSamplerate(long samplerate)
        {
            checkDisposed(true);
            // The init… calls only forward the values to the engine.
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallInitAudioSourceSamplerate(nativeCall, samplerate));
        }

        unsafe public override void initAudioSourceChannels(long channelCount)
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallInitAudioSourceChannels(nativeCall, channelCount));
        }

        unsafe public override void initAudioSinkSamplerate(long samplerate)
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallInitAudioSinkSamplerate(nativeCall, samplerate));
        }

        unsafe public override void initAudioSinkChannels(long channelCount)
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeCallInitAudioSinkChannels(nativeCall, channelCount));
        }

        /// <summary>
        /// Made once under the monitor; later calls return the same source.
        /// </summary>
        unsafe public override albetecAudioSource getAudioSource()
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            // The native source goes straight into the wrapper with no extra retain; the wrapper
            // is the only holder of this reference.
            if (sourceImp == null) {
                albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source = null;
                long result = NativeMethods.albetecNativeCallAudioSource(nativeCall, &source);
                // The monitor is left before checkError throws, because there is no try/finally
                // here.
                if (result != 0) {
                    NativeMethods.pbMonitorLeave(monitor);
                    albetecSystemImp.checkError(result);
                }
                sourceImp = new albetecAudioSourceImp(_system, source);
            }
            // Copied before the monitor is left, so the value returned is the one seen under it.
            albetecAudioSourceImp tempSourceImp = sourceImp;
            NativeMethods.pbMonitorLeave(monitor);
            return tempSourceImp;
        }

        /// <summary>
        /// Made once under the monitor; later calls return the same sink.
        /// </summary>
        unsafe public override albetecAudioSink getAudioSink()
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            if (sinkImp == null) {
                albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink = null;
                // The sink follows the same one-time creation and monitor handling as the source.
                long result = NativeMethods.albetecNativeCallAudioSink(nativeCall, &sink);
                if (result != 0) {
                    NativeMethods.pbMonitorLeave(monitor);
                    albetecSystemImp.checkError(result);
                }
                sinkImp = new albetecAudioSinkImp(_system, sink);
            }
            albetecAudioSinkImp tempSinkImp = sinkImp;
            NativeMethods.pbMonitorLeave(monitor);
            return tempSinkImp;
        }

        /// <summary>
        /// False at once for a terminated call; otherwise waits for the active signal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public override bool waitActive(long timeout)
        {
            checkDisposed(true);
            // Checks the terminated signal with a zero timeout before waiting on the active one.
            if (NativeMethods.pbSignalWaitTimed(terminatedSignal, 0) != 0) {
                return false;
            }
            return NativeMethods.pbSignalWaitTimed(activeSignal, timeout) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public override bool waitTerminated(long timeout)
        {
            checkDisposed(true);
            // True only if Terminated was accepted by pushCallState within the timeout.
            return NativeMethods.pbSignalWaitTimed(terminatedSignal, timeout) != 0;
        }
    
        private void deinit() {
        }
    
        unsafe private void albetecCallInit(albetecCallDirection direction) {
            this.direction = direction;         
            // Both signals and the monitor are created for every call, even when the native create
            // fails afterwards.
            terminatedSignal = NativeMethods.pbSignalCreate();
            activeSignal = NativeMethods.pbSignalCreate();
            monitor = NativeMethods.pbMonitorCreate();
            nativeCall = null;
            callState = albetecCallCallState.Idle;
            cbCallStateChanged = null;
            cbDtmfReceived = null;
            cbRemoteDisplayNameChanged = null;
            cbRemoteIriChanged = null;
            cbSipInfoReceived = null;
            cbHoldStateChanged = null;
            contextCallStateChanged = null;
            contextDtmfReceived = null;
            contextRemoteDisplayNameChanged = null;
            contextRemoteIriChanged = null;
            contextSipInfoReceived = null;
            contextHoldStateChanged = null;
            sourceImp = null;
            sinkImp = null;
            // The constructors raise this to 4 once the native call exists.
            listenMask = 0;
        }

        /// <summary>
        /// Explicit disposal: leaves the system, drops the notifications, halts and releases the
        /// native call, disposes the source and sink and releases the signals and the monitor.
        /// Safe inside a call state callback, since pushCallState holds its own references to the
        /// signals and does not touch the monitor after the callback.
        /// </summary>
        unsafe private void destroy() {
            // _system is null after a first destroy, so the call is removed from the system only
            // once.
            if (_system != null) {
                ((albetecSystemImp)_system).RemoveCall(nativeCall);
            }
            // Clearing the callbacks under the monitor means any later push… finds null and runs
            // nothing.
            if (monitor != null) {
                NativeMethods.pbMonitorEnter(monitor);
                cbCallStateChanged = null;
                cbRemoteIriChanged = null;
                cbRemoteDisplayNameChanged = null;
                cbDtmfReceived = null;
                cbSipInfoReceived = null;
                cbHoldStateChanged = null;
                cbRedirection = null;
                cbMediaChange = null;
                contextCallStateChanged = null;
                contextRemoteIriChanged = null;
                contextRemoteDisplayNameChanged = null;
                contextDtmfReceived = null;
                contextSipInfoReceived = null;
                contextHoldStateChanged = null;
                contextRedirection = null;
                contextMediaChange = null;
                NativeMethods.pbMonitorLeave(monitor);
            }
            // Disposing the wrappers drops the references they hold on the native source and sink.
            if (sourceImp != null) {
                sourceImp.Dispose();
                sourceImp = null;
            }
            if (sinkImp != null) {
                sinkImp.Dispose();
                sinkImp = null;
            }
            // Halts and releases the native call, then the signals and monitor.
            finalizeNative();
            // Cleared last, so checkDisposed throws for every later call.
            _system = null;
        }

        /// <summary>
        /// Finalizer path: halts and releases the native call and releases the signals and the
        /// monitor, touching no managed object.
        /// </summary>
        unsafe private void finalizeNative() {
            // The native call is halted before its reference is released, and only when it exists.
            if (nativeCall != null) {
                NativeMethods.albetecNativeCallHalt(nativeCall);
                albetecSystemImp.releaseObject(nativeCall);
                nativeCall = null;
            }
            // Any push… still running holds its own retained signal references, which
            // pushCallState drops itself.
            albetecSystemImp.releaseObject(activeSignal);
            activeSignal = null;
            albetecSystemImp.releaseObject(terminatedSignal);
            terminatedSignal = null;
            albetecSystemImp.releaseObject(monitor);
            monitor = null;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // base.Dispose runs in the finally even if destroy throws.
            if (disposing) {
                try {
                    destroy();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // The finalizer path touches only native handles, since the wrappers and system
                // may already be finalized.
                try {
                    finalizeNative();
                }
                finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
