/*
 * Edits configurations created by the shared system and checks them: endpoint and codec editing
 * with every parameter type set and read back, writing a configuration to a file and loading it
 * into the system, the errors raised for bad values, unknown names, duplicates and unwritable
 * paths, and how new endpoints choose signalling ports. Each test builds a fresh configuration
 * through NewConfiguration, in the first language the system offers, and disposes it at the end.
 * The only test that loads a file into the shared system loads fx.ConfigFile again in finally, so
 * other tests keep the fixture's configuration.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

namespace albetec.Tests
{
    [Collection("system")]
    public class ConfigurationTests
    {
        /// <summary>
        /// Name of the signalling-port parameter used by the error and port-allocation tests.
        /// </summary>
        const string Port = "ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_NETWORK_SIGNALLING_PORT";
        readonly SystemFixture fx;

        public ConfigurationTests(SystemFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Requires at least one configuration language and uses the first one.
        /// </summary>
        albetecConfiguration NewConfiguration()
        {
            List<CultureInfo> languages = fx.System.getConfigurationLanguages();
            Assert.NotEmpty(languages);
            return fx.System.newConfiguration(languages[0]);
        }

        /// <summary>
        /// Sets a value of the parameter's own type and reads it back through the typed getter.
        /// </summary>
        static void SetAndReadBack(albetecConfigurationParameter parameter)
        {
            // Long is set to min plus one, which stays in range when max exceeds min; Bool is
            // flipped so that the set is a real change; Double is set to its max; Enum uses the
            // last listed value after checking its texts; any other type gets the string albetec.
            switch (parameter.getType())
            {
                case albetecParameterType.Long:
                    parameter.setLongValue(parameter.getLongMin() + 1);
                    Assert.Equal(parameter.getLongMin() + 1, parameter.getLongValue());
                    break;
                case albetecParameterType.Bool:
                    bool value = !parameter.getBoolValue();
                    parameter.setBoolValue(value);
                    Assert.Equal(value, parameter.getBoolValue());
                    break;
                case albetecParameterType.Double:
                    parameter.setDoubleValue(parameter.getDoubleMax());
                    Assert.Equal(parameter.getDoubleMax(), parameter.getDoubleValue());
                    break;
                case albetecParameterType.Enum:
                    string last = parameter.getEnumValues()[parameter.getEnumValues().Count - 1];
                    Assert.False(string.IsNullOrEmpty(parameter.getEnumFriendly(last)));
                    Assert.False(string.IsNullOrEmpty(parameter.getEnumDescription(last)));
                    parameter.setValue(last);
                    Assert.Equal(last, parameter.getValue());
                    break;
                default:
                    parameter.setValue("albetec");
                    Assert.Equal("albetec", parameter.getValue());
                    break;
            }
        }

        [Fact]
        public void AConfigurationIsEditedWrittenAndLoaded()
        {
            string file = Path.Combine(fx.Dir, "edited.config");
            using (albetecConfiguration configuration = NewConfiguration())
            {
                // Looks up the SIP_TRUNK endpoint kind; its flags must be a subset of all flags.
                Assert.False(string.IsNullOrEmpty(configuration.getEndpointDescription("SIP_TRUNK")));
                Assert.False(string.IsNullOrEmpty(configuration.getEndpointFriendly("SIP_TRUNK")));
                Assert.NotNull(configuration.getEndpointCountry("SIP_TRUNK"));
                List<string> flags = configuration.getFlags();
                Assert.Subset(new HashSet<string>(flags), new HashSet<string>(configuration.getEndpointFlags("SIP_TRUNK")));
                Assert.False(string.IsNullOrEmpty(configuration.getFlagFriendly(flags[0])));
                Assert.False(string.IsNullOrEmpty(configuration.getFlagDescription(flags[0])));

                // Arguments are name, comment and endpoint kind; the comment can then be replaced.
                albetecConfigurationEndpoint endpoint = configuration.addEndpoint("edited", "first comment", "SIP_TRUNK");
                endpoint.setComment("second comment");
                Assert.Equal("second comment", endpoint.getComment());
                endpoint.setEnabled(false);
                Assert.False(endpoint.isEnabled());
                endpoint.setEnabled(true);

                // Codecs go in as G711A then G711U; moving G711U to index 0 reverses the order,
                // and removing it leaves G711A.
                albetecConfigurationCodec alaw = endpoint.addCodec("G711A");
                albetecConfigurationCodec ulaw = endpoint.addCodec("G711U");
                Assert.False(string.IsNullOrEmpty(alaw.getFriendlySuffix()));
                Assert.False(string.IsNullOrEmpty(endpoint.getCodecFriendly("G711A")));
                Assert.False(string.IsNullOrEmpty(endpoint.getCodecDescription("G711A")));
                endpoint.moveCodec(ulaw, 0);
                Assert.Equal(new List<string> { "G711U", "G711A" }, endpoint.getCodecs());
                endpoint.removeCodec(ulaw);
                Assert.Equal(new List<string> { "G711A" }, endpoint.getCodecs());

                List<albetecParameterType> types = new List<albetecParameterType>();
                foreach (albetecConfigurationParameter parameter in endpoint.getParameters())
                {
                    types.Add(parameter.getType());
                    // Constant endpoint parameters are not written, while the codec loop below
                    // writes every parameter.
                    if (parameter.getPresence() != albetecParameterPresence.Constant)
                    {
                        SetAndReadBack(parameter);
                    }
                    List<string> groups = endpoint.getParameterGroups();
                    // A group's index is its position in getParameterGroups, and each parameter's
                    // getGroupIndex must match it.
                    Assert.Equal(groups.IndexOf(parameter.getGroup()), endpoint.getParameterGroupIndex(parameter.getGroup()));
                    Assert.Equal(parameter.getGroupIndex(), endpoint.getParameterGroupIndex(parameter.getGroup()));
                }
                foreach (albetecConfigurationParameter parameter in alaw.getParameters())
                {
                    types.Add(parameter.getType());
                    SetAndReadBack(parameter);
                    Assert.False(string.IsNullOrEmpty(alaw.getParameterGroupFriendly(parameter.getGroup())));
                }
                // The endpoint and codec parameters together must cover five distinct parameter
                // types.
                Assert.Equal(5, new HashSet<albetecParameterType>(types).Count);
                Assert.Equal(new List<string> { "edited" }, configuration.getEndpoints());

                // Written before the configuration is disposed at the end of the using block.
                configuration.writeToFile(file);
            }
            try
            {
                // After loading, the system has only the stack named "edited", carrying the last
                // comment that was set.
                fx.System.configLoad(file);
                Assert.Equal(new List<string> { "edited" }, fx.System.getStacks());
                Assert.Equal("second comment", fx.System.getStackComment("edited"));
            }
            finally
            {
                // Loads the fixture's file again, so later tests see the original stacks.
                fx.System.configLoad(fx.ConfigFile);
            }
        }

        [Fact]
        public void BadValuesAndUnknownNamesThrowAndNameTheParameter()
        {
            using (albetecConfiguration configuration = NewConfiguration())
            {
                // The comment may be null.
                albetecConfigurationEndpoint endpoint = configuration.addEndpoint("bad", null, "SIP_TRUNK");
                albetecConfigurationParameter port = endpoint.getParameterByName(Port);

                // 70000 is rejected with InvalidParameterRange; the exception carries the same
                // parameter object, and the port keeps its previous 5060.
                albetecConfigurationException range = Assert.Throws<albetecConfigurationException>(() => port.setLongValue(70000));
                Assert.Equal(albetecConfigurationError.InvalidParameterRange, range.getErrorCode());
                Assert.Same(port, range.getParameter());
                Assert.Equal(5060, port.getLongValue());

                albetecConfigurationException unknown = Assert.Throws<albetecConfigurationException>(() => endpoint.getParameterByName("NO_SUCH_PARAMETER"));
                Assert.Equal(albetecConfigurationError.DoesNotExist, unknown.getErrorCode());

                // A second endpoint with the name "bad" fails as Duplicate.
                albetecConfigurationException duplicate = Assert.Throws<albetecConfigurationException>(() => configuration.addEndpoint("bad", null, "SIP_TRUNK"));
                Assert.Equal(albetecConfigurationError.Duplicate, duplicate.getErrorCode());

                // A path in a missing folder fails with the File error.
                albetecConfigurationException file = Assert.Throws<albetecConfigurationException>(() => configuration.writeToFile("/nonexistent-folder/x.config"));
                Assert.Equal(albetecConfigurationError.File, file.getErrorCode());
            }
        }

        [Fact]
        public void NewEndpointsGetTheNextFreeSignallingPort()
        {
            using (albetecConfiguration configuration = NewConfiguration())
            {
                // Ports go up in steps of 2: a gets 5060 and b gets 5062; once a moves to 5064, c
                // takes the free 5060, and d gets 5066 because 5060, 5062 and 5064 are all taken.
                albetecConfigurationEndpoint first = configuration.addEndpoint("a", null, "SIP_TRUNK");
                albetecConfigurationEndpoint second = configuration.addEndpoint("b", null, "SIP_TRUNK");
                Assert.Equal(5060, first.getParameterByName(Port).getLongValue());
                Assert.Equal(5062, second.getParameterByName(Port).getLongValue());

                first.getParameterByName(Port).setLongValue(5064);
                albetecConfigurationEndpoint third = configuration.addEndpoint("c", null, "SIP_TRUNK");
                Assert.Equal(5060, third.getParameterByName(Port).getLongValue());
                albetecConfigurationEndpoint fourth = configuration.addEndpoint("d", null, "SIP_TRUNK");
                Assert.Equal(5066, fourth.getParameterByName(Port).getLongValue());
            }
        }
    }
}
