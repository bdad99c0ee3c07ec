namespace Cydarel.Core.Exceptions
{
	using System;
	using System.Reflection;
	using System.Diagnostics;

	
	/// <summary>
	/// Erzeugt ein SystemException für der aktuelle Tiefe innerhalb des StackTrace
	/// Wird diese Exception zurückgegeben, ist der StackTrace bis in diese Methode
	/// hinein verfolgbar.
	/// </summary>
	public class BaseSystemException : SystemException
	{
		/// <summary>
		/// Captured when the exception is created; skipping the constructor's own frame leaves the
		/// creating method as frame 0.
		/// </summary>
		private StackTrace _trace = new StackTrace(1, true);
		/// <summary>
		/// Stays null unless a constructor taking a number is used.
		/// </summary>
		private string _number = null;

		public string ErrorNumber 
		{
			get
			{
				return this._number;
			}
		}

		private StackTrace StackTraceObject 
		{
			get
			{
				if (this._trace == null)
				{
					// Passing true asks for file and line data, which needs debug symbols; without
					// them the line and column are 0 and the file name is null.
					this._trace = new StackTrace(true);
				}
				return this._trace;
			}
		}

		public int LineNumber 
		{
			get
			{
				StackFrame frame = null;

				// Frame 0 is the method that created the exception.
				frame = this.StackTraceObject.GetFrame(0);
				if (frame != null)
				{
					return frame.GetFileLineNumber();
				}
				return 0;
			}
		}

		public int ColumnNumber 
		{
			get
			{
				StackFrame frame = null;

				frame = this.StackTraceObject.GetFrame(0);
				if (frame != null)
				{
					return frame.GetFileColumnNumber();
				}
				return 0;
			}
		}

		public string FileName 
		{
			get
			{
				StackFrame frame = null;

				frame = this.StackTraceObject.GetFrame(0);
				if (frame != null)
				{
					return frame.GetFileName();
				}
				return null;
			}
		}

		public MethodBase Method 
		{
			get
			{
				StackFrame frame = null;

				frame = this.StackTraceObject.GetFrame(0);
				if (frame != null)
				{
					return frame.GetMethod();
				}
				return null;
			}
		}


		public BaseSystemException(string message): 
			base(message)
		{
		}

		public BaseSystemException(string message, string number): 
			base(message)
		{
			this._number = number;
		}

		public BaseSystemException(string message, Exception innerException) : 
			base(message, innerException)
		{
		}

		public BaseSystemException(string message, string number, Exception innerException) :
			base(message, innerException) 
		{
			this._number = number;
		}
	}
}
