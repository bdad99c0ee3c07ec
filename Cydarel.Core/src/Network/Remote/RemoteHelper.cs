/*
 * Answers two lookups against the process-wide .NET Remoting registries: whether a well-known
 * service type with a given object URI is registered, and whether a channel with a given name is
 * registered. RemoteClient uses the channel check before it registers a TCP channel of its own.
 */
namespace Cydarel.Core.Network.Remote {
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;


internal class RemoteHelper{

	static internal bool ExistWellKnownServiceType(string uri){
		System.Collections.IEnumerator enumerator = null;
		WellKnownServiceTypeEntry[] serviceTypeEntries = null;
		WellKnownServiceTypeEntry serviceTypeEntry = null;

		serviceTypeEntries = RemotingConfiguration.GetRegisteredWellKnownServiceTypes();
		enumerator = serviceTypeEntries.GetEnumerator();
		while (enumerator.MoveNext()){
			serviceTypeEntry = enumerator.Current as WellKnownServiceTypeEntry;
			// CompareTo is a culture-sensitive, case-sensitive comparison; the first exact match
			// returns true, and an empty registry returns false.
			if (serviceTypeEntry.ObjectUri.CompareTo(uri) == 0)
			  return true;
		}
		return false;
	}

	static internal bool ExistChannel(string channelName){
		System.Collections.IEnumerator enumerator = null;
		IChannel channel = null;
		IChannel[] channels = null;
		channels = ChannelServices.RegisteredChannels;
		enumerator = channels.GetEnumerator();
		while (enumerator.MoveNext()){
			channel = enumerator.Current as IChannel;
			if (channel.ChannelName.CompareTo(channelName) == 0)
				return true;
		}
		return false;
		}

}
}
