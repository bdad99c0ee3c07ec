/*
 * Three internal form kinds with implicit values, from ERROR at 0 to QUESTION at 2.
 */
namespace Cydarel.Core.Logging
{
	internal enum FormType
	{

		ERROR,

		INFO,

		QUESTION
	}
}
