using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using albetec;

namespace albetec_in_cs
{
    class Program
    {
        static String APP_ID = "YOUR-ALBETEC-APP-ID";
        static String LICENSE_FILE_NAME = "talrirex_2023.xzlicense";

        // we will use this for our automatic answer
        public static void IncomingCall(albetecSystem sender, albetecCall call, Object context)
        {
            Console.WriteLine("incoming call: " + call.getRemoteIri());
            
            // The number is the text between "sip:" and the last "@". With no "sip:", IndexOf
            // gives -1 and start becomes 3; with no "@", end is -1 and Substring throws before any
            // TCP send, so the catch below prints the error and the call is still answered.
            String s = call.getRemoteIri();

            try {
            // parse the sip no from the call sender
            int start = s.IndexOf("sip:")+ "sip:".Length;
            int end =  s.LastIndexOf("@");
            String msg = s.Substring(start, end-start);


            // sent the PBX server sip no to the client
            // A fresh connection per call; if the point-of-sale program is not listening, the
            // error is only printed and the call is still answered below.
            TcpClient client = new TcpClient("127.0.0.1", 8095);
            NetworkStream stream = client.GetStream();
            Byte[] data = System.Text.Encoding.ASCII.GetBytes(msg);
            // Frame is one length byte then the ASCII digits, e.g. "1234" goes out as 04 31 32 33
            // 34. The length is cast to a byte, so numbers longer than 255 characters get a wrong
            // prefix.
            Byte[] frame = new Byte[data.Length+1];
            frame[0] = (Byte)data.Length;
            data.CopyTo(frame, 1);
            Console.WriteLine("Sending : " + msg);
            stream.Write(frame, 0, frame.Length);
            client.Close();
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
            }
            // The backend keeps itself alive by adding itself to a static list, so no reference
            // to it is kept here.
            new backend(sender, call, audioDevice, audioFile, index++);
        }

        /// <summary>
        /// The sound card opened in Main, handed to every backend for keypad 7.
        /// </summary>
        static albetecAudioDevice audioDevice = null;
        static string audioFile = null;
        /// <summary>
        /// Increments per incoming call and names the recording file, so recordings from different
        /// calls do not overwrite each other.
        /// </summary>
        static int index = 1;

        //Incoming call handling with transportation of incoming calls over TCP/IP
        static void Main(string[] args)
        {        
            albetecSystem system = null;


            Console.WriteLine("======== albetec_in ========\n");
            if (args.Length < 1)
            {
                Console.WriteLine("Not enough arguments - usage:\n");
                Console.WriteLine("albetec_in audiofile <stackname> <configfile> <tracefile>\n");
                Environment.Exit(0);
            }

            audioFile = args[0];
            string name;
            if (args.Length > 1)                      // stackname
            {
                name = args[1];
            }
            else
            {
                name = "";
            }

            string configFile;                      // configfile
            if (args.Length > 2)
            {
                configFile = args[2];
            }
            else
            {
                configFile = "cs.xzconfig";       // use default file name
            }

            string traceFile;                       // tracefile
            if (args.Length > 3)
            {
                traceFile = args[3];
            }
            else
            {
                traceFile = "";                     // use empty var if not param not set - no tracing
            }               


            // initialize albetec and set the ApplicationID
            system = albetecSystem.getInstance(albetecStartupFlags.None, APP_ID, "CALLANEX calling number detection", "0.1");

            if (traceFile.Length > 0)
            {
                // activate traces
                try
                {
                    system.traceActivate(traceFile);
                }
                catch (albetecException e)
                {
                    Console.WriteLine("error trace: " + e.Message + "\n");
                    system.Dispose();
                    Environment.Exit(0);
                }
            }

            // now you can use all features
            try
            {
                system.licenseLoad(LICENSE_FILE_NAME);
            }
            catch (albetecException e)
            {
                Console.WriteLine("error license-file: " + e.Message + "\n");
                system.Dispose();
                Environment.Exit(0);
            }

            // load config file
            try
            {
                system.configLoad(configFile); 
            }
            catch (albetecException e)
            {
                Console.WriteLine("error config: " + e.Message + "\n");
                system.Dispose();
                Environment.Exit(0);
            }

            // Picks the first device with both input and output channels and opens it at 8 kHz, the
            // rate the program records at.
            List<albetecAudioDeviceInfo> infos = system.getAudioDeviceInfos();
            int num_devices = infos.Count();
            string id = "";
            for (int i = 0; i < num_devices; i++)
            {
                albetecAudioDeviceInfo info = infos[i];
                if (info.getChannels(albetecAudioDeviceDirection.Out) > 0
                    && info.getChannels(albetecAudioDeviceDirection.In) > 0)
                {
                    id = info.getId();
                    audioDevice = system.newAudioDevice(id, 8000);
                    break;
                }
            }

            // connect the incoming call to our callback method. Second parameter can be used by you
            system.setIncomingCallNotification(name, new albetecOnSystemIncomingCall(IncomingCall), null);
            

            Console.WriteLine("waiting for calls\n"); 
            Console.WriteLine("press return key to terminate\n");
            Console.ReadLine();

            // Dispose the device before the system that created it.
            if (audioDevice != null)
            {
                audioDevice.Dispose();
                audioDevice = null;
            }

            system.Dispose();
            Console.WriteLine("all done\n");
        }
    }
}
