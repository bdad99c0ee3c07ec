using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Remoting;
using System.Windows.Forms;
using log4net;
using log4net.Layout;
using logUtils = log4net.Util.LogLog;


using Cydarel.Core.Exceptions;
using Cydarel.Core.Logging.Forms;
using Cydarel.Core.Resource;

using Cydarel.Core;

namespace Cydarel.Core.Logging
{
	/// <summary>
	/// Sealed logging front end. Every public overload records the caller's assembly, resolves a
	/// numbered, localized text, logs it, keeps it in memory and then shows a dialog or throws.
	/// </summary>
	public sealed class Log 
	{
		internal LogConfig _config = null;
		internal LogConfig LogConfig
		{
			get
			{
				if(_config == null)
				{
					_config = new LogConfig();
				}

				return _config;
			}

		}

		/// <summary>
		/// Must be assigned before any logging call, because the Is...Enabled properties
		/// dereference it without a null check.
		/// </summary>
		internal ILog _logger = null; 
		
		private const string DEFAULT_MESSAGE = "An Message should showed to you, but they could not found";
		private const string DEFAUTL_NUMBER = "JC 00001";

		private string ActMessage
		{
			get{return  _actMessage;}
		}
		
		private string ActNumber
		{
			get{return  _actNumber;}
		}

		/// <summary>
		/// Overwritten by every GetResourceMessage call. A Warn, Error or Fatal call with both
		/// message and exception null skips that call and so reuses the previous call's number and
		/// text.
		/// </summary>
		private string _actMessage = DEFAULT_MESSAGE;
		private string _actNumber = DEFAUTL_NUMBER;

		/// <summary>
		/// Static, so all Log instances share one queue, sized from the SaveCount of the first
		/// instance that touches it.
		/// </summary>
		private static Queue _logEvents = null;

		private Queue  LogEvents
		{
			get
			{
				if(_logEvents == null)
				{
					_logEvents = new Queue(LogConfig.SaveCount);
				}

				return _logEvents;
			}
		}

		/// <summary>
		/// IsDebugEnabled
		/// </summary>
		public bool IsDebugEnabled
		{
			get 
			{
				return _logger.IsDebugEnabled;
			}
		}
		public bool IsInfoEnabled
		{
			get
			{
				return _logger.IsInfoEnabled;
			}
		}
		public bool IsWarnEnabled
		{
			get
			{
				return _logger.IsWarnEnabled;
			}
		}
		public bool IsErrorEnabled
		{
			get
			{
				return _logger.IsErrorEnabled;
			}
		}
		public bool IsFatalEnabled
		{
			get
			{
				return _logger.IsFatalEnabled;
			}
		}



		// --------------------------------------------
		// Constructor
		// --------------------------------------------

		internal Log()
		{
      
		}
		~Log()
		{
			Dispose();
		}
		public void Dispose()
		{

		}

		// --------------------------------------------
		// Logging Funktion für normale Meldungen
		// --------------------------------------------

		private void Debug(string message, Assembly callingAssembly, string[] tokens)
		{
			GetResourceMessage(message, null, callingAssembly, tokens);
			
			if (IsDebugEnabled)
			{
				_logger.Debug(ActNumber + " " + ActMessage);
				Save(ActNumber + " " + ActMessage);
			}
		}
		/// <summary>
		/// This method is an easyer variant to log Debug events
		/// </summary>
		/// <param name="message"></param>
		/// <param name="tokens"></param>
		public void Debug(string message, string[] tokens)
		{		
			// GetCallingAssembly is called here, in the public overload, so it captures the
			// caller's assembly rather than this one. Resources are looked up in that assembly.
			Debug(message, Assembly.GetCallingAssembly(), tokens);
		}
		/// <summary>
		/// This method is an easyer variant to log Debug events
		/// </summary>
		/// <param name="message"></param>
		public void Debug(string message)
		{	
			Debug(message, Assembly.GetCallingAssembly(), null);
		}

		/// <summary>
		/// This method is an easyer variant to log Info events
		/// </summary>
		/// <param name="message"></param>
		public void Info(string message)
		{
			Info(message, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Info events
		/// </summary>
		/// <param name="message"></param>
		/// <param name="tokens"></param>

		public void Info(string message, string[] tokens)
		{
			Info(message, tokens, Assembly.GetCallingAssembly());
		}

		private void Info(string message, string[] tokens, Assembly callingAssembly)
		{
			// The lookup runs before the level check because the dialog below shows ActNumber and
			// ActMessage even when info logging is off.
			GetResourceMessage(message, null, callingAssembly, tokens);

			if (IsInfoEnabled)
			{
				_logger.Info(ActNumber + " " + ActMessage);
				Save(ActNumber + " " + ActMessage);
			}

			// The info dialog is shown on every call unless LogConfig.Silent is set or the dialog
			// checker refuses.
			ShowForm(FormType.INFO, null, false);
		}

		/// <summary>
		/// This method is an easyer variant to Ask a Question
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public DialogResult Question(string message)
		{
			return Question(message, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to Ask a Question
		/// </summary>
		/// <param name="message"></param>
		/// <param name="tokens"></param>
		/// <returns></returns>
		public DialogResult Question(string message, string[] tokens)
		{
			return Question(message, tokens, Assembly.GetCallingAssembly());
		}

		private DialogResult Question(string message, string[] tokens, Assembly callingAssembly)
		{
			GetResourceMessage(message, null, callingAssembly, tokens);
			
			if (IsInfoEnabled)
			{
				_logger.Info(ActNumber + " " + ActMessage);
				Save(ActNumber + " " + ActMessage);
			}
			return ShowForm(FormType.QUESTION, null, false);
		}

		// --------------------------------------------
		// Logging Funktion für Warnungen
		// --------------------------------------------

		/// <summary>
		/// This method is an easyer variant to log Warn events
		/// </summary>
		/// <param name="message"></param>
		public void Warn(string message)
		{
			Warn(message, null, false, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Warn events
		/// </summary>
		/// <param name="message"></param>
		/// <param name="tokens"></param>
		public void Warn(string message, string[] tokens)
		{
			Warn(message, null, false, tokens, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Warn events
		/// </summary>
		/// <param name="ex"></param>
		public void Warn(Exception ex)
		{
			Warn(null, ex, true, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Warn events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="throwException"></param>
		public void Warn(Exception ex, bool throwException)
		{
			Warn(null, ex, throwException, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Warn events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="tokens"></param>
		public void Warn(Exception ex, string[] tokens)
		{
			Warn(null, ex, true, tokens, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Warn events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="throwException"></param>
		/// <param name="tokens"></param>
		public void Warn(Exception ex, bool throwException, string[] tokens)
		{
			Warn(null, ex, throwException, tokens, Assembly.GetCallingAssembly());
		}

		/// <summary>
		/// A text message takes precedence over the exception. Exception overloads default
		/// throwException to true, and then nothing is logged or saved here; ShowForm rethrows
		/// instead.
		/// </summary>
		private void Warn(string message, Exception ex, bool throwException, string[] tokens, Assembly callingAssembly)
		{
			

			BaseApplicationException appError = null;
			BaseSystemException sysError = null;
			
			string errorNumber = null;
			
			if(message != null)
			{
			

				GetResourceMessage(message, null, callingAssembly, tokens);
				
			}
			else if(ex != null)
			{

				
				// A number carried by a BaseApplicationException wins over one from a
				// BaseSystemException. A "number  text" prefix in ex.Message still overrides both
				// inside GetResourceMessage.
				appError = ex as BaseApplicationException;
				if (appError == null)
				{
					
					sysError = ex as BaseSystemException;

					if (sysError != null)
					{
						errorNumber = sysError.ErrorNumber;
					}
					
				
				}
				else
				{
					
					errorNumber = appError.ErrorNumber;
				
				}

				GetResourceMessage(ex.Message, errorNumber, callingAssembly, tokens);
			}

			
			if (IsWarnEnabled && !throwException)
			{
				
				if (ex != null)
				{
					_logger.Warn(ActNumber + " " + ActMessage, ex);
				}
				else
				{
					_logger.Warn(ActNumber + " " + ActMessage);
				}
				Save(ActNumber + " " + ActMessage);
			}
				
			
			// Warnings use the info dialog. With throwException true this call does not return
			// normally for a non-null exception.
			ShowForm(FormType.INFO, ex, throwException);
			
			
		}

		// --------------------------------------------
		// Logging Funktion für Fehler
		// --------------------------------------------

		/// <summary>
		/// This method is an easyer variant to log Error events
		/// </summary>
		/// <param name="message"></param>
		public void Error(string message)
		{
			Error(message, null, false, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Error events
		/// </summary>
		/// <param name="message"></param>
		/// <param name="tokens"></param>
		public void Error(string message, string[] tokens)
		{
			Error(message, null, false, tokens, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Error events
		/// </summary>
		/// <param name="ex"></param>
		public void Error(Exception ex)
		{
			Error(null, ex, true, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Error events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="throwException"></param>
		public void Error(Exception ex, bool throwException)
		{
			Error(null, ex, throwException, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Error events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="tokens"></param>
		public void Error(Exception ex, string[] tokens)
		{
			Error(null, ex, true, tokens, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Error events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="throwException"></param>
		/// <param name="tokens"></param>
		public void Error(Exception ex, bool throwException, string[] tokens)
		{
			Error(null, ex, throwException, tokens, Assembly.GetCallingAssembly());
		}

		private void Error(string message, Exception ex, bool throwException, string[] tokens, Assembly callingAssembly)
		{
			

			BaseApplicationException appError = null;
			BaseSystemException sysError = null;
			
			string errorNumber = null;
			
			if(message != null)
			{
			

				GetResourceMessage(message, null, callingAssembly, tokens);
				
			}
			else if(ex != null)
			{

				
				appError = ex as BaseApplicationException;
				if (appError == null)
				{
					
					sysError = ex as BaseSystemException;

					if (sysError != null)
					{
						errorNumber = sysError.ErrorNumber;
					}
					
				
				}
				else
				{
					
					errorNumber = appError.ErrorNumber;
				
				}

				GetResourceMessage(ex.Message, errorNumber, callingAssembly, tokens);
			}

			
			// Same flow as Warn, but at error level with the error dialog.
			if (IsErrorEnabled && !throwException)
			{
				
				if (ex != null)
				{
					_logger.Error(ActNumber + " " + ActMessage, ex);
				}
				else
				{
					_logger.Error(ActNumber + " " + ActMessage);
				}
				Save(ActNumber + " " + ActMessage);

			}
				
			
			ShowForm(FormType.ERROR, ex, throwException);
			
			
		}
		
		// --------------------------------------------
		// Logging Funktion für lethale Fehler
		// --------------------------------------------

		/// <summary>
		/// This method is an easyer variant to log Fatal events
		/// </summary>
		/// <param name="message"></param>
		public void Fatal(string message)
		{
			Fatal(message, null, false, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Fatal events
		/// </summary>
		/// <param name="message"></param>
		/// <param name="tokens"></param>
		public void Fatal(string message, string[] tokens)
		{
			Fatal(message, null, false, tokens, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Fatal events
		/// </summary>
		/// <param name="ex"></param>
		public void Fatal(Exception ex)
		{
			Fatal(null, ex, true, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Fatal events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="throwException"></param>
		public void Fatal(Exception ex, bool throwException)
		{
			Fatal(null, ex, throwException, null, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Fatal events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="tokens"></param>
		public void Fatal(Exception ex, string[] tokens)
		{
			Fatal(null, ex, true, tokens, Assembly.GetCallingAssembly());
		}
		/// <summary>
		/// This method is an easyer variant to log Fatal events
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="throwException"></param>
		/// <param name="tokens"></param>
		public void Fatal(Exception ex, bool throwException, string[] tokens)
		{
			Fatal(null, ex, throwException, tokens, Assembly.GetCallingAssembly());
		}

		private void Fatal(string message, Exception ex, bool throwException, string[] tokens, Assembly callingAssembly)
		{
			

			BaseApplicationException appError = null;
			BaseSystemException sysError = null;
			
			string errorNumber = null;
			
			if(message != null)
			{
			

				GetResourceMessage(message, null, callingAssembly, tokens);
				
			}
			else if(ex != null)
			{

				
				appError = ex as BaseApplicationException;
				if (appError == null)
				{
					
					sysError = ex as BaseSystemException;

					if (sysError != null)
					{
						errorNumber = sysError.ErrorNumber;
					}
					
				
				}
				else
				{
					
					errorNumber = appError.ErrorNumber;
				
				}

				GetResourceMessage(ex.Message, errorNumber, callingAssembly, tokens);
			}

			
			// Same flow as Error, at fatal level.
			if (IsFatalEnabled && !throwException)
			{
				
				if (ex != null)
				{
					_logger.Fatal(ActNumber + " " + ActMessage, ex);
				}
				else
				{
					_logger.Fatal(ActNumber + " " + ActMessage);
				}
				Save(ActNumber + " " + ActMessage);
			}
				
			
			ShowForm(FormType.ERROR, ex, throwException);
			
			
		}


		// --------------------------------------------
		// Nachricht speichern
		// --------------------------------------------

		/// <summary>
		/// Saves a log message in the Queue
		/// </summary>
		private void Save(object message)
		{

			// When enabled, the queue keeps at most SaveCount entries. With SaveCount 5, the
			// sixth enqueue brings Count to 6 and the oldest entry is dropped, leaving 5.
			if (LogConfig.SaveLogEvents == true)
			{
				// zu lange bestehende entfernen
				LogEvents.Enqueue(message);
				if (LogEvents.Count > LogConfig.SaveCount)
				{
					LogEvents.Dequeue();
				}
			}
		}



		// --------------------------------------------
		// Nachricht internelalisieren
		// --------------------------------------------

		/// <summary>
		/// Searches for resource assembly and retrieves localized exception or message from a pre-localized assembly
		/// </summary>
		/// <param name="callingAssembly">The assembly that contains the resources.</param>
		private void GetResourceMessage(string error_message, string error_number, Assembly callingAssembly, string[] tokens)
		{
			// A message may carry its number as a prefix separated by two spaces. For "JC 00001
			// Text" the number becomes "JC 00001". That prefix overrides any error_number passed
			// in.
			string localizedMessage = null;
			string messageId = null;

			ResourceHandler resourceHandler = null;
			Assembly resourceAssembly = null;

			if (error_message == null)
			{
				error_message = "";
			}
			// Extract error number if exists
			else if (error_message.IndexOf("  ") != -1)
			{
				error_number = error_message.Substring(0, error_message.IndexOf("  "));
				error_number = error_number.Trim();
			}
			
			// Search resource for message
			if (callingAssembly != null)
			{
				try
				{
					// A failure to find the resource assembly is logged as fatal and the method
					// falls back to the raw text.
					resourceAssembly = ResourceHandler.SearchResourceAssembly(callingAssembly);
				}
				catch(Exception e)
				{
					_logger.Fatal(error_message, e);
				}

				if (resourceAssembly != null)
				{
					resourceHandler = new ResourceHandler(resourceAssembly);
				
					if (resourceHandler != null)
					{
						// The whole message is tried as a resource key first, and the number
						// second.
						localizedMessage = resourceHandler.GetString(error_message);

						if(localizedMessage == null)
						{
							localizedMessage = resourceHandler.GetString(error_number);
						}
				
						resourceHandler.Dispose();
					}
				}
			}
			
			// Replace tokens in the message
			if (localizedMessage != null)
			{
				if (tokens != null) 
				{
					// Tokens are substituted only into texts found in resources. Fallback texts
					// keep their "$" markers.
					localizedMessage = ReplaceTokens(localizedMessage, tokens);
				}

			}
			else if (error_message != null && error_message.Length > 0)
			{
				// An 8-character unresolved message is treated as a bare number, such as "JC
				// 00001". The default text is shown, and the number becomes the id below.
				if (error_message.Length == 8)
				{
					localizedMessage = DEFAULT_MESSAGE;
				}
				else
				{
					localizedMessage = error_message;
				}
			}
			else
			{
				localizedMessage = DEFAULT_MESSAGE;
			}
			
			// The id is, in order of preference, the 8-character message itself, the extracted or
			// passed number, or DEFAUTL_NUMBER. It is always upper-cased.
			if (error_number == null && error_message.Length == 8)
			{
				messageId = error_message;
			}
			else if (error_number != null)
			{
				messageId = error_number;
			}
			else
			{
				messageId = DEFAUTL_NUMBER;
			}

			_actMessage = localizedMessage;
			_actNumber = messageId.ToUpper();

		}
		
		// --------------------------------------------
		// Token in der Nachricht ersetzen
		// --------------------------------------------
		private string ReplaceTokens (string message, string[] tokens)
		{
			// Each "$" is replaced by the token at the same position. "Copy $ to $" with {"a",
			// "b"} gives "Copy a to b". tokens needs at least one entry per "$", or indexing
			// fails.
			ArrayList messageParts = null;
			if (tokens != null && message != null)
			{
				
				if (message.IndexOf("$") == -1)
				{
					// no tokens, return original message
					return message;
				}

				messageParts = new ArrayList();
				// A text ending in "$" ends with an empty part, so its last token is kept too.
				while (true)
				{
					if (message.IndexOf("$") != -1)
					{
						//text with replacing parts
						messageParts.Add(message.Substring(0, message.IndexOf("$")));
						message = message.Substring(message.IndexOf("$") + 1);
					} 
					else
					{
						//last text part after delimiter "$"
						messageParts.Add(message);
						break;
					}
				}
				
				// substitute
				message = null;
				if (messageParts.Count > 1)
				{
					for (int i=0; i < messageParts.Count-1; i++)
					{
						message += (string) messageParts[i] + tokens[i];
					}
					message += (string) messageParts[messageParts.Count-1];
				}
				else
				{
					// Not reached: a text with a "$" always gives at least two parts.
					message = (string) messageParts[0] + tokens[0];
				}
			}

			// no tokens
			return message;
		}

		// --------------------------------------------
		// Zu werfende Exception kreieren
		// --------------------------------------------
		private void InvokeException (Exception ex, string message, string number)
		{
			// Rebuilds an exception of the same runtime type as ex, with the text "number
			// message", and throws it. When ex is null nothing is thrown, and ShowForm returns
			// normally.
			Type t = null;
			ConstructorInfo[] coInfoS = null;
			ConstructorInfo coInfo = null;
			ParameterInfo[] pInfoS = null;
			System.Type[] types = null;
			Object[] paramValues = null;
			Exception currentException = null;

			if(ex != null)
			{
				t = ex.GetType();

				// Extract error number if exists
				if (message.IndexOf("  ") != -1)
				{
					// Strips an existing "number  " prefix so the number is not doubled. "JC 00001
					// Text" becomes "Text", then gets the current number added back.
					message = message.Substring(message.IndexOf("  ") + 2);
					if (message != null)
					{
						message = message.Trim();
					}
					
				}

				if(number != null)
				{
					message = number + "  "+ message;
				}
			
				coInfoS = t.GetConstructors();
			
				// Each matching constructor overwrites types and paramValues, so the last match in
				// GetConstructors order decides the signature tried.
				foreach(ConstructorInfo c in coInfoS)
				{

					pInfoS = c.GetParameters();

					// no parmeter
					if(pInfoS.Length == 0)
					{
						// A parameterless constructor alone only selects (string), and only when
						// ex has an inner exception.
						if(ex.InnerException != null)
						{
							paramValues = new object[]{message};
							types = new System.Type[]{typeof(string)};
						}
					}
					// paramter = 1
					else if(pInfoS.Length == 1)
					{
						if(pInfoS[0].ParameterType.Equals(typeof(string)))
						{
							paramValues = new object[]{message};
							types = new System.Type[]{typeof(string)};
						}
					}
						// paramter = 2
					else if(pInfoS.Length == 2)
					{
						if(pInfoS[0].ParameterType.Equals(typeof(string)) && pInfoS[1].ParameterType.Equals(typeof(System.Exception)) )
						{
							if(ex.InnerException != null)
							{
								paramValues = new object[]{message, ex.InnerException};
								types = new System.Type[]{typeof(string), typeof(System.Exception)};
							}
							else
							{
								paramValues = new object[]{message};
								types = new System.Type[]{typeof(string)};
							}
						}
						
						if(pInfoS[0].ParameterType.Equals(typeof(string)) && pInfoS[1].ParameterType.Equals(typeof(string)) )
						{
							if(ex.InnerException != null)
							{
								paramValues = new object[]{message, number, ex.InnerException};
								types = new System.Type[]{typeof(string), typeof(string), typeof(System.Exception)};
							}
							else
							{
								paramValues = new object[]{message, number};
								types = new System.Type[]{typeof(string), typeof(string)};
							}
						}

						// A serialization constructor is not used as is. It selects the (string,
						// string[, Exception]) signature, which the lookup below may not find.
						if(pInfoS[0].ParameterType.Equals(typeof(System.Runtime.Serialization.SerializationInfo)) && pInfoS[1].ParameterType.Equals(typeof(System.Runtime.Serialization.StreamingContext)) )
						{
							if(ex.InnerException != null)
							{
								paramValues = new object[]{message, number, ex.InnerException};
								types = new System.Type[]{typeof(string), typeof(string), typeof(System.Exception)};
							}
							else
							{
								paramValues = new object[]{message, number};
								types = new System.Type[]{typeof(string), typeof(string)};
							}
						}

					}
						// paramter = 3
					else if(pInfoS.Length == 3)
					{
						if(pInfoS[0].ParameterType.Equals(typeof(string)) && pInfoS[1].ParameterType.Equals(typeof(string)) && pInfoS[2].ParameterType.Equals(typeof(System.Exception)) )
						{
							if(ex.InnerException != null)
							{
								paramValues = new object[]{message, number, ex.InnerException};
								types = new System.Type[]{typeof(string), typeof(string), typeof(System.Exception)};
							}
							else
							{
								paramValues = new object[]{message, number};
								types = new System.Type[]{typeof(string), typeof(string)};
							}
						}
					}




				}

				

				if(types != null)
				{
					coInfo = t.GetConstructor(types);
					
					// 3 Parameter ohne passenden Konstruktor, daher nur Message und ggf. InnerException verwenden
					if (coInfo == null && types.Length == 3)
					{

						// If no three-argument constructor exists, the attempt falls back to
						// (string, Exception) or (string) so the text is still carried over.
						if(ex.InnerException != null)
						{
							types = new System.Type[]{typeof(string), typeof(System.Exception)};
							paramValues = new object[]{message, ex.InnerException};
						}
						else
						{
							types = new System.Type[]{typeof(string)};
							paramValues = new object[]{message};

						}
					}

					if(coInfo == null && types != null)
					{
						coInfo = t.GetConstructor(types);
					}

					

					if(coInfo != null)
					{
						
						try
						{	
							currentException = coInfo.Invoke(paramValues) as Exception;
						}
						catch
						{
							// A throwing constructor does not surface its own error. The original
							// exception is wrapped in a BaseSystemException instead.
							ThrowSystemException(ex, message);
						}

			
						if(currentException != null)
						{

							// The license manager's request flag is cleared before every throw
							// from this class.
							License.CydarelLicenseManager.IsRequest = false;
							
							throw currentException;
							

						}

					}
					else
					{
						ThrowSystemException(ex, message);
						return;
					}
					
				}
				else
				{
					ThrowSystemException(ex, message);
				}

			}
			



		}
		private void ThrowSystemException(Exception ex, string message)
		{
			
			BaseSystemException SystemException = null;
			
			// Always throws. The text falls back to ex.Message, then to a fixed sentence when both
			// are null.
			if(ex != null)
			{
				if(message != null)
				{
					SystemException = new BaseSystemException(message, ex);
				}
				else
				{
					SystemException = new BaseSystemException(ex.Message, ex);
				}
			}	
			else 
			{
				if(message != null)
				{
					SystemException = new BaseSystemException(message);
				}
				else
				{
					SystemException = new BaseSystemException("An unknown Error is occured.");
				}
			}

			if(SystemException != null)
			{
				License.CydarelLicenseManager.IsRequest = false;
			
				throw SystemException;
			}
		}


		// --------------------------------------------
		// Anzeigen des Logform
		// --------------------------------------------
		private DialogResult ShowForm (FormType type, Exception ex, bool throwException)
		{
			// This stays DialogResult.None whenever no dialog is shown: silent mode, a refusal by
			// the checker, or an unknown type.
			DialogResult returnValue = new DialogResult();
			FormInfo info = null;
			FormQuestion question = null;
			FormError error = null;

			bool Allow = true;

			if(!throwException)
			{


				// Silent mode suppresses dialogs only. Logging and saving have already happened by
				// this point.
				if(LogConfig.Silent == true)
				{
					return returnValue;
				}

				// The dialog checker is consulted only when there is an exception to show.
				if(ex != null && LogConfig.DialogChecker != null)
				{
					Allow = LogConfig.DialogChecker.ShowDialog(this, ex);
				}

				switch(type)
				{
					case FormType.INFO: 

						if(!Allow)
						{
							break;
						}


						info = new FormInfo(ActNumber, ActMessage, LogEvents, LogConfig, ex);
						if(LogConfig.Owner != null)
						{
							info.ShowDialog(LogConfig.Owner);
						}
						else
						{
							info.ShowDialog();
						}
						returnValue = info.DialogResult;
						info.Dispose();
						break;

					case FormType.QUESTION:

						if(!Allow)
						{
							break;
						}

						// Modifies the stored text, so LogEvents keep the version without the
						// question mark.
						if (!ActMessage.EndsWith("?"))
							_actMessage += "?";

						question = new FormQuestion(ActNumber, ActMessage, LogEvents, LogConfig, ex);
						if(LogConfig.Owner != null)
						{
							question.ShowDialog(LogConfig.Owner);
						}
						else
						{
							question.ShowDialog();
						}
						returnValue = question.DialogResult;						
						question.Dispose();
						break;
					
					case FormType.ERROR:

						if(!Allow)
						{
							break;
						}
						
						error = new FormError(ActNumber, ActMessage, LogEvents, LogConfig, ex);
						if(LogConfig.Owner != null)
						{
							error.ShowDialog(LogConfig.Owner);
						}
						else
						{
							error.ShowDialog();
						}
						returnValue = error.DialogResult;
						error.Dispose();
					
						break;

					default:
						
						break;
				}
			}
				
			else			
			{
				// Throwing replaces both the dialog and the log entry that the callers skip when
				// throwException is true.
				InvokeException(ex, ActMessage, ActNumber);

				
			}

		

			return returnValue;
		}




	}
}
