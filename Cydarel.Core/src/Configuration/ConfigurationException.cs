#region Using directives

using System;

#endregion

namespace Cydarel.Core.Configuration
{
	/// <summary>
	/// A subclass of Exception to represent 
	/// errors that occur while dealing with
	/// the ConfigurationProvider class.
	/// </summary>
	public class ConfigurationException : Cydarel.Core.Exceptions.BaseApplicationException 
	{
		/// <summary>
		/// Initializes a new instance of the ConfigurationException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		public ConfigurationException(string message) : base(message){}
		
		/// <summary>
		/// Initializes a new instance of the ConfigurationException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		/// <param name="number">
		/// A server specific error number that can be used to return
		/// detailed error information.
		/// </param>
		public ConfigurationException(string message, string number) : base(message, number){}
		
		/// <summary>
		/// Initializes a new instance of the ConfigurationException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		/// <param name="innerException">The exception that is the underlying cause of the current exception</param>
		public ConfigurationException(string message, System.Exception innerException) : base(message, innerException){}

		/// <summary>
		/// Initializes a new instance of the ConfigurationException class.
		/// </summary>
		/// <param name="message">A description of the error.</param>
		/// <param name="number">
		/// A server specific error number that can be used to return
		/// detailed error information.
		/// </param>
		/// <param name="innerException">The exception that is the underlying cause of the current exception</param>
		public ConfigurationException(string message, string number, System.Exception innerException) : base(message, number, innerException){}
	}
}
