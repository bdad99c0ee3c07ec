/*
 * Class attribute that collects license paths into a list; LicensePaths returns that stored list,
 * not a copy.
 */
using System;
using System.Collections;

namespace Cydarel.Core.License.Attributes
{
	/// <summary>
	/// Attribut zur Designzeit-Lizenzprüfung
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DesignLicenseAttribute : Attribute
	{
		private ArrayList _paths = null;

		public ArrayList LicensePaths 
		{
			get
			{
				return this._paths;
			}
		}

		public DesignLicenseAttribute(string path)
		{
			this._paths = new ArrayList();
			this._paths.Add(path);
		}

		public DesignLicenseAttribute(string[] paths)
		{
			this._paths = new ArrayList();

			// Null entries are skipped here, while the single-path constructor adds its argument
			// even if null.
			for (int i = 0; i < paths.Length; i++)
			{
				if (paths[i] != null)
				{
					this._paths.Add(paths[i]);
				}
			}
		}

	}
}
