/*
 * Collects the physical address of every network interface as hex text, skipping interfaces that
 * report an empty one.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

public class MacFinder
{
	// This machine's MAC addresses, upper-case hex without separators.
	public static string[] GetMacAddress()
	{
		List<string> addresses = new List<string>();
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
		{
			string address = nic.GetPhysicalAddress().ToString();
			if (address != string.Empty) addresses.Add(address.ToUpperInvariant());
		}
		return addresses.ToArray();
	}
}
