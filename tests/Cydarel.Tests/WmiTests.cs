/*
 * Checks the SystemInformation properties against values read directly from Linux /sys and /proc
 * files, with the checks running inside Behind.Licence. The OS version must equal the kernel
 * release and the MAC address must belong to a non-loopback interface. The disk, IDE and SCSI
 * properties must be null.
 */
using System.IO;
using System.Linq;
using Cydarel.Core.WMI;
using Xunit;

namespace Cydarel.Tests
{
    public class WmiTests
    {
        [Fact]
        public void SystemInformationReadsThisMachine()
        {
            Behind.Licence(() =>
            {
                // Collects the MAC address of every interface except loopback, upper-cased because
                // Contains below compares exactly.
                string[] addresses = Directory.GetDirectories("/sys/class/net")
                    .Where(dir => Path.GetFileName(dir) != "lo")
                    .Select(dir => File.ReadAllText(Path.Combine(dir, "address")).Trim().ToUpperInvariant())
                    .ToArray();

                Assert.Equal(File.ReadAllText("/proc/sys/kernel/osrelease").Trim(), SystemInformation.OS_Version);
                Assert.False(string.IsNullOrEmpty(SystemInformation.OS_Name));
                // Fails if OS_Name has leading or trailing whitespace.
                Assert.Equal(SystemInformation.OS_Name.Trim(), SystemInformation.OS_Name);
                Assert.Contains(SystemInformation.Network_MacAddress, addresses);
                Assert.Null(SystemInformation.Harddisk_ID);
                Assert.Null(SystemInformation.IDE_Name);
                Assert.Null(SystemInformation.IDE_Manufacturer);
                Assert.Null(SystemInformation.SCSI_Name);
                Assert.Null(SystemInformation.SCSI_Manufacturer);
            });
        }
    }
}
