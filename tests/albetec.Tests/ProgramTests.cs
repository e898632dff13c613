/*
 * Tests albetec_in's call handling in-process. A call delivered for the stack "pos" goes through
 * Program.IncomingCall to one backend, which answers and plays the greeting. Keys then drive that
 * backend, and the checks read its private fields by reflection along with the native counts of
 * live streams, readers and writers. Console output is captured for what the backend prints. The
 * tests share one system and run one at a time, so each must leave the backend list empty for the
 * next test's Answered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using albetec_in_cs;
using Xunit;

namespace albetec.Tests
{
    /// <summary>
    /// albetec_in behind its licence check: Program.IncomingCall registered as Main does it, with
    /// Program's audio file set as Main sets it; the stand-in delivers the calls and keys.
    /// </summary>
    [Collection("system")]
    public class ProgramTests : IDisposable
    {
        readonly SystemFixture fx;
        /// <summary>
        /// The backend prints from the event thread while the test reads this writer, so the
        /// constructor installs it wrapped with TextWriter.Synchronized.
        /// </summary>
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        /// <summary>
        /// Stays zero in tests that never deliver a call, and Dispose then skips ending one.
        /// </summary>
        IntPtr call;

        public ProgramTests(SystemFixture fx)
        {
            this.fx = fx;
            Console.SetOut(TextWriter.Synchronized(output));
            // The greeting is set to the fixture's WAV of 160 zero bytes before any call arrives,
            // because the answered call opens it as its first reader.
            SetStatic(typeof(Program), "audioFile", fx.Greeting);
            fx.System.setIncomingCallNotification(SystemFixture.Stack, new albetecOnSystemIncomingCall(Program.IncomingCall), null);
        }

        public void Dispose()
        {
            // A call that still has a backend is ended with state 5, as
            // TheCallsEndDisposesTheBackendAndItsAudio does, and Dispose waits for the list to
            // empty. Only after that is the notification removed and the sound card cleared, and
            // Console.Out is restored last.
            if (call != IntPtr.Zero && Backends.Count > 0)
            {
                Stub.albetecStubTestCallState(call, 5);
                Stub.WaitFor(() => Backends.Count == 0);
            }
            fx.System.setIncomingCallNotification(SystemFixture.Stack, null, null);
            SetStatic(typeof(Program), "audioDevice", null);
            Console.SetOut(console);
        }

        static void SetStatic(Type type, string name, object value)
        {
            type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        static List<backend> Backends
        {
            // This private static list holds one entry per answered call and empties as calls end.
            get { return (List<backend>)typeof(backend).GetField("backends", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        static T Field<T>(backend backend, string name)
        {
            return (T)typeof(backend).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(backend);
        }

        /// <summary>
        /// Delivers a call for the stack and waits until it is answered and its greeting plays.
        /// </summary>
        backend Answered(string remoteIri = "sip:1234@pbx.example")
        {
            call = Stub.albetecStubTestIncomingCall(SystemFixture.Stack, remoteIri, "Caller");
            Assert.NotEqual(IntPtr.Zero, call);
            // Answering is asynchronous, so this waits up to five seconds for exactly one backend
            // whose greeting reader exists. It fails if a backend from an earlier test is still
            // listed.
            Assert.True(Stub.WaitFor(() => Backends.Count == 1 && Field<albetecAudioStream>(Backends[0], "fileReaderStream") != null));
            return Backends[0];
        }

        void Key(string key)
        {
            Stub.albetecStubTestCallDtmf(call, key);
        }

        [Fact]
        public void IncomingCallSendsTheNumberToThePointOfSaleProgramAndIsAnswered()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 8095);
            listener.Start();
            try
            {
                backend backend = Answered();
                // Program connects to loopback port 8095 when the call arrives, which is why the
                // listener is started before Answered.
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    byte[] frame = new byte[16];
                    int length = client.GetStream().Read(frame, 0, frame.Length);
                    Assert.Equal(new byte[] { 4, (byte)'1', (byte)'2', (byte)'3', (byte)'4' }, frame.Take(length).ToArray());
                }
                Assert.Equal(albetecCallCallState.Active, Field<albetecCall>(backend, "inCall").getCallState());
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void AnIncomingCallWhoseIriHasNoAtIsStillAnswered()
        {
            backend backend = Answered("sip:pbx.example");
            Assert.Equal(albetecCallCallState.Active, Field<albetecCall>(backend, "inCall").getCallState());
        }

        [Fact]
        public void GreetingPlaysWhenActiveAgainOnKey1AndStopsOnKey3()
        {
            backend backend = Answered();
            Assert.Equal(1, Stub.albetecStubTestLiveReaders());
            albetecAudioStream first = Field<albetecAudioStream>(backend, "fileReaderStream");

            Key("1");
            // Key 1 restarts the greeting with a new reader, and the live reader count staying at
            // 1 shows the old reader was released.
            Assert.True(Stub.WaitFor(() => Field<albetecAudioStream>(backend, "fileReaderStream") != first));
            Assert.Equal(1, Stub.albetecStubTestLiveReaders());

            Key("3");
            Assert.True(Stub.WaitFor(() => Stub.albetecStubTestLiveReaders() == 0));
            Assert.Null(Field<albetecAudioStream>(backend, "fileReaderStream"));
        }

        [Fact]
        public void Key4RecordsToRecordNWavAsALawAndKey6Stops()
        {
            backend backend = Answered();
            // The name comes from the backend's index field and is relative to the current
            // directory, so finally deletes the file whatever the outcome.
            string file = "record_" + Field<long>(backend, "index") + ".wav";
            try
            {
                Key("4");
                Assert.True(Stub.WaitFor(() => Stub.albetecStubTestLiveWriters() == 1));
                byte[] header = File.ReadAllBytes(file);
                Assert.Equal(6, BitConverter.ToInt16(header, 20));     // A-law
                Assert.Equal(1, BitConverter.ToInt16(header, 22));     // mono
                Assert.Equal(8000, BitConverter.ToInt32(header, 24));  // 8 kHz

                Key("6");
                Assert.True(Stub.WaitFor(() => Stub.albetecStubTestLiveWriters() == 0));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Keys7And9ConnectAndDisconnectTheSoundCard()
        {
            albetecAudioDevice device = fx.System.newAudioDevice(fx.System.getAudioDeviceInfos()[0].getId(), 8000);
            SetStatic(typeof(Program), "audioDevice", device);
            try
            {
                backend backend = Answered();
                long streams = Stub.albetecStubTestLiveStreams();

                Key("7");
                // Key 7 opens two streams on top of those live after answering, audioInStream
                // among them, and key 9 must bring the count back to that base.
                Assert.True(Stub.WaitFor(() => Stub.albetecStubTestLiveStreams() == streams + 2));
                Assert.NotNull(Field<albetecAudioStream>(backend, "audioInStream"));

                Key("9");
                Assert.True(Stub.WaitFor(() => Stub.albetecStubTestLiveStreams() == streams));
                Assert.Null(Field<albetecAudioStream>(backend, "audioOutStream"));
            }
            finally
            {
                // The call is ended and the backend list emptied before the device is disposed;
                // Dispose then finds no backend and does not end the call again.
                Stub.albetecStubTestCallState(call, 5);
                Stub.WaitFor(() => Backends.Count == 0);
                device.Dispose();
            }
        }

        [Fact]
        public void StarZeroAndHashTurnTheVolumeDownResetAndUp()
        {
            backend backend = Answered();
            albetecAudioStream greeting = Field<albetecAudioStream>(backend, "fileReaderStream");

            Key("*");
            // Each * lowers the factor by 0.1 and each # raises it, so 1.0 goes to 0.9, then back
            // to 1.0, then to 1.1. These sums aren't exact in floating point, hence the 1e-9
            // tolerance; key 0 resets the factor to exactly 1.0.
            Assert.True(Stub.WaitFor(() => Math.Abs(greeting.getVolumeFactor() - 0.9) < 1e-9));
            Key("#");
            Key("#");
            Assert.True(Stub.WaitFor(() => Math.Abs(greeting.getVolumeFactor() - 1.1) < 1e-9));
            Key("0");
            Assert.True(Stub.WaitFor(() => greeting.getVolumeFactor() == 1.0));
        }

        [Fact]
        public void VolumeHasAFloorAtZeroAndResetsToOne()
        {
            backend backend = Answered();
            albetecAudioStream greeting = Field<albetecAudioStream>(backend, "fileReaderStream");

            // Twelve steps of -0.1 from 1.0 would reach -0.2, but the factor stops at exactly 0.0.
            // A change of 0 is the reset, not a no-op.
            for (int i = 0; i < 12; i++)
            {
                backend.changeVolume(-0.1);
            }
            Assert.Equal(0.0, greeting.getVolumeFactor());
            backend.changeVolume(0);
            Assert.Equal(1.0, greeting.getVolumeFactor());
        }

        [Fact]
        public void Key2SendsDtmf1234()
        {
            Answered();
            Key("2");
            Assert.True(Stub.WaitFor(() => Stub.SentDtmf(call) == "1234"));
        }

        [Fact]
        public void SipInfoIsPrintedAsText()
        {
            Answered();
            byte[] data = Encoding.UTF8.GetBytes("Signal=5");
            Stub.albetecStubTestCallSipInfo(call, "application/dtmf-relay", data, data.Length);
            // The MIME type and the body are printed with no separator between them.
            Assert.True(Stub.WaitFor(() => output.ToString().Contains("SipInfoReceived: application/dtmf-relaySignal=5")));
        }

        [Fact]
        public void TheCallsEndDisposesTheBackendAndItsAudio()
        {
            backend backend = Answered();
            Key("4");
            Assert.True(Stub.WaitFor(() => Stub.albetecStubTestLiveWriters() == 1));

            Stub.albetecStubTestCallState(call, 5);
            Assert.True(Stub.WaitFor(() => Backends.Count == 0));
            // After state 5 the backend releases every reader and writer, including the recorder
            // that key 4 started, and prints its deletion. Its index field is still readable
            // afterwards to find the recording.
            Assert.True(backend.isEnd());
            Assert.Equal(0, Stub.albetecStubTestLiveReaders());
            Assert.Equal(0, Stub.albetecStubTestLiveWriters());
            Assert.Contains("backend deleted", output.ToString());
            File.Delete("record_" + Field<long>(backend, "index") + ".wav");
        }
    }
}
