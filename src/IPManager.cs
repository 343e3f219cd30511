/*
 * Static helpers that return a local IPv4 address as text, either from active Wi-Fi interfaces or
 * from the host's DNS entries.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;

using System.Net.NetworkInformation;

public class IPManager
{
	public static string GetIpv4()
	{
		var nt = NetworkInterfaceType.Wireless80211;

		string ipv4 = "";

		foreach (var netWorkInterface in NetworkInterface.GetAllNetworkInterfaces())
		{
			if (netWorkInterface.NetworkInterfaceType == nt && netWorkInterface.OperationalStatus == OperationalStatus.Up)
			{
				foreach (var ipAddressInfo in netWorkInterface.GetIPProperties().UnicastAddresses)
				{
					if (ipAddressInfo.Address.AddressFamily == AddressFamily.InterNetwork)
					{
						// There is no break, so when several addresses qualify the last one found
						// wins; with none, the empty string is returned.
						ipv4 = ipAddressInfo.Address.ToString();
					}
				}
			}
		}

		return ipv4;
	}

	static string GetIpv4Mobile()
	{
		foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
		{
			if (ip.AddressFamily == AddressFamily.InterNetwork)
			{
				return ip.ToString();
			}
		}
		// Returns null when the host name resolves to no IPv4 address.
		return null;
	}
}
