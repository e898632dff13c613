/*
 * Handles one answered incoming call per instance. The constructor registers the static callbacks
 * with itself as context and accepts the call, and the library then drives everything through
 * those callbacks. When the call turns Active, the greeting file plays into it. Keypad digits then
 * start or stop playback, recording to a WAV file, a sound card bridge or volume changes, or send
 * digits back. Every audio path is an albetecAudioStream between a source and a sink, kept in a
 * field so it can be replaced or torn down. On Terminated the call is released, and Dispose frees
 * the remaining streams, reader and writer and drops the instance from the static list.
 */
using System;
using System.Collections.Generic;
using albetec;

namespace albetec
{
    public class backend
    {
        /// <summary>
        /// Passed as both channel arguments of every newAudioStream call in this class.
        /// </summary>
        private const int ALBETEC_AUDIO_STREAM_ALL_CHANNELS = 0;
        /// <summary>
        /// Only used to name the recording file, as in record_3.wav for index 3.
        /// </summary>
        private long index = 0;
        private albetecCall inCall = null;
        private albetecSystem system;
        private albetecAudioDevice device = null;
        private albetecAudioStream audioInStream = null;
        private albetecAudioStream audioOutStream = null;
        private albetecAudioStream fileReaderStream = null;
        private albetecAudioStream fileWriterStream = null;
        private albetecAudioFileReader reader = null;
        private albetecAudioFileWriter writer = null;
        /// <summary>
        /// Gain applied to the live streams; starts at 1.0, is kept at 0 or above and has no upper
        /// bound.
        /// </summary>
        private double currentVolume = 1.0;
        private string fileName;
        /// <summary>
        /// Holds every backend from construction until Dispose, so each instance stays referenced
        /// while its call runs.
        /// </summary>
        private static List<backend> backends = new List<backend>();

        // ----------------------------------------------albetec----------------------
        public static void CallStateChanged(albetecCall sender, albetecCallCallState state, Object context)
        {
            // The context is the backend that registered this callback in its constructor.
            backend backend = (backend)context;
            backend.stateChange(state);

            // stateChange clears inCall on Terminated, so isEnd is true only after that and
            // disposal happens once per call.
            if (backend.isEnd())
            {
                backend.Dispose();
            }

            Console.WriteLine(state.ToString());

            if (state == albetecCallCallState.Active)
            {
                // Runs after Dispose on a terminated call, but only for Active, so the sender is
                // still live here.
                Console.WriteLine(sender.getRemoteIri().ToString());
            }
        }

        public static void SipInfoReceived(albetecCall sender, string mimeType, byte[] data, Object context)
        {
            backend backend = (backend)context;
            backend.sipInfoReceived(mimeType, data);
        }

        //-------------

        public static void DTMFReceived(albetecCall sender, String dtmf, Object context)
        {
            backend backend = (backend)context;
            // An empty digit string is ignored; otherwise only its first character is acted on.
            if (dtmf.Length < 1)
            {
                return;
            }
            char sdtmf = dtmf[0];
            backend.dtmfReceived(sdtmf);
        }

        //--------------

        public backend(albetecSystem system, albetecCall call, albetecAudioDevice device, String fileName, Int32 index)
        {
            backends.Add(this);
            this.index = index;
            inCall = call;

            this.system = system;
            this.fileName = fileName;
            this.device = device;

            this.audioInStream = null;
            this.audioOutStream = null;
            this.fileReaderStream = null;
            this.fileWriterStream = null;
            this.reader = null;
            this.writer = null;
            this.currentVolume = 1.0;

            // Notifications are registered with this instance as context before accept, so state
            // changes caused by accepting already reach it.
            inCall.setDtmfReceivedNotification(new albetecOnCallDtmfReceived(DTMFReceived), this);
            inCall.setCallStateChangedNotification(new albetecOnCallStateChanged(CallStateChanged), this);
            inCall.setSipInfoReceivedNotification(new albetecOnCallSipInfoReceived(SipInfoReceived), this);
            
            Console.WriteLine("IncomingCall: " + call.getRemoteIri() + "\n");

            // Answer the call; the greeting starts once it is Active.
            inCall.accept();
        }

        public void Dispose()
        {
            backends.Remove(this);

            // Streams are disposed before the reader and writer whose source and sink they were
            // built on.
            if (audioInStream != null)
            {
                audioInStream.Dispose();
            }
            if (audioOutStream != null)
            {
                audioOutStream.Dispose();
            }
            if (fileReaderStream != null)
            {
                fileReaderStream.Dispose();
            }
            if (fileWriterStream != null)
            {
                fileWriterStream.Dispose();
            }

            if (reader != null)
            {
                reader.Dispose();
            }
            if (writer != null)
            {
                writer.Dispose();
            }


            // inCall is already null after Terminated, so the call is not disposed twice on that
            // path.
            if (inCall != null)
            {
                inCall.Dispose();
            }
            Console.WriteLine("backend deleted \n");
        }

        public void changeVolume(double step)
        {
            // A step of zero resets to unity; otherwise the step is added and the result stops at
            // 0, so from 1.0 five presses of * give about 0.5.
            if (step == 0)
            {
                currentVolume = 1.0;
            }
            else
            {
                currentVolume += step;
                if (currentVolume < 0)
                {
                    currentVolume = 0;
                }
            }

            // Only streams that exist at this moment get the new factor.
            if (audioInStream != null)
            {
                audioInStream.setVolumeFactor(currentVolume);
            }
            if (audioOutStream != null)
            {
                audioOutStream.setVolumeFactor(currentVolume);
            }
            if (fileReaderStream != null)
            {
                fileReaderStream.setVolumeFactor(currentVolume);
            }
            if (fileWriterStream != null)
            {
                fileWriterStream.setVolumeFactor(currentVolume);
            }
        }

        public void connectSoundcard(albetecAudioDevice device)
        {
            // --------------------------------------------------------dispose albetec objects ----------------------------------
            if (audioOutStream != null)
            {
                // Old streams are released first, so pressing 7 twice replaces the bridge instead
                // of adding a second one, and a null device (keypad 9) just leaves it removed.
                audioOutStream.Dispose();
                audioOutStream = null;
            }
            if (audioInStream != null)
            {
                audioInStream.Dispose();
                audioInStream = null;
            }

            
            if (device != null)
            {
                if (device.getAudioSink() != null)
                {
                    // Caller's audio goes to the sound card's output.
                    audioOutStream = system.newAudioStream(inCall.getAudioSource(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS, device.getAudioSink(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS);
                }
                if (device.getAudioSource() != null)
                {
                    // Sound card input goes to the caller; each direction is connected only if the
                    // device offers it.
                    audioInStream = system.newAudioStream(device.getAudioSource(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS, inCall.getAudioSink(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS);
                }
            }
        }

        public void sendAudio(String audioFile)
        {
            // --------------------------------------------------------dispose albetec objects ----------------------------------
            if (fileReaderStream != null)
            {
                // Current playback is stopped first, so an empty name (keypad 3) only stops it and
                // keypad 1 restarts the file with a new reader.
                fileReaderStream.Dispose();
                fileReaderStream = null;
            }

            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }

            if (audioFile.Length > 0)
            {
                reader = system.newFileReader(audioFile, false);
                // The file's audio feeds the call's sink, so the caller hears it.
                fileReaderStream = system.newAudioStream(reader.getAudioSource(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS, inCall.getAudioSink(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS);
            }
        }

        public void recordAudio(String audioFile)
        {
            // --------------------------------------------------------dispose albetec objects ----------------------------------
            if (fileWriterStream != null)
            {
                fileWriterStream.Dispose();
                fileWriterStream = null;
            }

            if (writer != null)
            {
                writer.Dispose();
                writer = null;
            }

            if (audioFile.Length > 0)
            {
                // Writes 8 kHz mono A-law WAV; keypad 4 reuses the same file name for the whole
                // call.
                writer = system.newFileWriterFormat(audioFile, albetecAudioFileType.WAV, 8000, 1, albetecAudioFileEncoding.ALAW, 0, false);
                // Only the call's source is recorded, so the file holds what arrives from the
                // caller, not the greeting or sound card audio.
                fileWriterStream = system.newAudioStream(inCall.getAudioSource(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS, writer.getAudioSink(), ALBETEC_AUDIO_STREAM_ALL_CHANNELS);
            }
        }
        public void stateChange(albetecCallCallState state)
        {
            switch (state)
            {
                case albetecCallCallState.Active:
                    // Starts the greeting named on the command line as soon as the call is
                    // answered.
                    this.sendAudio(this.fileName);
                    break;
                case albetecCallCallState.Terminated:
                    // call terminated we end here also
                    inCall.Dispose();
                    // Clearing the field makes isEnd true, which lets CallStateChanged dispose
                    // this backend.
                    inCall = null;
                    break;
                default:
                    break;
            }
        }
        public void dtmfReceived(char dtmf)
        {
            switch (dtmf)
            {
                case '1':
                    sendAudio(fileName);
                    break;
                case '3':
                    sendAudio("");
                    break;
                case '4':
                    recordAudio("record_" + index.ToString() + ".wav");
                    break;
                case '6':
                    recordAudio("");
                    break;
                case '7':
                    connectSoundcard(device);
                    break;
                case '9':
                    connectSoundcard(null);
                    break;
                case '*':
                    changeVolume(-0.1);
                    break;
                case '0':
                    changeVolume(0);
                    break;
                case '#':
                    changeVolume(0.1);
                    break;
                case '2':
                    // Sends the digits 1, 2, 3 and 4 back to the caller as four separate DTMF
                    // sends.
                    inCall.sendDtmf("1");
                    inCall.sendDtmf("2");
                    inCall.sendDtmf("3");
                    inCall.sendDtmf("4");
                    break;
            }
        }

        public void sipInfoReceived(string mimeType, byte[] data)
        {
            // The payload is decoded as UTF-8 and printed straight after the MIME type, with no
            // separator.
            System.Console.WriteLine("SipInfoReceived: " +  mimeType  + System.Text.Encoding.UTF8.GetString(data) + "\n");
        }

        public bool isEnd()
        {
            // Becomes true once stateChange has released the call on Terminated.
            if (inCall != null)
            {
                return false;
            }
            return true;
        }
    }
}
