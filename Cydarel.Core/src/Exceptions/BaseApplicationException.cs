/*
 * Gives application exceptions an optional error number next to the message and inner exception,
 * and passes the message and cause on to ApplicationException unchanged.
 */
namespace Cydarel.Core.Exceptions
{
	using System;

	/// <summary>
	/// Basis der Anwendungsfehler; trägt wie BaseSystemException eine Fehlernummer.
	/// </summary>
	public class BaseApplicationException : ApplicationException
	{
		private string _number = null;

		/// <summary>
		/// Null unless one of the two constructors that take a number was used, and stored as given
		/// without any checks.
		/// </summary>
		public string ErrorNumber 
		{
			get
			{
				return this._number;
			}
		}

		public BaseApplicationException(string message): 
			base(message)
		{
		}

		public BaseApplicationException(string message, string number): 
			base(message)
		{
			this._number = number;
		}

		public BaseApplicationException(string message, Exception innerException) : 
			base(message, innerException)
		{
		}

		public BaseApplicationException(string message, string number, Exception innerException) :
			base(message, innerException) 
		{
			this._number = number;
		}
	}
}
