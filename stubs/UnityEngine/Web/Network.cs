// Stand-in for the Unity engine (legacy UnityEngine.Network, NetworkPlayer): this machine as a network player (its address).
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
	public struct NetworkPlayer
	{
		// the first IPv4 address of an interface that is up, not loopback; else the loopback address
		public string ipAddress
		{
			get
			{
				try
				{
					foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
					{
						if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
							continue;
						foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
							if (a.Address.AddressFamily == AddressFamily.InterNetwork)
								return a.Address.ToString();
					}
				}
				catch (NetworkInformationException)
				{
				}
				return IPAddress.Loopback.ToString();
			}
		}

		public override string ToString() { return ipAddress; }
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
}
