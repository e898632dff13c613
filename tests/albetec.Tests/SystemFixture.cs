using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace albetec.Tests
{
    /// <summary>
    /// The system is a singleton: one fixture starts it for every test, with a configuration that
    /// defines the stack the tests call on, and disposes it at the end.
    /// </summary>
    public sealed class SystemFixture : IDisposable
    {
        public const string Stack = "pos";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "albetec-tests-" + Guid.NewGuid().ToString("N"));
        public albetecSystem System;
        public string ConfigFile;
        public string Greeting;

        public SystemFixture()
        {
            Directory.CreateDirectory(Dir);
            Greeting = WriteWav(Path.Combine(Dir, "greeting.wav"));
            Start();
        }

        /// <summary>
        /// Starts the system and loads a configuration, written through the library, that defines
        /// the stack "pos".
        /// </summary>
        public void Start()
        {
            System = albetecSystem.getInstance(albetecStartupFlags.None, "albetec.Tests", "albetec tests", "1.0");
            ConfigFile = Path.Combine(Dir, "test.config");
            using (albetecConfiguration configuration = System.newConfiguration(System.getConfigurationLanguages()[0]))
            {
                configuration.addEndpoint(Stack, "point of sale", "SIP_TRUNK");
                configuration.writeToFile(ConfigFile);
            }
            System.configLoad(ConfigFile);
        }

        /// <summary>
        /// A short 8 kHz mono 16-bit WAV file.
        /// </summary>
        public static string WriteWav(string path)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
                writer.Write(36 + 160);
                writer.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(16000);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
                writer.Write(160);
                writer.Write(new byte[160]);
            }
            return path;
        }

        public void Dispose()
        {
            System.Dispose();
            Directory.Delete(Dir, true);
        }
    }

    [CollectionDefinition("system", DisableParallelization = true)]
    public class SystemCollection : ICollectionFixture<SystemFixture>
    {
    }
}
