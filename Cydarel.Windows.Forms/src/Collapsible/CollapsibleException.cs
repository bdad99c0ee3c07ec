/*
 * Declares an exception for the Collapsible namespace whose constructors pass their message, and
 * any inner exception, straight to BaseApplicationException.
 */
using System;
using Cydarel.Core.Exceptions;

namespace Cydarel.Windows.Forms.Collapsible
{
    public class CollapsibleException : BaseApplicationException
    {
        public CollapsibleException(String message) : base(message) { }
        public CollapsibleException(String message, Exception innerException)
            : base(message, innerException) { }
    }
}
