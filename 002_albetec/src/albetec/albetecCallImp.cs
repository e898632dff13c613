using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecCallImp : albetecCall
    {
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
        private albetecCallCallState callState;
        private albetecCallDirection direction;
        private albetecAudioSourceImp sourceImp;
        private albetecAudioSinkImp sinkImp;
        private unsafe pb___sort_PB_SIGNAL* terminatedSignal;
        private unsafe pb___sort_PB_SIGNAL* activeSignal;
        private unsafe albetec_native___sort_ALBETEC_NATIVE_CALL* nativeCall;
        private unsafe pb___sort_PB_MONITOR* monitor;
        private long listenMask;
    
        private string _stack;
        private string _remoteIri;
        private albetecSystem _system;
    
        public override String ToString()
        {
            if (_remoteIri != null) {
                return "albetecCall: " + direction.ToString() + "/" + callState.ToString() + " ( " + _stack + ": ->" + _remoteIri + " )";                
            }
            return "albetecCall: " + direction.ToString() + "/" + callState.ToString() + " ( " + _stack + ": -> )";
        }
        
    
        /// <summary>
        /// An incoming call still in Idle is reported as Establishing, so callers never see Idle
        /// for an incoming call.
        /// </summary>
        public override albetecCallCallState getCallState()
        {
            if (_system == null) {
                throw new Exception("albetecCall instance already disposed!");
            }
            ((albetecSystemImp)_system).checkDisposed(true);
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
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecCall instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        /// <summary>
        /// Applies a native state change at most once. Repeats and moves back to an earlier state
        /// are dropped, as worked out below.
        /// </summary>
        unsafe internal void pushCallState(long callState) {
            Module1.pbMonitorEnter(monitor);
            albetecCallCallState xCallState = Module1.toAscaCallCallState(callState);
            if (this.callState == xCallState) {
                Module1.pbMonitorLeave(monitor);
                return;
            }
            // Discards stale or backward updates: the native value 3 is ignored while the current
            // state is Idle, Establishing or Ringing, 4 also while it is Active, 5 also while it
            // is Terminating, 2 while Idle or Establishing, and 1 while Idle. Every early return
            // must leave the monitor.
            if (((callState == 3) && ((xCallState == albetecCallCallState.Idle) || (xCallState == albetecCallCallState.Establishing) || (xCallState == albetecCallCallState.Ringing))) || ((callState == 4) && ((xCallState == albetecCallCallState.Idle) || (xCallState == albetecCallCallState.Establishing) || (xCallState == albetecCallCallState.Ringing) || (xCallState == albetecCallCallState.Active))) || ((callState == 5) && ((xCallState == albetecCallCallState.Idle) || (xCallState == albetecCallCallState.Establishing) || (xCallState == albetecCallCallState.Ringing) || (xCallState == albetecCallCallState.Active) || (xCallState == albetecCallCallState.Terminating))) || ((callState == 2) && ((xCallState == albetecCallCallState.Idle) || (xCallState == albetecCallCallState.Establishing))) || ((callState == 1) && (xCallState == albetecCallCallState.Idle))) {
                Module1.pbMonitorLeave(monitor);
                return;
            }
            // State and callback are captured under one lock, so the callback receives exactly the
            // state that was stored.
            this.callState = xCallState;
            albetecOnCallStateChanged tempCbCallStateChanged = cbCallStateChanged;
            object tempContextCallStateChanged = contextCallStateChanged;
            Module1.pbMonitorLeave(monitor);
            // Both signals are retained before the callback, so they outlive a dispose that
            // happens inside the handler.
            pb___sort_PB_SIGNAL * tempActiveSignal;
            pb___sort_PB_SIGNAL * ep = activeSignal;
            if (ep != null) {
                Module1.pb___RetainCountIncrement((int*) (((byte*) ep) + 24));
                tempActiveSignal = (pb___sort_PB_SIGNAL *) activeSignal;
            }
            else {
                tempActiveSignal = null;
            }
            pb___sort_PB_SIGNAL * tempTerminatedSignal;
            pb___sort_PB_SIGNAL * ep2 = terminatedSignal;
            if (ep2 != null) {
                Module1.pb___RetainCountIncrement((int*) (((byte*) ep2) + 24));
                tempTerminatedSignal = (pb___sort_PB_SIGNAL *) terminatedSignal;
            }
            else {
                tempTerminatedSignal = null;
            }
            if (tempCbCallStateChanged != null) {
                tempCbCallStateChanged(this, xCallState, tempContextCallStateChanged);
            }
            // Active and Terminated each wake their own signal, after the callback has run.
            if (xCallState == albetecCallCallState.Active) {
                Module1.pbSignalAssert(tempActiveSignal);
            }
            else if (xCallState == albetecCallCallState.Terminated) {
                Module1.pbSignalAssert(tempTerminatedSignal);
            }
            // Releases the references taken above, in any order; each is freed only when its count
            // reaches zero.
            if (tempTerminatedSignal != null && Module1.pb___RetainCountDecrement((int*) (((byte*) tempTerminatedSignal) + 24)) == 0) {
                Module1.pb___ObjFree((pb___sort_PB_OBJ *) tempTerminatedSignal);
            }
            if (tempActiveSignal != null && Module1.pb___RetainCountDecrement((int*) (((byte*) tempActiveSignal) + 24)) == 0) {
                Module1.pb___ObjFree((pb___sort_PB_OBJ *) tempActiveSignal);
            }
        }
    
        unsafe internal void pushRemoteIriChanged(pb___sort_PB_STRING * iri) {
            Module1.pbMonitorEnter(monitor);
            albetecOnCallRemoteIriChanged tempCbRemoteIriChanged = cbRemoteIriChanged;
            object tempContextRemoteIriChanged = contextRemoteIriChanged;
            Module1.pbMonitorLeave(monitor);
            if (tempCbRemoteIriChanged != null) {
                tempCbRemoteIriChanged(this, Module1.convertPbStringToString(iri), tempContextRemoteIriChanged);
            }
        }
    
        unsafe internal void pushRemoteDisplayChanged(pb___sort_PB_STRING * display) {
            Module1.pbMonitorEnter(monitor);
            albetecOnCallRemoteDisplayNameChanged tempCbRemoteDisplayNameChanged = cbRemoteDisplayNameChanged;
            object tempContextRemoteDisplayNameChanged = contextRemoteDisplayNameChanged;
            Module1.pbMonitorLeave(monitor);
            if (tempCbRemoteDisplayNameChanged != null) {
                tempCbRemoteDisplayNameChanged(this, Module1.convertPbStringToString(display), tempContextRemoteDisplayNameChanged);
            }
        }
    
        unsafe internal void pushDTMFReceived(pb___sort_PB_STRING * dtmf) {
            Module1.pbMonitorEnter(monitor);
            albetecOnCallDtmfReceived tempCbDtmfReceived = cbDtmfReceived;
            object tempContextDtmfReceived = contextDtmfReceived;
            Module1.pbMonitorLeave(monitor);
            if (tempCbDtmfReceived != null) {
                tempCbDtmfReceived(this, Module1.convertPbStringToString(dtmf), tempContextDtmfReceived);
            }
        }
    
        /// <summary>
        /// The buffer is converted only when a handler is registered, which avoids copying data
        /// nobody will read.
        /// </summary>
        unsafe internal void pushSipInfoReceived(pb___sort_PB_STRING * mimeType, pb___sort_PB_BUFFER * buffer) {
            Module1.pbMonitorEnter(monitor);
            albetecOnCallSipInfoReceived tempCbSipInfoReceived = cbSipInfoReceived;
            byte[] byteBuff;
            object tempContextSipInfoReceived = contextSipInfoReceived;
            Module1.pbMonitorLeave(monitor);
            if (tempCbSipInfoReceived != null) {
                byteBuff = Module1.convertPbBufferToByteBuff(buffer);
                tempCbSipInfoReceived(this, Module1.convertPbStringToString(mimeType), byteBuff, tempContextSipInfoReceived);
            }
        }
        
        /// <summary>
        /// Any nonzero native value counts as held.
        /// </summary>
        unsafe internal void pushHoldState(int held) {
            Module1.pbMonitorEnter(monitor);
            albetecOnCallHoldStateChanged tempCbHoldStateChanged = cbHoldStateChanged;
            object tempContextHoldStateChanged = contextHoldStateChanged;
            Module1.pbMonitorLeave(monitor);
            if (tempCbHoldStateChanged != null) {
                if (held != 0) {
                    tempCbHoldStateChanged(this, true, tempContextHoldStateChanged);
                }
                else {
                    tempCbHoldStateChanged(this, false, tempContextHoldStateChanged);
                }
            }
        }
        unsafe internal void pushRedirection(pb___sort_PB_STRING * iri, long count) {
            Module1.pbMonitorEnter(monitor);
            albetecOnCallRedirection tempCbRedirection = cbRedirection;
            object tempContextRedirection = contextRedirection;
            Module1.pbMonitorLeave(monitor);
            if (tempCbRedirection != null) {
                tempCbRedirection(this, Module1.convertPbStringToString(iri), count, tempContextRedirection);
            }
        }
        
        /// <summary>
        /// Setup objects are built before the lock so the monitor is held only for the snapshot.
        /// </summary>
        unsafe internal void pushMediaChange(long rxCodec, long rxChannels, long rxSamplerate, long txCodec, long txChannels, long txSamplerate) {
            albetecCallMediaSetupImp mediaSetupRx = new albetecCallMediaSetupImp(Module1.toAscaAudioCodec(rxCodec), rxSamplerate, rxChannels);
            albetecCallMediaSetupImp mediaSetupTx = new albetecCallMediaSetupImp(Module1.toAscaAudioCodec(txCodec), txSamplerate, txChannels);
            Module1.pbMonitorEnter(monitor);
            albetecOnCallMediaChange tempCbMediaChange = cbMediaChange;
            object tempContextMediaChange = contextMediaChange;
            Module1.pbMonitorLeave(monitor);
            if (tempCbMediaChange != null) {
                tempCbMediaChange(this, mediaSetupRx, mediaSetupTx, tempContextMediaChange);
            }
        }
    
    
        private void deinit() {
        }
    
        /// <summary>
        /// Creates both signals and the monitor before anything can push events, and starts in Idle
        /// with no callbacks.
        /// </summary>
        unsafe private void albetecCallInit(albetecCallDirection direction) {
            this.direction = direction;         
            {
                terminatedSignal = null;
                terminatedSignal = Module1.pbSignalCreate();
            }
            {
                activeSignal = null;
                activeSignal = Module1.pbSignalCreate();
            }
            {
                monitor = null;
                monitor = Module1.pbMonitorCreate();
            }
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
            listenMask = 0;
        }

        /// <summary>
        /// Explicit disposal destroys the call; the finalizer releases only native state.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    destroy();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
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
