using System;
using System.Collections;
using System.IO;
using System.Xml;
using Cydarel.Core.Xml;

namespace Cydarel.Core.Configuration.Xml
{
	/// <summary>
	/// The product's settings: entries (key and value) kept in an XML file
	/// &lt;appSettings&gt;&lt;add key="" value=""/&gt;&lt;/appSettings&gt; in the product's folder.
	/// </summary>
	public class AppSettings
	{
		private const string FILE_NAME = "settings.xml";

		private ArrayList _entries = null;

		/// <summary>
		/// The loaded entries (Entry); an IAppStore fills and saves this same list.
		/// </summary>
		public ArrayList Entries
		{
			get
			{
				if (this._entries == null)
				{
					this._entries = new ArrayList();
				}
				return this._entries;
			}
		}

		public AppSettings()
		{
		}

		/// <summary>
		/// The product's folder, ending in a separator.
		/// </summary>
		/// <param name="perUser">false: machine-wide, true: for the current user</param>
		public static string GeneratePath(bool perUser)
		{
			Environment.SpecialFolder folder = Environment.SpecialFolder.CommonApplicationData;

			if (perUser)
			{
				folder = Environment.SpecialFolder.ApplicationData;
			}
			return Path.Combine(Environment.GetFolderPath(folder), "Cydarel") + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Reads the entries of the machine-wide settings file; without a file there are none.
		/// </summary>
		public void Load()
		{
			XmlDocument doc = null;
			FileInfo file = null;

			this.Entries.Clear();
			file = new FileInfo(GeneratePath(false) + FILE_NAME);
			if (file.Exists)
			{
				doc = new XmlDocument();
				doc.Load(file.FullName);
				foreach (XmlNode node in XmlHelper.SelectNodes(doc, "/appSettings/add"))
				{
					this.Entries.Add(new Entry(node.Attributes["key"].Value, node.Attributes["value"].Value));
				}
			}
		}
	}
}
