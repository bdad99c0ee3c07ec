/*
 * Holds one class name in a plain get/set property, set through either constructor; unlike the
 * address fields, the value is returned untrimmed.
 */
using Cydarel.Core.Logging;

namespace Cydarel.Core.License.Data
{
	/// <summary>
	/// Kometenklasse für ClassInfo
	/// </summary>
	public sealed class ClassInfo
	{
		private string _className = null;

		public string ClassName 
		{
			get
			{
				return this._className;
			}
			set
			{
				this._className = value;
			}
		}

		public ClassInfo()
		{
		}

		public ClassInfo(string className)
		{
			this._className = className;
		}
	}
}
