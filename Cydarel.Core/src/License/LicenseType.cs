namespace Cydarel.Core.License
{
	/// <summary>
	/// Summary description for LicenseType.
	/// </summary>
	public enum LicenseType
	{
		/// <summary>
		/// Explicit values keep stored numbers stable if members are reordered.
		/// </summary>
		NORMAL  = 0,
		NOCHECK = 1,
		UPDATE = 2
	}
}
