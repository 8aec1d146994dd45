// Stand-in for Xamarin.Essentials' Connectivity (the served package only throws off a device): only the members the game calls.
// Reports Internet when this machine has a network interface up besides loopback.
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
	public enum NetworkAccess
	{
		None,
		Internet
	}

	public static class Connectivity
	{
		public static NetworkAccess NetworkAccess =>
			NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				? NetworkAccess.Internet
				: NetworkAccess.None;
	}
}
