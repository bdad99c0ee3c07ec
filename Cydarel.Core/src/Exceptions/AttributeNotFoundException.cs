namespace Cydarel.Core.Exceptions
{
	/// <summary>
	/// Thrown when an assembly lacks an attribute that it must carry.
	/// </summary>
	public class AttributeNotFoundException : BaseApplicationException
	{
		public AttributeNotFoundException(string message) : base(message){}
	}
}
