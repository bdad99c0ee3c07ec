namespace Cydarel.Core.License
{
	/// <summary>
	/// Summary description for ConstraintType.
	/// </summary>
	public enum ConstraintType
	{
		/// <summary>
		/// Values are explicit, so stored numbers keep their meaning if members are reordered.
		/// </summary>
		PER_MACHINE = 0,
		PER_USER    = 1,
		DAYS        = 2,
		NONE        = 3
	}
}
