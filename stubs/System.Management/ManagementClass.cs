// Stand-in for WMI (System.Management): Mono's assembly throws NotImplementedException.
// It answers the Win32 classes that Cydarel.Core.WMI.SystemInformation asks for from what
// this Linux machine tells; a class with no source here has no instances.
using System.Collections;
using System.IO;

namespace System.Management
{
	public class ManagementClass : IDisposable
	{
		private string _className = null;

		public ManagementClass(string className)
		{
			_className = className;
		}

		public ManagementObjectCollection GetInstances()
		{
			ArrayList instances = new ArrayList();

			// Enumerating a class that WMI does not know throws ManagementException, whereas this
			// stub returns an empty collection for it.
			switch (_className)
			{
				case "Win32_OperatingSystem":
					instances.Add(OperatingSystem());
					break;
				case "Win32_Processor":
					instances.Add(Processor());
					break;
				case "Win32_NetworkAdapterConfiguration":
					foreach (string dir in Directory.GetDirectories("/sys/class/net"))
					{
						string mac = ReadFile(Path.Combine(dir, "address"));
						if (mac != null && mac != "00:00:00:00:00:00")
						{
							// Adapters without a readable address, or with the all-zero one, are
							// left out here, while WMI also lists adapter configurations whose MAC
							// address is null.
							instances.Add(new ManagementObject("MacAddress", mac.ToUpperInvariant()));
						}
					}
					break;
				case "Win32_BaseBoard":
					if (Directory.Exists("/sys/class/dmi/id"))
					{
						instances.Add(new ManagementObject(
							"Manufacturer", ReadFile("/sys/class/dmi/id/board_vendor"),
							"Product", ReadFile("/sys/class/dmi/id/board_name"),
							"SerialNumber", ReadFile("/sys/class/dmi/id/board_serial"),
							"Version", ReadFile("/sys/class/dmi/id/board_version")));
					}
					break;
				case "Win32_BIOS":
					if (Directory.Exists("/sys/class/dmi/id"))
					{
						instances.Add(new ManagementObject(
							"Manufacturer", ReadFile("/sys/class/dmi/id/bios_vendor"),
							"Version", ReadFile("/sys/class/dmi/id/bios_version"),
							"Name", ReadFile("/sys/class/dmi/id/bios_version"),
							"BuildNumber", ReadFile("/sys/class/dmi/id/bios_release")));
					}
					break;
			}
			return new ManagementObjectCollection(instances);
		}

		public void Dispose()
		{
		}

		private static ManagementObject OperatingSystem()
		{
			string name = null;
			string manufacturer = null;

			if (File.Exists("/etc/os-release"))
			{
				foreach (string line in File.ReadAllLines("/etc/os-release"))
				{
					if (line.StartsWith("PRETTY_NAME="))
					{
						name = line.Substring(12).Trim('"');
					}
					else if (line.StartsWith("ID="))
					{
						manufacturer = line.Substring(3).Trim('"');
					}
				}
			}
			return new ManagementObject(
				"Name", name,
				"Manufacturer", manufacturer,
				"Version", ReadFile("/proc/sys/kernel/osrelease"),
				"BuildNumber", ReadFile("/proc/sys/kernel/version"),
				"SerialNumber", ReadFile("/etc/machine-id"));
		}

		private static ManagementObject Processor()
		{
			Hashtable info = new Hashtable();

			if (File.Exists("/proc/cpuinfo"))
			{
				foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
				{
					int colon = line.IndexOf(':');
					if (line.Length == 0)
					{
						break;
					}
					if (colon > 0 && !info.ContainsKey(line.Substring(0, colon).Trim()))
					{
						info[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
					}
				}
			}
			return new ManagementObject(
				"Name", info["model name"] as string,
				"Manufacturer", info["vendor_id"] as string,
				"Version", "Family " + info["cpu family"] + " Model " + info["model"] + " Stepping " + info["stepping"]);
		}

		/// <summary>
		/// The trimmed text of a file, or null where it is missing or unreadable.
		/// </summary>
		internal static string ReadFile(string path)
		{
			try
			{
				return File.ReadAllText(path).Trim();
			}
			catch
			{
				return null;
			}
		}
	}
}
