namespace Cydarel.Core.License
{
	/// <summary>
	/// Summary description for LicenseKind.
	/// </summary>
	public enum LicenseKind
	{
		/// <summary>
		/// Explicit values keep stored numbers stable if members are reordered.
		/// </summary>
		MASTER			   = 0,
		FULL_DESIGN_TIME   = 1,
		FULL_RUN_TIME	   = 2,
		FULL			   = 3,
		DEMO_DESIGN_TIME   = 4,
		DEMO_RUN_TIME	   = 5,
		DEMO			   = 6
	}
}
