namespace Cydarel.Core.Network
{
	/// <summary>
	/// Summary description for PingResult.
	/// </summary>
	public enum PingResult
	{
		/// <summary>
		/// HOST_NOT_FOUND is 0, so an unset result reads as host not found.
		/// </summary>
		HOST_NOT_FOUND	   = 0,
		PACKET_CREATE_ERROR   = 1,
		PACKET_NOT_SEND = 2,
		HOST_NOT_RESPONDING	= 3,
		PING_SUCCESS = 4,
		PING_TIMEOUT = 5
	}
}
