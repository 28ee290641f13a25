/*
 * xUnit tests that fix the expected results of the Util IPv4 address, subnet mask and same-subnet
 * checks, and of a few values read through the Setting singleton.
 */
using SIW.util;
using Xunit;

namespace SIW.Tests
{
    public class UtilTests
    {
        [Fact]
        public void isValidIPTakesFourDottedParts()
        {
            Assert.True(Util.isValidIP("192.168.1.255"));
            Assert.False(Util.isValidIP("192.168.1.256"));
            Assert.False(Util.isValidIP("192.168.1"));
            Assert.False(Util.isValidIP("192.168.1.x"));
            Assert.False(Util.isValidIP(""));
        }

        [Fact]
        public void ckeckSubnetMaskTakesOnesThenZeros()
        {
            Assert.True(Util.ckeckSubnetMask("255.255.240.0"));
            Assert.False(Util.ckeckSubnetMask("255.0.255.0"));
            Assert.False(Util.ckeckSubnetMask("255.255.255"));
        }

        [Fact]
        public void isSameSubnetComparesTheNetworkParts()
        {
            Assert.True(Util.isSameSubnet("255.255.255.0", "192.168.1.10", "192.168.1.1"));
            Assert.False(Util.isSameSubnet("255.255.255.0", "192.168.2.10", "192.168.1.1"));
            // An empty second address makes the check false rather than matching.
            Assert.False(Util.isSameSubnet("255.255.255.0", "192.168.1.10", ""));
        }

        [Fact]
        public void settingFileOverridesDefaults()
        {
            // The expected values below are tied to the settings that Setting.getInstance
            // supplies, so changing those settings breaks this test.
            Setting setting = Setting.getInstance();
            Assert.Equal("Discover", setting.getSetting(Setting.KEY_MAIN_BUTTON_SCAN));
            Assert.Equal("127.0.0.1", setting.getSetting(Setting.KEY_BROADCAST_ADDRESS));
            Assert.Equal("Configure", setting.getSetting(Setting.KEY_MAIN_BUTTON_CONFIG));
            Assert.Equal(64515, setting.broadcasePort);
        }
    }
}
