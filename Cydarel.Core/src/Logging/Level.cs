/*
 * Implicit values rank DEBUG 0 through FATAL 4, then ALL 5 and OFF 6.
 */
namespace Cydarel.Core.Logging
{
	public enum Level
	{

		DEBUG,

		INFO,

		WARN,

		ERROR,

		FATAL,

		ALL,

		OFF
	}
}
