namespace Cydarel.Core.License
{
	/// <summary>
	/// A subclass of Exception to represent 
	/// errors that occur while checking a licence.
	/// </summary>
	public class CydarelLicenseException : Cydarel.Core.Exceptions.BaseApplicationException 
	{
		/// <summary>
		/// Initializes a new instance of the CydarelLicenseException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		public CydarelLicenseException(string message) : base(message){}
		
		/// <summary>
		/// Initializes a new instance of the CydarelLicenseException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		/// <param name="number">The error number.</param>
		public CydarelLicenseException(string message, string number) : base(message, number){}
		
		/// <summary>
		/// Initializes a new instance of the CydarelLicenseException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		/// <param name="innerException">The exception that is the underlying cause of the current exception</param>
		public CydarelLicenseException(string message, System.Exception innerException) : base(message, innerException){}

		/// <summary>
		/// Initializes a new instance of the CydarelLicenseException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		/// <param name="number">The error number.</param>
		/// <param name="innerException">The exception that is the underlying cause of the current exception</param>
		public CydarelLicenseException(string message, string number, System.Exception innerException) : base(message, number, innerException){}
	}
}
