/*
 * Single-method contract that takes a log and an exception and returns a yes-or-no answer.
 */
using System;

namespace Cydarel.Core.Logging
{

	public interface IDialogChecker
	{
        bool ShowDialog( Log log, Exception ex );
	}
}
