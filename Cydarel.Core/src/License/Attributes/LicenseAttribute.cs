/*
 * Class attribute that gathers license resource names into a list; LicenseResourceNames hands out
 * that same list, not a copy.
 */
using System;
using System.Collections;

namespace Cydarel.Core.License.Attributes
{
	/// <summary>
	/// Attribut zur Speicherung des Pfades in die Cydarel.jli
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class LicenseAttribute : Attribute
	{
		private ArrayList _resourceNames = null;

		public ArrayList LicenseResourceNames 
		{
			get
			{
				return this._resourceNames;
			}
		}

		public LicenseAttribute(string resourceName)
		{
			this._resourceNames = new ArrayList();
			this._resourceNames.Add(resourceName);
		}

		public LicenseAttribute(string[] resourceNames)
		{
			this._resourceNames = new ArrayList();

			// Nulls in the array are dropped, so the list can be shorter than the array or empty;
			// the single-name constructor keeps even a null.
			for (int i = 0; i < resourceNames.Length; i++)
			{
				if (resourceNames[i] != null)
				{
					this._resourceNames.Add(resourceNames[i]);
				}
			}
		}
	}
}
