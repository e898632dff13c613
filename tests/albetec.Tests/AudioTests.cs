/*
 * Exercises the audio side of the library on the system shared by the "system" test collection:
 * sound cards opened in three forms, a bdsound device's echo and suspend settings, a file reader
 * streamed into a call, a call recorded into a file writer, and the volume, peak and buffer
 * settings of sources, sinks and streams. Each test takes the engine from the injected
 * SystemFixture, calls a Stub entry point where an end is needed, and then waits on a notification
 * or on waitEnded, because the end arrives asynchronously. Devices, calls, readers, writers and
 * streams sit in using blocks, so each is disposed before the next test uses the same system.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace albetec.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another and gives them the same fixture,
    /// so these tests never run alongside the call and configuration tests.
    /// </summary>
    [Collection("system")]
    public class AudioTests
    {
        /// <summary>
        /// The system is shared by every test in the collection, so whatever a test opens or
        /// changes here is seen by the tests after it.
        /// </summary>
        readonly SystemFixture fx;

        /// <summary>
        /// xUnit injects the collection fixture through this constructor.
        /// </summary>
        public AudioTests(SystemFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void SoundCardsOpenInThreeFormsAndReportTheirEnd()
        {
            // Takes the first card reported; the assertions require it to have exactly one input
            // and one output channel, a named output channel 0 and support for 8000 Hz.
            albetecAudioDeviceInfo info = fx.System.getAudioDeviceInfos()[0];
            Assert.Equal(1, info.getChannels(albetecAudioDeviceDirection.In));
            Assert.Equal(1, info.getChannels(albetecAudioDeviceDirection.Out));
            Assert.False(string.IsNullOrEmpty(info.getChannelName(albetecAudioDeviceDirection.Out, 0)));
            Assert.True(info.getSamplerates().HasFlag(albetecSamplerates.Rate8000));

            // Callbacks add to this list while the test thread polls it, so every access goes
            // through the lock.
            List<albetecAudioDevice> ended = new List<albetecAudioDevice>();
            // Three constructor forms on one card: sample rate only, rate with channel counts, and
            // rate with explicit channel lists (channel 0 in each direction); all three must be
            // open at the same time.
            using (albetecAudioDevice plain = fx.System.newAudioDevice(info.getId(), 8000))
            using (albetecAudioDevice counted = fx.System.newAudioDevice(info.getId(), 16000, 1, 1))
            using (albetecAudioDevice mapped = fx.System.newAudioDevice(info.getId(), 48000, new long[] { 0 }, new long[] { 0 }))
            {
                Assert.Equal(8000, plain.getAudioSource().getSamplerate());
                Assert.Equal(16000, counted.getAudioSink().getSamplerate());
                Assert.Equal(1, mapped.getAudioSource().getChannels());
                foreach (albetecAudioDevice device in new[] { plain, counted, mapped })
                {
                    // Each callback adds its sender, so the count below reaches 3 only when every
                    // device has reported its end.
                    device.setEndedNotification((d, c) => { lock (ended) ended.Add(d); }, null);
                }
                // Checked before the Stub call, so the end seen afterwards comes from that call
                // and not from opening.
                Assert.False(plain.isEnded());
                // A single Stub call, after which the wait below expects three entries, one for
                // each device.
                Stub.albetecStubTestEnd(11);
                Assert.True(Stub.WaitFor(() => { lock (ended) return ended.Count == 3; }));
                Assert.True(plain.isEnded());
                // A device ended this way still reports NoError.
                Assert.Equal(albetecAudioDeviceError.NoError, plain.getError());
            }

            // An unknown card id fails with DeviceIdNotFound, and 44100 fails with
            // InvalidSampleRate on the card that accepted 8000, 16000 and 48000 above.
            albetecAudioDeviceException unknown = Assert.Throws<albetecAudioDeviceException>(() => fx.System.newAudioDevice("no-such-card", 8000));
            Assert.Equal(albetecAudioDeviceError.DeviceIdNotFound, unknown.getAudioDeviceError());
            albetecAudioDeviceException rate = Assert.Throws<albetecAudioDeviceException>(() => fx.System.newAudioDevice(info.getId(), 44100));
            Assert.Equal(albetecAudioDeviceError.InvalidSampleRate, rate.getAudioDeviceError());
        }

        [Fact]
        public void ABdsoundDeviceKeepsItsSettings()
        {
            // getBdsoundAudioDeviceIds fills both lists; the test needs at least one playback id
            // and one record id.
            List<string> playback = new List<string>(), record = new List<string>();
            fx.System.getBdsoundAudioDeviceIds(playback, record);
            bool ended = false;
            using (albetecBdsoundAudioDevice device = fx.System.newBdsoundAudioDevice(playback[0], record[0], 16000, 20, null, null))
            {
                device.setLec(true);
                device.setLecAttenuation(0.5f);
                device.setAec(true);
                device.setMicControl(true);
                Assert.True(device.getLec());
                Assert.Equal(0.5f, device.getLecAttenuation());
                Assert.True(device.getAec());
                // Suspends twice and resumes through both overloads, with a string and without
                // one; each must leave the device no longer suspended.
                device.suspend();
                Assert.True(device.isSuspended());
                device.resume("diagnostics");
                Assert.False(device.isSuspended());
                device.suspend();
                device.resume();
                Assert.False(device.isSuspended());
                Assert.Equal(16000, device.getAudioSink().getSamplerate());

                // The callback sets a flag that WaitFor polls until the Stub call below has ended
                // the device.
                device.setEndedNotification((d, c) => ended = true, null);
                Stub.albetecStubTestEnd(12);
                Assert.True(Stub.WaitFor(() => ended));
                Assert.True(device.isEnded());
            }
            // A bad playback id with a valid record id still throws.
            Assert.Throws<albetecAudioDeviceException>(() => fx.System.newBdsoundAudioDevice("no-such-id", record[0], 16000, 20, null, null));
        }

        [Fact]
        public void AFileIsPlayedIntoACallUntilItEnds()
        {
            // Stream count taken first, so the checks hold whatever else is alive: it must rise by
            // one while the stream exists and fall back once the stream is disposed.
            long streams = Stub.albetecStubTestLiveStreams();
            using (albetecCall call = fx.System.newCall(SystemFixture.Stack))
            using (albetecAudioFileReader reader = fx.System.newFileReader(fx.Greeting, false))
            {
                Assert.Equal(8000, reader.getSamplerate());
                Assert.Equal(1, reader.getChannels());
                Assert.Equal(albetecAudioFileType.WAV, reader.getFileType());
                Assert.Equal(0, reader.getPosition());
                bool notified = false;
                reader.setEndedNotification((r, c) => notified = true, null);
                // Connects channel 0 of the reader's source to channel 0 of the call's sink.
                using (albetecAudioStream stream = fx.System.newAudioStream(reader.getAudioSource(), 0, call.getAudioSink(), 0))
                {
                    Assert.Equal(streams + 1, Stub.albetecStubTestLiveStreams());
                    // The short wait must time out because the file has not ended yet; after the
                    // Stub call the longer wait must succeed, and the notification must have fired
                    // as well.
                    Assert.False(reader.waitEnded(10));
                    Stub.albetecStubTestEnd(13);
                    Assert.True(reader.waitEnded(2000));
                    Assert.True(notified);
                    Assert.True(reader.isEnded());
                    Assert.Equal(albetecAudioFileError.NoError, reader.getError());
                }
                Assert.Equal(streams, Stub.albetecStubTestLiveStreams());
            }

            // 320 zero bytes with no header; as mono INT16 that is 160 samples, which is 10 ms at
            // 16000 Hz.
            string raw = Path.Combine(fx.Dir, "greeting.raw");
            File.WriteAllBytes(raw, new byte[320]);
            // The format is given explicitly, and the reader then reports the file type as Raw.
            using (albetecAudioFileReader reader = fx.System.newFileReaderFormat(raw, 16000, 1, albetecAudioFileEncoding.INT16, true))
            {
                Assert.Equal(16000, reader.getSamplerate());
                Assert.Equal(albetecAudioFileType.Raw, reader.getFileType());
            }

            // A missing file throws, with the error reported as System.
            albetecAudioFileException missing = Assert.Throws<albetecAudioFileException>(() => fx.System.newFileReader(Path.Combine(fx.Dir, "missing.wav"), false));
            Assert.Equal(albetecAudioFileError.System, missing.getAudioFileError());
        }

        [Fact]
        public void ACallIsRecordedToAFileOfTheFormatGiven()
        {
            string file = Path.Combine(fx.Dir, "recording.wav");
            using (albetecCall call = fx.System.newCall(SystemFixture.Stack))
            using (albetecAudioFileWriter writer = fx.System.newFileWriterFormat(file, albetecAudioFileType.WAV, 16000, 2, albetecAudioFileEncoding.INT16, 0, false))
            {
                // The header is read as soon as the writer opens, before any audio flows, so the
                // format fields must already be on disk at creation.
                byte[] header = File.ReadAllBytes(file);
                Assert.Equal(1, BitConverter.ToInt16(header, 20));      // PCM
                Assert.Equal(2, BitConverter.ToInt16(header, 22));      // channels
                Assert.Equal(16000, BitConverter.ToInt32(header, 24));  // samplerate
                Assert.Equal(16, BitConverter.ToInt16(header, 34));     // bits
                Assert.Equal(2, writer.getChannels());
                // The duration is 0 while no audio has been written.
                Assert.Equal(0, writer.getDuration());
                // Records from channel 0 of the call's source into channel 0 of the writer's sink
                // until the Stub call ends the writer.
                using (albetecAudioStream stream = fx.System.newAudioStream(call.getAudioSource(), 0, writer.getAudioSink(), 0))
                {
                    Stub.albetecStubTestEnd(14);
                    Assert.True(writer.waitEnded(2000));
                    Assert.True(writer.isEnded());
                }
            }
            // A path inside a folder that does not exist throws when the writer is created.
            Assert.Throws<albetecAudioFileException>(() => fx.System.newFileWriterFormat("/nonexistent-folder/x.wav", albetecAudioFileType.WAV, 8000, 1, albetecAudioFileEncoding.ALAW, 0, false));
        }

        [Fact]
        public void StreamsSourcesAndSinksKeepTheirSettings()
        {
            using (albetecCall call = fx.System.newCall(SystemFixture.Stack))
            {
                // The init calls come before the first getAudioSource and getAudioSink, and the
                // getters below report exactly these values.
                call.initAudioSourceSamplerate(16000);
                call.initAudioSourceChannels(2);
                call.initAudioSinkSamplerate(48000);
                call.initAudioSinkChannels(1);
                albetecAudioSource source = call.getAudioSource();
                albetecAudioSink sink = call.getAudioSink();
                // Every call to the getter returns the same source object.
                Assert.Same(source, call.getAudioSource());
                Assert.Equal(16000, source.getSamplerate());
                Assert.Equal(2, source.getChannels());
                Assert.Equal(48000, sink.getSamplerate());

                source.setVolumeFactor(0.5);
                Assert.Equal(0.5, source.getVolumeFactor());
                // The second argument is passed unchanged to the matching getter; here 3 goes with
                // two factors and 1 with one, and getPeaks returns arrays of the same lengths.
                source.setVolumeFactors(new[] { 0.25, 0.75 }, 3);
                Assert.Equal(new[] { 0.25, 0.75 }, source.getVolumeFactors(3));
                sink.setVolumeFactors(new[] { 2.0 }, 1);
                Assert.Equal(new[] { 2.0 }, sink.getVolumeFactors(1));
                // Peaks are all zero because no audio has flowed yet.
                Assert.Equal(new[] { 0.0, 0.0 }, source.getPeaks(3));
                Assert.Equal(new[] { 0.0 }, sink.getPeaks(1));

                // Connects channel 1 to channel 1; the last argument, 960, comes back from
                // getMaxFramesBuffered.
                using (albetecAudioStream stream = fx.System.newAudioStream(source, 1, sink, 1, 960))
                {
                    Assert.Equal(960, stream.getMaxFramesBuffered());
                    Assert.Equal(0, stream.getDroppedFrames());
                    stream.setVolumeFactor(0.3);
                    Assert.Equal(0.3, stream.getVolumeFactor());
                }
            }
        }
    }
}
