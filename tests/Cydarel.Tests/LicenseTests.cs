/*
 * Checks how the licence layer refuses types without a licence or without product information,
 * using its error numbers. It also round-trips MachineInfo and AddressInfo through Encrypt and
 * Decrypt, checks that empty or malformed licence text is handled, and loads AppSettings from a
 * file written into its generated folder. The facts that write files delete them again in finally
 * blocks.
 */
using System;
using System.IO;
using System.Xml;
using Cydarel.Core.Configuration.Xml;
using Cydarel.Core.License;
using Cydarel.Core.License.Data;
using Cydarel.Core.Xml;
using Xunit;
using Zalsalor.Store;

namespace Cydarel.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void ValidateWithoutLicenceRefuses()
        {
            // XmlHelper has no licence here, so validation fails with JC 10017. The message starts
            // with the number and two spaces, the same layout Log gives its messages.
            CydarelLicenseException ex = Assert.Throws<CydarelLicenseException>(() => CydarelLicenseManager.Validate(typeof(XmlHelper)));
            Assert.Equal("JC 10017", ex.ErrorNumber);
            Assert.StartsWith("JC 10017  ", ex.Message);
            Assert.False(CydarelLicenseManager.IsRequest);
        }

        [Fact]
        public void ValidateWithoutProductInfoRefuses()
        {
            // The test assembly's own type fails earlier, with JC 10020, because it carries no
            // product information.
            CydarelLicenseException ex = Assert.Throws<CydarelLicenseException>(() => CydarelLicenseManager.Validate(typeof(LicenseTests)));
            Assert.Equal("JC 10020", ex.ErrorNumber);
        }

        [Fact]
        public void MachineInfoSurvivesEncryptAndDecrypt()
        {
            MachineInfo info = new MachineInfo();
            int i = 0;
            foreach (var property in typeof(MachineInfo).GetProperties())
            {
                // Every property must be a writable string, or SetValue throws. Each one gets a
                // distinct padded value such as " value0 ".
                property.SetValue(info, " value" + (i++) + " ");
            }

            MachineInfo back = Behind.Licence(() => MachineInfo.Decrypt(info.Encrypt()));

            foreach (var property in typeof(MachineInfo).GetProperties())
            {
                // The spaces do not survive: the original and the decrypted values must match and
                // start with "value", so " value0 " is read back as "value0".
                Assert.Equal(property.GetValue(info), property.GetValue(back));
                Assert.StartsWith("value", (string)property.GetValue(back));
            }
            // An empty text decrypts to null rather than throwing.
            Assert.Null(MachineInfo.Decrypt(""));
        }

        [Fact]
        public void AddressInfoSurvivesEncryptAndDecrypt()
        {
            AddressInfo info = Behind.Licence(() => new AddressInfo());
            Behind.Licence(() =>
            {
                info.ClientID = "42";
                info.FirstName = "Erika";
                info.LastName = "Muster";
                info.Street = "Weg 1";
                info.ZIP = "12345";
                info.City = "Stadt";
                info.Country = "DE";
                info.Mail = "e@example.org";
            });
            string text = Behind.Licence(() => info.Encrypt());
            // The encrypted text must not contain a plaintext field value.
            Assert.DoesNotContain("Erika", text);

            AddressInfo back = Behind.Licence(() => AddressInfo.Decrypt(text));

            foreach (var property in typeof(AddressInfo).GetProperties())
            {
                Assert.Equal(property.GetValue(info), property.GetValue(back));
            }
        }

        [Fact]
        public void AddressInfoWithEmptyFieldLoads()
        {
            AddressInfo info = Behind.Licence(() => new AddressInfo());
            Behind.Licence(() => { info.ClientID = "7"; info.City = "Stadt"; });
            AddressInfo back = Behind.Licence(() => AddressInfo.Decrypt(info.Encrypt()));

            Assert.Equal("7", back.ClientID);
            Assert.Equal("Stadt", back.City);
            // A field that was never set comes back as an empty string, not null.
            Assert.Equal("", back.Street);
        }

        [Fact]
        public void LicenceDecryptSkipsEmptyAndBadText()
        {
            Assert.Null(CydarelLicense.Decrypt(null));
            Assert.Null(CydarelLicense.Decrypt(""));
            // Text that is not a licence throws, but the fact accepts any exception type.
            Assert.ThrowsAny<Exception>(() => CydarelLicense.Decrypt("not a licence"));
            Assert.False(CydarelLicenseManager.IsRequest);

            LicenseRemoteObject store = new LicenseRemoteObject();
            // RunTimePath is joined without a separator, so it must end with one. A runtime
            // licence file that cannot be read is skipped, and the lookup returns null instead of
            // throwing.
            string file = store.RunTimePath + "bad.jrl";
            File.WriteAllText(file, "not a licence");
            try
            {
                Assert.Null(store.ExistRuntimeLicense("Cydarel.Core", "1.0", "CYDAREL-CORE"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AppSettingsLoadsItsFile()
        {
            string path = AppSettings.GeneratePath(false);
            // Both generated paths end in a separator, so a file name can be appended directly, as
            // is done for settings.xml.
            Assert.EndsWith(Path.DirectorySeparatorChar.ToString(), path);
            Assert.EndsWith(Path.DirectorySeparatorChar.ToString(), AppSettings.GeneratePath(true));

            Directory.CreateDirectory(path);
            File.WriteAllText(path + "settings.xml", "<appSettings><add key=\"a\" value=\"1\"/><add key=\"b\" value=\"2\"/></appSettings>");
            try
            {
                AppSettings settings = new AppSettings();
                Behind.Licence(() => settings.Load());

                // The "add" elements load in document order, so the second entry is key "b" with
                // value "2".
                Assert.Equal(2, settings.Entries.Count);
                Assert.Equal("b", ((Cydarel.Core.Configuration.Entry)settings.Entries[1]).Key);
                Assert.Equal("2", ((Cydarel.Core.Configuration.Entry)settings.Entries[1]).Value);
            }
            finally
            {
                File.Delete(path + "settings.xml");
            }
        }
    }
}
