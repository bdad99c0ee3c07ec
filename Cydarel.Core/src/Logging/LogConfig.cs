/*
 * Holds logging and dialog settings as mutable properties with defaults: an owner Form, an
 * IDialogChecker, error, info and question titles, and options for saving log events. Each
 * property only reads or writes its backing field, with no validation or change notification.
 */
using System.Windows.Forms;

namespace Cydarel.Core.Logging
{
	public sealed class LogConfig
	{
		/// <summary>
		/// _checker, _configFile and _owner start null, so their getters return null until a caller
		/// sets them.
		/// </summary>
		private IDialogChecker _checker = null;
		private string _configFile = null;
		private bool _saveLogEvents = false;
		/// <summary>
		/// Defaults to 30, and the setter keeps any int as given, zero or negative included.
		/// </summary>
		private int _saveCount = 30;
		private Form _owner = null;
		private string _applicationName = "Application";
		private bool _silent = true;
		private string _errorTitle = "Applicationerror";
		private string _infoTitle = "Applicationinfo";
		private string _questionTitle = "Applicationquestion";

		/// <summary>
		/// Does nothing, so every default comes from the field initializers above.
		/// </summary>
		public LogConfig()
		{
		}

		public string QuestionTitle
		{
			get
			{
				return _questionTitle;
			}
			set
			{
				_questionTitle = value;
			}
		}
		public string InfoTitle
		{
			get
			{
				return _infoTitle;
			}
			set
			{
				_infoTitle = value;
			}
		}
		public string ErrorTitle
		{
			get
			{
				return _errorTitle;
			}
			set
			{
				_errorTitle = value;
			}
		}
		public bool Silent
		{
			get
			{
				return _silent;
			}
			set
			{
				_silent = value;
			}
		}

		public string ApplicationName
		{
			get
			{
				return _applicationName;
			}
			set
			{	
				_applicationName = value;
			}
		}

		public Form Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		public IDialogChecker DialogChecker
		{
			get
			{
				return _checker;
			}
			set
			{
				_checker = value;
			}
		}
		
		public string ConfigFile
		{
			get
			{
				return _configFile;
			}
			set
			{
				_configFile = value;
			}
		}

		public bool SaveLogEvents
		{
			get
			{
				return _saveLogEvents;
			}
			set
			{
				_saveLogEvents = value;
			}
		}

		public int SaveCount
		{
			get
			{
				return _saveCount ;
			}
			set
			{
				_saveCount = value;
			}
		}
	}
}
