/*
 * Works out which host string and socket address family to use for a server. GetIPv6Str calls
 * getIPType, which asks GetIPv6 for a reply of the form host&&type. It switches to the returned
 * host and InterNetworkV6 only when the type is ipv6. Any other reply, or an exception, keeps the
 * given host and InterNetwork.
 */
using System;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSIpv6
{
	/// <summary>
	/// Binds to a native function linked into the app itself, which is what the "__Internal"
	/// library name means to Unity.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "getIPv6")]
    static extern string getIPv6(string mHost, string mPort);

	//处理苹果 ipv6
    private static string GetIPv6(string mHost, string mPort)
    {
        // The host is tagged ipv4 here, so getIPType keeps the original host and InterNetwork.
        return mHost + "&&ipv4";
	}

	private static void getIPType(String serverIp, String serverPorts, out String newServerIp, out AddressFamily mIPType)
	{
		
		mIPType = AddressFamily.InterNetwork;
		newServerIp = serverIp;
		try{
		String	mIPV6 = GetIPv6(serverIp, serverPorts);
			if (!String.IsNullOrEmpty(mIPV6)) {

                string[] splitStr = Regex.Split(mIPV6, "&&");

				if(splitStr != null && splitStr.Length >= 2)
				{
					string typeStr = splitStr[1];
					if(typeStr == "ipv6")
					{
						newServerIp = splitStr[0];
						mIPType = AddressFamily.InterNetworkV6;
					}
				}
			}
		}catch(Exception e){
			Debug.Log("GetIPv6 error:" + e);
		}
		
	}

    public static string GetIPv6Str(string serverIp, string serverPorts, out AddressFamily family)
	{
		string ipString = string.Empty;
		family = AddressFamily.InterNetwork;
		getIPType(serverIp, serverPorts, out ipString, out family);
		if (!String.IsNullOrEmpty(ipString)) {
			serverIp = ipString;
		}
		
		Debug.Log (serverIp);

        return serverIp;
	}
	

}
