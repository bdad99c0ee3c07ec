/*
 * Covers Log and LogManager. Numbered messages take their text from resources with "$" tokens
 * filled in, and rethrown exceptions get a number prefix. Unknown numbers fall back to a default
 * text, and exceptions that lack a message constructor are wrapped. Recent events are saved to a
 * bounded static queue. The file also checks how ResourceHandler finds a resource assembly,
 * including assemblies compiled during the test and placed in a folder beside the application.
 * LogManager is disposed after each fact.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Reflection;
using Cydarel.Core.Configuration;
using Cydarel.Core.Exceptions;
using Cydarel.Core.License;
using Cydarel.Core.Logging;
using Cydarel.Core.Resource;
using Microsoft.CSharp;
using Xunit;

namespace Cydarel.Tests
{
    public class LogTests : IDisposable
    {
        private Log _log = LogManager.GetLogger(typeof(LogTests));

        public void Dispose()
        {
            LogManager.Dispose();
        }

        private static Queue SavedEvents()
        {
            // The saved events live in the private static field _logEvents, shared by every Log,
            // so it is read through reflection and must be cleared between facts.
            return (Queue)typeof(Log).GetField("_logEvents", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        private Log SavingLogger(int saveCount)
        {
            LogConfig config = new LogConfig();
            config.SaveLogEvents = true;
            config.SaveCount = saveCount;
            Behind.Licence(() => LogManager.Config(config));
            Log log = LogManager.GetLogger("saving");
            // The warning logged here is cleared right away, so the queue holds only the events
            // the fact logs afterwards.
            Behind.Licence(() => log.Warn("JC 50002"));
            SavedEvents().Clear();
            return log;
        }

        [Fact]
        public void ConfigOutlivesTheManagerItReplaced()
        {
            // The replaced manager is finalised at the collector's leisure, so the swap is repeated.
            for (int i = 0; i < 100; i++)
            {
                LogConfig config = new LogConfig();
                Behind.Licence(() => LogManager.Config(config));
                // Forcing a collection and running pending finalisers lets a replaced manager's
                // finaliser run. A logger created afterwards must still see the newest config.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                Assert.Same(config, LogManager.GetLogger("later")._config);
            }
        }

        [Fact]
        public void NumberedMessageComesFromResourcesWithTokens()
        {
            ConfigurationException ex = Behind.Licence(() => Assert.Throws<ConfigurationException>(
                () => _log.Error(new ConfigurationException("JC 50001"), new string[] { "a.txt", "C:" })));

            // The resource text "Datei $ fehlt in $" takes the tokens in order, giving "Datei
            // a.txt fehlt in C:". The message is the number, two spaces, then that text.
            Assert.Equal("JC 50001  Datei a.txt fehlt in C:", ex.Message);
            Assert.Equal("JC 50001", ex.ErrorNumber);
            Assert.False(CydarelLicenseManager.IsRequest);
        }

        [Fact]
        public void RethrowKeepsNumberOfApplicationAndLicenceExceptions()
        {
            ConfigurationException config = Behind.Licence(() => Assert.Throws<ConfigurationException>(
                () => _log.Fatal(new ConfigurationException("Kaputt", "JC 12345"))));
            Assert.Equal("JC 12345", config.ErrorNumber);
            // An explicit number is put in front of the text. A message that already starts with
            // its number, as in the licence exception below, is kept as it is and gets no second
            // prefix.
            Assert.Equal("JC 12345  Kaputt", config.Message);

            CydarelLicenseException licence = Behind.Licence(() => Assert.Throws<CydarelLicenseException>(
                () => _log.Warn(new CydarelLicenseException("JC 99999  Alter Text"))));
            Assert.Equal("JC 99999", licence.ErrorNumber);
            Assert.Equal("JC 99999  Alter Text", licence.Message);
        }

        [Fact]
        public void UnknownNumberGetsDefaultText()
        {
            ConfigurationException ex = Behind.Licence(() => Assert.Throws<ConfigurationException>(
                () => _log.Error(new ConfigurationException("jc 77777"))));

            // The lower-case "jc" is upper-cased. With no resource for 77777, the default text is
            // used.
            Assert.Equal("JC 77777", ex.ErrorNumber);
            Assert.Equal("JC 77777  An Message should showed to you, but they could not found", ex.Message);
        }

        /// <summary>
        /// Has only the parameterless constructor, so Log cannot rebuild it with a new message.
        /// </summary>
        private class PlainException : Exception
        {
        }

        [Fact]
        public void ExceptionWithoutMessageConstructorIsWrapped()
        {
            BaseSystemException ex = Behind.Licence(() => Assert.Throws<BaseSystemException>(
                () => _log.Error(new PlainException())));

            // Such an exception is wrapped in BaseSystemException under JC 00001, using the
            // default Exception message. The original is kept as the inner exception.
            Assert.StartsWith("JC 00001  Exception of type", ex.Message);
            Assert.IsType<PlainException>(ex.InnerException);
        }

        [Fact]
        public void ErrorWithoutThrowLogsAndSaves()
        {
            Log log = SavingLogger(30);

            Behind.Licence(() => log.Error(new ConfigurationException("JC 50001"), false, new string[] { "x", "y" }));
            Behind.Licence(() => log.Info("Nur ein Text"));

            // Saved entries use one space between number and text, unlike exception messages.
            // Plain text without a number is saved under JC 00001.
            Assert.Equal(new object[] { "JC 50001 Datei x fehlt in y", "JC 00001 Nur ein Text" }, SavedEvents().ToArray());
        }

        [Fact]
        public void SavedEventsKeepSaveCountEntries()
        {
            Log log = SavingLogger(3);

            for (int i = 1; i <= 5; i++)
            {
                Behind.Licence(() => log.Warn("Meldung " + i));
            }

            // With SaveCount 3, five warnings leave only the last three, because the oldest
            // entries are dropped first.
            Assert.Equal(new object[] { "JC 00001 Meldung 3", "JC 00001 Meldung 4", "JC 00001 Meldung 5" }, SavedEvents().ToArray());
        }

        [Fact]
        public void ResourceHandlerReadsTheNamedResourceAssembly()
        {
            Assembly resources = ResourceHandler.SearchResourceAssembly(typeof(LogTests).Assembly);
            // The test assembly names itself as the resource assembly, while the assembly of Log
            // is refused with AttributeNotFoundException.
            Assert.Equal("Cydarel.Tests", resources.GetName().Name);

            ResourceHandler handler = Behind.Licence(() => new ResourceHandler(resources));
            Assert.Equal("Speichern fertig", handler.GetString("JC 50002"));
            Assert.Equal("Datei $ fehlt in $", handler.GetObject("JC 50001"));
            // A key with no resource gives null, not the default text that Log uses.
            Assert.Null(handler.GetString("JC 40404"));
            Assert.Contains("Cydarel.Tests.messages.resources", handler.GetResourceNames());
            Assert.NotNull(handler.CreateResourceStream("Cydarel.Tests.messages.resources"));
            handler.Dispose();

            Assert.Throws<AttributeNotFoundException>(() => ResourceHandler.SearchResourceAssembly(typeof(Log).Assembly));
        }

        private static string Compile(string folder, string name, string source)
        {
            Directory.CreateDirectory(folder);
            // References the Core assembly so that its attributes compile. The returned path is
            // where the DLL is written.
            CompilerParameters options = new CompilerParameters(new string[] { typeof(Log).Assembly.Location }, Path.Combine(folder, name + ".dll"));
            new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            return options.OutputAssembly;
        }

        [Fact]
        public void ResourceFileIsFoundByItsAssemblyNameBesideTheApplication()
        {
            // A random folder keeps separate runs apart, and the recursive delete removes both
            // compiled assemblies.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Assembly application = Assembly.LoadFile(Compile(Path.Combine(root, "app"), "Anwendung",
                    "[assembly: Cydarel.Core.Resource.Attributes.ComposerFileName(\"Texte.dll\", \"Texte\")]"));
                Compile(Path.Combine(root, "texte"), "Texte", "");

                // Texte.dll is not in the application's folder, so the folders beside it are searched.
                Assert.Equal("Texte", ResourceHandler.SearchResourceAssembly(application).GetName().Name);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
