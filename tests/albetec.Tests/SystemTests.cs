/*
 * Exercises albetecSystem on the shared fixture, from versions, licences and tracing to
 * configurations, registration, network interfaces and the exception and native-number mappings.
 * Handler checks go through Stub.WaitFor because raised events arrive on another thread. Any test
 * that changes the shared system restores it, since later tests in the collection use the same
 * fx.System.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

namespace albetec.Tests
{
    /// <summary>
    /// Shares the one SystemFixture with ProgramTests, and the collection turns off parallel runs
    /// because both change the same singleton system.
    /// </summary>
    [Collection("system")]
    public class SystemTests
    {
        readonly SystemFixture fx;

        public SystemTests(SystemFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void TheSystemAnswersFromTheEngineAndStopsOnDispose()
        {
            albetecSystem system = fx.System;
            Assert.Equal("2.5.8.0", system.getWrapperVersion());
            Assert.False(string.IsNullOrEmpty(system.getVersion()));
            Assert.False(string.IsNullOrEmpty(system.getProduct()));
            List<string> ids = system.getSystemIds();
            Assert.NotEmpty(ids);
            Assert.False(string.IsNullOrEmpty(system.getSystemIdDescription(ids[0])));
            // After Dispose, every call on the old instance throws a plain Exception with the
            // message checked here, abort included.
            system.abort();

            system.Dispose();
            Exception e = Assert.Throws<Exception>(() => system.getVersion());
            Assert.Equal("albetecSystem instance already disposed!", e.Message);
            Assert.Throws<Exception>(() => system.abort());

            // Other tests use fx.System, so the fixture starts a fresh instance and reloads its
            // configuration. The result is a different object that defines the stack "pos" again.
            fx.Start();
            Assert.NotSame(system, fx.System);
            Assert.Contains(SystemFixture.Stack, fx.System.getStacks());
        }

        [Fact]
        public void EveryLicenceIsRefusedAndTheCountersAreZero()
        {
            string licence = Path.Combine(fx.Dir, "any.xzlicense");
            File.WriteAllText(licence, "licence");
            // The file's contents don't matter: loading it fails with code License and the message
            // "License", and all six session and channel counters stay at zero.
            albetecException e = Assert.Throws<albetecException>(() => fx.System.licenseLoad(licence));
            Assert.Equal(albetecError.License, e.getErrorCode());
            Assert.Equal("License", e.Message);
            Assert.Equal(0, fx.System.getLicenseSessionsTotal());
            Assert.Equal(0, fx.System.getLicenseSessionsUsed());
            Assert.Equal(0, fx.System.getLicenseAudioDeviceRxChannelsTotal());
            Assert.Equal(0, fx.System.getLicenseAudioDeviceRxChannelsUsed());
            Assert.Equal(0, fx.System.getLicenseAudioDeviceTxChannelsTotal());
            Assert.Equal(0, fx.System.getLicenseAudioDeviceTxChannelsUsed());
        }

        [Fact]
        public void TracingWritesTheEventsUntilItIsDeactivated()
        {
            string trace = Path.Combine(fx.Dir, "trace.log");
            int changes = 0;
            // The handler runs on the event thread, so the count is raised with Interlocked;
            // raising event 15 must reach it.
            fx.System.setSoundcardsChangedNotification((sender, context) => Interlocked.Increment(ref changes), null);
            try
            {
                fx.System.traceActivate(trace, false, false);
                Stub.albetecStubTestRaise(15);
                Assert.True(Stub.WaitFor(() => changes == 1));
                fx.System.traceDeactivate();
                // The length measured here must not grow when event 15 is raised and handled a
                // second time, which shows that nothing is traced after traceDeactivate returns.
                long length = new FileInfo(trace).Length;
                Assert.True(length > 0);

                Stub.albetecStubTestRaise(15);
                Assert.True(Stub.WaitFor(() => changes == 2));
                Assert.Equal(length, new FileInfo(trace).Length);

                // A path in a folder that doesn't exist throws albetecException with code
                // FileOpen.
                albetecException e = Assert.Throws<albetecException>(() => fx.System.traceActivate("/nonexistent-folder/trace.log"));
                Assert.Equal(albetecError.FileOpen, e.getErrorCode());
            }
            finally
            {
                // Removing the handler keeps events raised by later tests from touching this
                // test's counter.
                fx.System.setSoundcardsChangedNotification(null, null);
            }
        }

        [Fact]
        public void ALoadedConfigurationDefinesTheStacksAndTheDefaultStack()
        {
            string file = Path.Combine(fx.Dir, "two.config");
            using (albetecConfiguration configuration = fx.System.newConfiguration(fx.System.getConfigurationLanguages()[0]))
            {
                configuration.addEndpoint("first", "the first", "SIP_TRUNK");
                configuration.addEndpoint("second", "the second", "SIP_TRUNK");
                configuration.writeToFile(file);
            }
            try
            {
                fx.System.configLoad(file);
                // Stacks come back in the order their endpoints were added, and each endpoint
                // keeps its comment.
                Assert.Equal(new List<string> { "first", "second" }, fx.System.getStacks());
                Assert.Equal("the second", fx.System.getStackComment("second"));
                // A new call takes the first stack until setDefaultStack names another.
                using (albetecCall call = fx.System.newCall())
                {
                    Assert.Equal("first", call.getStack());
                }
                fx.System.setDefaultStack("second");
                using (albetecCall call = fx.System.newCall())
                {
                    Assert.Equal("second", call.getStack());
                }
                Assert.Throws<albetecException>(() => fx.System.configLoad(Path.Combine(fx.Dir, "missing.config")));
            }
            finally
            {
                // Reloading the fixture's configuration brings back the stack "pos" that the other
                // tests call on.
                fx.System.configLoad(fx.ConfigFile);
            }
        }

        [Fact]
        public void RegistrationStateReachesTheNotificationAndTheWait()
        {
            string registration = fx.System.getRegistration(SystemFixture.Stack);
            Assert.False(string.IsNullOrEmpty(registration));
            albetecRegistrationState notified = albetecRegistrationState.NoObject;
            object context = new object(), notifiedContext = null;
            fx.System.setRegistrationStateNotification(registration, (sender, name, state, c) => { notifiedContext = c; notified = state; }, context);
            try
            {
                // Before any state is set the registration isn't active, so a 50 ms wait returns
                // false instead of throwing.
                Assert.False(fx.System.waitRegistrationActive(registration, 50));
                // State 2 must reach the handler as Registered, with the same context object given
                // at registration, and getRegistrationState and the wait must report it too.
                Stub.albetecStubTestRegistrationState(registration, 2);
                Assert.True(Stub.WaitFor(() => notified == albetecRegistrationState.Registered));
                Assert.Same(context, notifiedContext);
                Assert.Equal(albetecRegistrationState.Registered, fx.System.getRegistrationState(registration));
                Assert.True(fx.System.waitRegistrationActive(registration, 50));
            }
            finally
            {
                // The handler is removed before the state changes to 1, so that last change
                // reaches no handler of this test.
                fx.System.setRegistrationStateNotification(registration, null, null);
                Stub.albetecStubTestRegistrationState(registration, 1);
            }
        }

        [Fact]
        public void NetworkInterfacesAreTheMachinesOwnAndChangesAreNotified()
        {
            albetecNetworkInterfaceInfo loopback = fx.System.getNetworkInterfaces().Find(i => i.isLoopback());
            Assert.NotNull(loopback);
            // The interfaces are the machine's own, so the loopback one is expected to carry
            // 127.0.0.1.
            Assert.Contains("127.0.0.1", loopback.getAddresses());
            Assert.False(string.IsNullOrEmpty(loopback.getName()));

            bool changed = false;
            fx.System.setNetworkChangedNotification((sender, context) => changed = true, null);
            try
            {
                // Event 16 must reach the network-changed handler, just as event 15 reaches the
                // soundcards-changed one in the tracing test.
                Stub.albetecStubTestRaise(16);
                Assert.True(Stub.WaitFor(() => changed));
            }
            finally
            {
                fx.System.setNetworkChangedNotification(null, null);
            }
        }

        [Fact]
        public void ExceptionsCarryTheTextsOfTheirCodes()
        {
            Assert.Equal("Timeout", new albetecException(albetecError.Timeout).Message);
            // A code with no text, here 99 cast to albetecError, gets "Unknown Error". Audio file
            // and audio device exceptions prefix their own text and report FileOpen and
            // AudioDevice as their codes.
            Assert.Equal("Unknown Error", new albetecException((albetecError)99).Message);
            Assert.Equal("Does not exist", new albetecConfigurationException(albetecConfigurationError.DoesNotExist).Message);
            albetecAudioFileException file = new albetecAudioFileException(albetecAudioFileError.UnrecognizedFormat);
            Assert.Equal("File open: Unrecognized Format", file.Message);
            Assert.Equal(albetecError.FileOpen, file.getErrorCode());
            albetecAudioDeviceException device = new albetecAudioDeviceException(albetecAudioDeviceError.InvalidSampleRate);
            Assert.Equal("Audio Device: Invalid Sample Rate", device.Message);
            Assert.Equal(albetecError.AudioDevice, device.getErrorCode());
            albetecExceptionReason reason = new albetecExceptionReason(486, "Busy Here");
            Assert.Equal("Busy Here", reason.Message);
            Assert.Equal(486, reason.getStatusCode());
            Assert.Equal("Result-Code", new albetecExceptionReason(486).Message);
        }

        [Fact]
        public void NativeErrorNumbersMapToTheManagedCodes()
        {
            // Each line pins one native number to the managed value it must map to, so a change to
            // any of these tables fails here.
            Assert.Equal(albetecError.License, NativeMethods.nativeErrorToManagedError(19));
            Assert.Equal(albetecError.Error, NativeMethods.nativeErrorToManagedError(22));
            Assert.Equal(albetecConfigurationError.ParameterIsConst, NativeMethods.nativeConfigurationErrorToManagedError(12));
            Assert.Equal(albetecAudioDeviceError.InvalidSampleRate, NativeMethods.nativeAudioDeviceErrorToManagedType(9997));
            Assert.Equal(albetecAudioCodec.PCM, NativeMethods.nativeAudioCodecToManagedType(0));
            Assert.Equal(albetecCallCallState.Terminated, NativeMethods.nativeCallStateToManagedCallState(9));
        }
    }
}
