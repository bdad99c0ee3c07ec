namespace Cydarel.Core.Configuration
{
	/// <summary>
	/// Adds no members of its own; key and value go unchanged to Child.
	/// </summary>
	public class Entry : Child
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the Entry class.
		/// </summary>
		public Entry(string key, string value) : base(key, value){}
		#endregion
	}
}
