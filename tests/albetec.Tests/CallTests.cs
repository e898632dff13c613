/*
 * Drives calls through the engine and checks what the managed call objects report: an incoming
 * call with its remote events, an outgoing call from establish to a termination with reasons, a
 * redirected incoming call, the dropping of repeated and backward states, and use after dispose.
 * Engine-side events are injected by Stub functions on a native call handle, which
 * albetecStubTestIncomingCall returns or albetecStubTestLastCall fetches right after newCall. The
 * managed side sees these events through notifications set on the call, which the tests collect
 * under locks and poll with Stub.WaitFor. Tests that install an incoming-call notification clear
 * it in finally, so later tests on the shared system run with none set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace albetec.Tests
{
    /// <summary>
    /// Shares the "system" collection, so these tests run one after another with the audio and
    /// configuration tests on a single fixture.
    /// </summary>
    [Collection("system")]
    public class CallTests
    {
        readonly SystemFixture fx;

        public CallTests(SystemFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void AnIncomingCallAndItsEventsReachTheNotifications()
        {
            albetecCall incoming = null;
            object context = new object(), notifiedContext = null;
            List<string> events = new List<string>();
            // Every per-call notification is set inside the incoming callback, before the call
            // reaches the test thread through incoming, so no event injected afterwards can be
            // missed.
            fx.System.setIncomingCallNotification(SystemFixture.Stack, (sender, call, c) =>
            {
                // The context given to setIncomingCallNotification comes back as c, and
                // Assert.Same below checks that it is the same object.
                notifiedContext = c;
                call.setRemoteIriChangedNotification((s, iri, x) => { lock (events) events.Add("iri " + iri); }, null);
                call.setRemoteDisplayNameChangedNotification((s, name, x) => { lock (events) events.Add("name " + name); }, null);
                call.setDtmfReceivedNotification((s, dtmf, x) => { lock (events) events.Add("dtmf " + dtmf); }, null);
                call.setSipInfoReceivedNotification((s, mime, data, x) => { lock (events) events.Add("info " + mime + " " + Encoding.UTF8.GetString(data)); }, null);
                call.setHoldStateChangedNotification((s, held, x) => { lock (events) events.Add("held " + held); }, null);
                call.setRedirectionNotification((s, iri, count, x) => { lock (events) events.Add("redirection " + iri + " " + count); }, null);
                call.setMediaChangeNotification((s, rx, tx, x) => { lock (events) events.Add("media " + rx.getCodec() + " " + rx.getSamplerate() + " " + tx.getChannels()); }, null);
                incoming = call;
            }, context);
            try
            {
                // Returns the native handle that the Stub calls further down use to raise events
                // on this call.
                IntPtr native = Stub.albetecStubTestIncomingCall(SystemFixture.Stack, "sip:555@pbx.example", "Caller");
                Assert.True(Stub.WaitFor(() => incoming != null));
                Assert.Same(context, notifiedContext);
                Assert.Equal("sip:555@pbx.example", incoming.getRemoteIri());
                Assert.Equal("Caller", incoming.getRemoteDisplayName());
                Assert.Equal(SystemFixture.Stack, incoming.getStack());
                Assert.Equal(albetecCallDirection.Incoming, incoming.getCallDirection());
                // Idle as the engine has it, but never shown as Idle for an incoming call.
                Assert.Equal(albetecCallCallState.Establishing, incoming.getCallState());

                // Seven events, one for each notification set above; the expected list shows they
                // arrive in injection order, that hold value 1 becomes True, and that the media
                // change reports an rx codec of ALAW at 8000 Hz and 2 tx channels.
                Stub.albetecStubTestCallRemoteIri(native, "sip:556@pbx.example");
                Stub.albetecStubTestCallRemoteDisplayName(native, "Other");
                Stub.albetecStubTestCallDtmf(native, "5");
                byte[] data = Encoding.UTF8.GetBytes("hello");
                Stub.albetecStubTestCallSipInfo(native, "text/plain", data, data.Length);
                Stub.albetecStubTestCallHold(native, 1);
                Stub.albetecStubTestCallRedirection(native, "sip:600@pbx.example", 2);
                Stub.albetecStubTestCallMediaChange(native, 1, 1, 8000, 0, 2, 16000);
                Assert.True(Stub.WaitFor(() => { lock (events) return events.Count == 7; }));
                Assert.Equal(new List<string> {
                    "iri sip:556@pbx.example", "name Other", "dtmf 5", "info text/plain hello", "held True",
                    "redirection sip:600@pbx.example 2", "media ALAW 8000 2" }, events);
                // The hold state injected above can also be read back through the getter.
                Assert.True(incoming.getHoldState());

                // accept alone does not make the call active; waitActive blocks until it is.
                incoming.accept();
                Assert.True(incoming.waitActive(2000));
                Assert.Equal(albetecCallCallState.Active, incoming.getCallState());
                // Disposed by hand because the call came from the callback and not from a using
                // block.
                incoming.Dispose();

                // With the notification cleared, the same Stub call returns IntPtr.Zero, where the
                // call above returned a handle.
                fx.System.setIncomingCallNotification(SystemFixture.Stack, null, null);
                Assert.Equal(IntPtr.Zero, Stub.albetecStubTestIncomingCall(SystemFixture.Stack, "sip:557@pbx.example", ""));
            }
            finally
            {
                // Runs even when an assertion fails, so later tests never get this callback.
                fx.System.setIncomingCallNotification(SystemFixture.Stack, null, null);
            }
        }

        [Fact]
        public void AnOutgoingCallIsControlledThroughTheEngine()
        {
            List<albetecCallCallState> states = new List<albetecCallCallState>();
            using (albetecCall call = fx.System.newCall(SystemFixture.Stack))
            {
                // Taken right after newCall, so it is expected to be this call's handle.
                IntPtr native = Stub.albetecStubTestLastCall();
                call.setCallStateChangedNotification((s, state, c) => { lock (states) states.Add(state); }, null);
                // Header, local identity and privacy are set before establish; the identity values
                // read back unchanged.
                call.addInviteHeader("X-Till", "3");
                call.setLocalIri("sip:till@shop.example");
                call.setLocalDisplayName("Till");
                call.setPrivacy();
                Assert.Equal("sip:till@shop.example", call.getLocalIri());
                Assert.Equal("Till", call.getLocalDisplayName());
                Assert.Equal(albetecCallDirection.Outgoing, call.getCallDirection());

                // establish raises Establishing, but the call only becomes active once the Stub
                // injects state 3, which is why the 10 wait fails and the 2000 wait succeeds.
                call.establish("sip:9@pbx.example");
                Assert.True(Stub.WaitFor(() => { lock (states) return states.Contains(albetecCallCallState.Establishing); }));
                Assert.False(call.waitActive(10));
                Stub.albetecStubTestCallState(native, 3);
                Assert.True(call.waitActive(2000));

                // The Stub records what the call sent, so DTMF digits and SIP INFO body and type
                // can be compared directly.
                call.sendDtmf("12");
                Assert.Equal("12", Stub.SentDtmf(native));
                call.sendSipInfo("text/plain", Encoding.UTF8.GetBytes("till 3"));
                Assert.Equal("till 3", Stub.SentSipInfo(native, out string mimeType));
                Assert.Equal("text/plain", mimeType);
                // refer leaves the redirection count at 0.
                call.refer("sip:10@pbx.example");
                Assert.Equal(0, call.getRedirectionCount());
                Assert.False(call.getHoldState());
                albetecCallMediaStatistics statistics = call.getMediaStatistics();
                // All four counters sum to 0 on this call.
                Assert.Equal(0, statistics.getRxPackets() + statistics.getRxLost() + statistics.getTxPackets() + statistics.getTxLost());

                // Status 603, phrase, Q.850 cause 21 and cause text are each read back after
                // termination, and the location is LocalApplication because this side ended the
                // call.
                call.terminateWithReason(603, "Decline", 21, "Call rejected");
                Assert.True(call.waitTerminated(2000));
                Assert.Equal(603, call.getTerminationStatusCode());
                Assert.Equal("Decline", call.getTerminationReasonPhrase());
                Assert.Equal(21, call.getTerminationQ850CauseValue());
                Assert.Equal("Call rejected", call.getTerminationQ850CauseText());
                Assert.Equal(albetecCallTerminationLocation.LocalApplication, call.getTerminationLocation());
                Assert.True(Stub.WaitFor(() => { lock (states) return states.Contains(albetecCallCallState.Terminated); }));
            }
        }

        [Fact]
        public void ARedirectedCallEndsWithTheRedirectionIri()
        {
            albetecCall incoming = null;
            // Only the call is captured here; no per-call notifications are needed for a redirect.
            fx.System.setIncomingCallNotification(SystemFixture.Stack, (sender, call, c) => incoming = call, null);
            try
            {
                Stub.albetecStubTestIncomingCall(SystemFixture.Stack, "sip:558@pbx.example", "");
                Assert.True(Stub.WaitFor(() => incoming != null));
                // The using block disposes the call handed over by the callback.
                using (incoming)
                {
                    // Redirecting terminates the call with status 302 and keeps the target as the
                    // termination redirection IRI.
                    incoming.redirect("sip:701@pbx.example");
                    Assert.True(incoming.waitTerminated(2000));
                    Assert.Equal("sip:701@pbx.example", incoming.getTerminationRedirectionIri());
                    Assert.Equal(302, incoming.getTerminationStatusCode());
                }
            }
            finally
            {
                // Clears the notification even when an assertion fails.
                fx.System.setIncomingCallNotification(SystemFixture.Stack, null, null);
            }
        }

        [Fact]
        public void RepeatedAndBackwardStatesAreDropped()
        {
            List<albetecCallCallState> states = new List<albetecCallCallState>();
            using (albetecCall call = fx.System.newCall(SystemFixture.Stack))
            {
                IntPtr native = Stub.albetecStubTestLastCall();
                call.setCallStateChangedNotification((s, state, c) => { lock (states) states.Add(state); }, null);
                // Trace: 2 gives Ringing and 3 gives Active, the repeated 3 and the backward 1 are
                // dropped, and of 5 and 4 only one Terminated gets through, which makes three
                // notifications.
                Stub.albetecStubTestCallState(native, 2);
                Stub.albetecStubTestCallState(native, 3);
                Stub.albetecStubTestCallState(native, 3);
                Stub.albetecStubTestCallState(native, 1);
                Stub.albetecStubTestCallState(native, 5);
                Stub.albetecStubTestCallState(native, 4);
                // Events come in order: once this key arrives, every state before it was handled.
                bool fence = false;
                call.setDtmfReceivedNotification((s, dtmf, c) => fence = true, null);
                Stub.albetecStubTestCallDtmf(native, "#");
                Assert.True(Stub.WaitFor(() => fence));
                Assert.Equal(albetecCallCallState.Terminated, call.getCallState());
                lock (states)
                {
                    // The list is read under the lock because the callbacks fill it.
                    Assert.Equal(new List<albetecCallCallState> { albetecCallCallState.Ringing, albetecCallCallState.Active, albetecCallCallState.Terminated }, states);
                }
            }
        }

        [Fact]
        public void ADisposedCallThrows()
        {
            // After Dispose, both a getter and an action throw a plain Exception with this
            // message.
            albetecCall call = fx.System.newCall(SystemFixture.Stack);
            call.Dispose();
            Exception e = Assert.Throws<Exception>(() => call.getCallState());
            Assert.Equal("albetecCall instance already disposed!", e.Message);
            Assert.Throws<Exception>(() => call.establish("sip:1@pbx.example"));
        }
    }
}
