/*
 * Binds the native test exports that act as the remote side of calls and registrations, raise
 * system events, and count live streams, readers and writers. Two private exports are wrapped with
 * managed buffers to read back the DTMF and SIP INFO the wrapper sent. WaitFor polls because every
 * effect arrives on another thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace albetec.Tests
{
    /// <summary>
    /// The engine stand-in's test exports: they play the remote side (calls, keys, endings) and read
    /// back what the wrapper sent.
    /// </summary>
    static class Stub
    {
        const string Lib = "albetec_native";

        /// <summary>
        /// Returns the handle that the other call exports take; the tests treat zero as a failed
        /// delivery.
        /// </summary>
        [DllImport(Lib)] public static extern IntPtr albetecStubTestIncomingCall(string stack, string remoteIri, string displayName);
        [DllImport(Lib)] public static extern IntPtr albetecStubTestLastCall();
        [DllImport(Lib)] public static extern void albetecStubTestCallState(IntPtr call, long state);
        [DllImport(Lib)] public static extern void albetecStubTestCallRemoteIri(IntPtr call, string iri);
        [DllImport(Lib)] public static extern void albetecStubTestCallRemoteDisplayName(IntPtr call, string name);
        [DllImport(Lib)] public static extern void albetecStubTestCallDtmf(IntPtr call, string dtmf);
        [DllImport(Lib)] public static extern void albetecStubTestCallSipInfo(IntPtr call, string mimeType, byte[] data, long length);
        [DllImport(Lib)] public static extern void albetecStubTestCallHold(IntPtr call, int held);
        [DllImport(Lib)] public static extern void albetecStubTestCallRedirection(IntPtr call, string iri, long count);
        [DllImport(Lib)] public static extern void albetecStubTestCallMediaChange(IntPtr call, long rxCodec, long rxChannels, long rxSamplerate, long txCodec, long txChannels, long txSamplerate);
        /// <summary>
        /// These two are kept private: SentDtmf and SentSipInfo wrap them with fixed-size buffers.
        /// </summary>
        [DllImport(Lib)] static extern long albetecStubTestCallSentDtmf(IntPtr call, StringBuilder output, long size);
        [DllImport(Lib)] static extern long albetecStubTestCallSentSipInfo(IntPtr call, StringBuilder mimeOut, long mimeSize, byte[] dataOut, long dataSize);
        [DllImport(Lib)] public static extern void albetecStubTestRegistrationState(string registration, long state);
        [DllImport(Lib)] public static extern void albetecStubTestEnd(long eventType);
        [DllImport(Lib)] public static extern void albetecStubTestRaise(long eventType);
        [DllImport(Lib)] public static extern long albetecStubTestLiveStreams();
        [DllImport(Lib)] public static extern long albetecStubTestLiveReaders();
        [DllImport(Lib)] public static extern long albetecStubTestLiveWriters();

        public static string SentDtmf(IntPtr call)
        {
            StringBuilder output = new StringBuilder(256);
            // The builder's capacity of 256 is passed as the buffer size, and the returned count
            // is not used.
            albetecStubTestCallSentDtmf(call, output, output.Capacity);
            return output.ToString();
        }

        public static string SentSipInfo(IntPtr call, out string mimeType)
        {
            StringBuilder mime = new StringBuilder(256);
            byte[] data = new byte[1024];
            // A negative length becomes null rather than an empty string. Otherwise that many
            // bytes of the 1024-byte buffer are decoded as UTF-8.
            long length = albetecStubTestCallSentSipInfo(call, mime, mime.Capacity, data, data.Length);
            mimeType = mime.ToString();
            return length < 0 ? null : Encoding.UTF8.GetString(data, 0, (int)length);
        }

        /// <summary>
        /// Events reach the wrapper on its event thread: wait until the condition holds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // The condition is checked before any sleep, so one that already holds returns at
            // once. Otherwise it is polled every 10 ms until the deadline, 5 seconds by default. A
            // timeout yields false rather than an exception, which is why callers wrap the call in
            // Assert.True.
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
