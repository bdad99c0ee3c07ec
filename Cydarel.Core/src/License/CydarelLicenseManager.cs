using System;
using System.ComponentModel;
using System.Reflection;

namespace Cydarel.Core.License
{
	/// <summary>
	/// Entry of every licence check: asks the CydarelLicenseProvider for the licence of a type.
	/// </summary>
	public sealed class CydarelLicenseManager
	{
		private static CydarelLicenseProvider _provider = null;

		private static CydarelLicenseProvider Provider
		{
			get
			{
				if (_provider == null)
				{
					_provider = new CydarelLicenseProvider();
				}
				return _provider;
			}
		}

		/// <summary>
		/// Raised around licence work; while raised Validate returns the master licence.
		/// </summary>
		internal static bool IsRequest
		{
			get
			{
				return Provider._isRequest;
			}
			set
			{
				Provider._isRequest = value;
			}
		}

		private CydarelLicenseManager()
		{
		}

		/// <summary>
		/// Returns the licence of the type, or throws CydarelLicenseException.
		/// </summary>
		public static CydarelLicense Validate(Type type)
		{
			bool isDesignMode = false;
			bool isServerOnline = false;

			if (!IsRequest)
			{
				isDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
				isServerOnline = Helper.IsServerOnline();
				Provider._licensedAssembly = Assembly.GetEntryAssembly();
			}
			return Provider.GetLicense(type, isDesignMode, isServerOnline, true);
		}
	}
}
