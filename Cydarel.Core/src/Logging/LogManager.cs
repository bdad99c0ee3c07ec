/*
 * Wraps log4net behind a lazily created singleton that holds the LogConfig handed to each Log.
 * GetLogger makes sure the singleton exists. If no config file was loaded, it first resets log4net
 * and installs a console appender that only passes Warn and above. Config resets everything, may
 * load and watch an XML config file, and then stores the given config. Each Log keeps the config
 * that was current when it was created, so Config must run before GetLogger.
 */
namespace Cydarel.Core.Logging{
using System;
using Cydarel.Core.License;
using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Layout;
using System.IO;
using log4net.Core;

  public sealed class LogManager  {

    // Attributes
    private static LogManager _logMan = null;
    private LogConfig _config = null;
    /// <summary>
    /// Set only by Config after it loads a file; while this is false, CheckConfig installs the
    /// console fallback.
    /// </summary>
    private static bool _configFileLoaded = false;

    // Constructors
    private LogManager() { }
    ~LogManager() {
      // Only the current instance shuts log4net down; one that was replaced must not drop the new setup.
      if (_logMan == this)
        Dispose();
    }

    // Methods
    public static void Dispose() {
      _logMan = null;
      _configFileLoaded = false;
      try {
        log4net.LogManager.Shutdown();
        log4net.LogManager.ShutdownRepository();
        GC.Collect();
      }
      catch {}
    }

    private static void GetLicense() {
      CydarelLicenseManager.Validate(typeof(LogManager));
    }

    public static Log GetLogger(string name) {
      Log log = null;
      log = new Log();
      CheckConfig();
      // Only the reference is copied at creation, so a later Config call does not change this Log.
      log._config = _logMan._config;
      log._logger = log4net.LogManager.GetLogger(name);
      return log;
    }

    public static Log GetLogger(Type type) {
      Log log = null;
      log = new Log();
      CheckConfig();
      log._config = _logMan._config;
      log._logger = log4net.LogManager.GetLogger(type);
      return log;
    }

    public static void Config(LogConfig config) {
      GetLicense();
      if (_logMan != null)
        Dispose();
      if (config != null && config.ConfigFile != null) {
        FileInfo file = new FileInfo(config.ConfigFile);
        DOMConfigurator.ConfigureAndWatch(file);
        _configFileLoaded = true;
      }
      CheckConfig();
      // This overwrites any defaults CheckConfig installed, so Config(null) leaves a null config
      // while the console fallback stays active.
      _logMan._config = config;
    }

    private static void CheckConfig() {
      LogConfig defaults = null;
      ConsoleAppender appender = null;
      
      if (_logMan == null) {
        _logMan = new LogManager();
        if (_configFileLoaded == false) {
          // Dispose clears _logMan and shuts log4net down, so a second instance has to be created
          // below.
          Dispose();
          appender = new ConsoleAppender();
          appender.Layout = new PatternLayout("%d (%c) [%-5p] - %m%n");
          appender.Name = "Not configured ConsoleAppender";
          appender.Target = "Console.Out";
          appender.Threshold = log4net.Core.Level.Warn;
          defaults = new LogConfig();
          defaults.SaveLogEvents = false;
          defaults.Silent = true;
          defaults.ApplicationName = "Not configured Logger";
          _logMan = new LogManager();
          _logMan._config = defaults;
          BasicConfigurator.Configure(appender);
        }
      }
    }
  }
}
