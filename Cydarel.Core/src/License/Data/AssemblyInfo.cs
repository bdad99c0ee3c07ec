using System;

namespace Cydarel.Core.License.Data
{
	/// <summary>
	/// Kometenklasse für die Informationen zu einem Assembly
	/// </summary>
	public sealed class AssemblyInfo
	{
		private string _name = null;
		private string _version = null;

		private CydarelLicense.Classes _classes = null;

		public CydarelLicense.Classes Classes 
		{
			get
			{
				if (this._classes == null)
				{
					this._classes = new CydarelLicense.Classes();
				}
				return this._classes;
			}
		}

		public string Version 
		{
			get
			{
				if (this._version != null)
				{
					this._version = this._version.Trim();
				}
				return this._version;
			}
			set
			{
				this._version = value;
			}
		}

		public string Name 
		{
			get
			{
				if (this._name != null)
				{
					this._name = this._name.Trim();
				}
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public AssemblyInfo()
		{
		}

		public AssemblyInfo(string name, string version)
		{
			this._name = name;
			this._version = version;
		}
	}
}
