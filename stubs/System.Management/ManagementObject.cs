// Stand-in for WMI (System.Management): an instance is a set of named values.
using System.Collections;

namespace System.Management
{
	public class ManagementObject : IDisposable
	{
		private Hashtable _properties = null;

		/// <summary>
		/// An object path such as "Win32_LogicalDisk.DeviceID='c:'": no such object exists
		/// here, so reading it throws as WMI does for a path it does not find.
		/// </summary>
		public ManagementObject(string path)
		{
		}

		internal ManagementObject(params string[] namesAndValues)
		{
			_properties = new Hashtable();
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				_properties[namesAndValues[i]] = namesAndValues[i + 1];
			}
		}

		public object this[string propertyName]
		{
			get
			{
				if (_properties == null)
				{
					throw new InvalidOperationException("Not found");
				}
				return _properties[propertyName];
			}
		}

		public void Dispose()
		{
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private ArrayList _instances = null;

		internal ManagementObjectCollection(ArrayList instances)
		{
			_instances = instances;
		}

		public IEnumerator GetEnumerator()
		{
			return _instances.GetEnumerator();
		}

		public void Dispose()
		{
		}
	}
}
