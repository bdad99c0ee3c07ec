/*
 * Holds one licence and builds it from encrypted text. Decrypt passes the text through
 * CryptoManager, puts the resulting XML under a license node, and reads the scalar fields, the
 * expiry for DAYS licences, the main classes and the licensed assemblies with their classes.
 * CydarelLicenseManager.IsRequest stays raised for the whole read. The two collections are created
 * on first access, so they are never null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using Cydarel.Core.Crypto;
using Cydarel.Core.Xml;
using Cydarel.Core.License.Data;

namespace Cydarel.Core.License
{
	/// <summary>
	/// Eine Cydarel-Lizenz: Produkt, Art, Einschränkung und die lizenzierten Klassen.
	/// </summary>
	public sealed class CydarelLicense
	{
		private string _name = null;
		private string _version = null;
		private string _id = null;
		/// <summary>
		/// A licence that was never filled counts as DEMO with no constraint. A decrypted licence
		/// whose constraint is not DAYS keeps InvalidDate at DateTime.MaxValue.
		/// </summary>
		private LicenseKind _licenseKind = LicenseKind.DEMO;
		private ConstraintType _constraintType = ConstraintType.NONE;
		private DateTime _invalidDate = DateTime.MaxValue;
		private Classes _mainClasses = null;
		private ArrayList _refAssemblies = null;

		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public string Version
		{
			get
			{
				return this._version;
			}
			set
			{
				this._version = value;
			}
		}

		public string ID
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		public LicenseKind LicenseKind
		{
			get
			{
				return this._licenseKind;
			}
			set
			{
				this._licenseKind = value;
			}
		}

		public ConstraintType ConstraintType
		{
			get
			{
				return this._constraintType;
			}
			set
			{
				this._constraintType = value;
			}
		}

		/// <summary>
		/// Last valid day of a DAYS licence.
		/// </summary>
		public DateTime InvalidDate
		{
			get
			{
				return this._invalidDate;
			}
			set
			{
				this._invalidDate = value;
			}
		}

		public bool IsDemoRunTime
		{
			get
			{
				return this._licenseKind == LicenseKind.DEMO_RUN_TIME;
			}
		}

		public bool IsFullRunTime
		{
			get
			{
				return this._licenseKind == LicenseKind.FULL_RUN_TIME;
			}
		}

		/// <summary>
		/// Main classes (ClassInfo) of the licensed application.
		/// </summary>
		public Classes MainClasses
		{
			get
			{
				if (this._mainClasses == null)
				{
					this._mainClasses = new Classes();
				}
				return this._mainClasses;
			}
		}

		/// <summary>
		/// Licensed assemblies (AssemblyInfo) with their classes.
		/// </summary>
		public ArrayList RefAssemblies
		{
			get
			{
				if (this._refAssemblies == null)
				{
					this._refAssemblies = new ArrayList();
				}
				return this._refAssemblies;
			}
		}

		public CydarelLicense()
		{
		}

		/// <summary>
		/// Decrypt a licence text; null for null or empty text. Bad text throws.
		/// </summary>
		public static CydarelLicense Decrypt(string encryptedString)
		{
			CydarelLicense license = null;
			XmlDocument xmlDocument = null;
			XmlNode xmlRoot = null;
			AssemblyInfo assemblyInfo = null;

			// Null or empty text returns null at once and leaves IsRequest untouched, so callers
			// must handle a null licence.
			if (encryptedString != null && encryptedString.Length > 0)
			{
				// Reading a licence needs none; the flag is lowered again on every path.
				CydarelLicenseManager.IsRequest = true;
				try
				{
					xmlDocument = new XmlDocument();
					xmlRoot = XmlHelper.WriteValue(xmlDocument, xmlDocument, "license");
					// The decrypted text becomes the inner XML of the license node, so it must
					// hold the child elements without a root of its own. Malformed text throws
					// XmlException.
					xmlRoot.InnerXml = CryptoManager.Decrypt(encryptedString);

					license = new CydarelLicense();
					license.Name = XmlHelper.ReadValue(xmlDocument, "//license/name");
					license.Version = XmlHelper.ReadValue(xmlDocument, "//license/version");
					license.ID = XmlHelper.ReadValue(xmlDocument, "//license/id");
					// Enum.Parse is case-sensitive and throws on an unknown or null name, so a
					// missing or misspelt kind or constraint makes Decrypt throw instead of
					// returning a partial licence.
					license.LicenseKind = (LicenseKind) Enum.Parse(typeof(LicenseKind), XmlHelper.ReadValue(xmlDocument, "//license/kind"));
					license.ConstraintType = (ConstraintType) Enum.Parse(typeof(ConstraintType), XmlHelper.ReadValue(xmlDocument, "//license/constraint"));
					if (license.ConstraintType == ConstraintType.DAYS)
					{
						// The invariant culture makes the stored date parse the same way whatever
						// the machine's regional settings are.
						license.InvalidDate = DateTime.Parse(XmlHelper.ReadValue(xmlDocument, "//license/invalid_date"), CultureInfo.InvariantCulture);
					}

					foreach (XmlNode node in XmlHelper.SelectNodes(xmlDocument, "//license/main_classes/class"))
					{
						license.MainClasses.Add(new ClassInfo(node.InnerText));
					}

					foreach (XmlNode node in XmlHelper.SelectNodes(xmlDocument, "//license/assemblies/assembly"))
					{
						// Both attributes must exist, because a missing one yields null from
						// Attributes and the .Value access throws.
						assemblyInfo = new AssemblyInfo(node.Attributes["name"].Value, node.Attributes["version"].Value);
						// The relative path picks only this assembly node's own class children, so
						// each class lands in its own assembly's list.
						foreach (XmlNode classNode in node.SelectNodes("class"))
						{
							assemblyInfo.Classes.Add(new ClassInfo(classNode.InnerText));
						}
						license.RefAssemblies.Add(assemblyInfo);
					}
				}
				finally
				{
					// Runs even when a step above throws, so the flag never stays raised. The
					// exception still reaches the caller.
					CydarelLicenseManager.IsRequest = false;
				}
			}
			return license;
		}

		/// <summary>
		/// Typed list of ClassInfo.
		/// </summary>
		public sealed class Classes : CollectionBase
		{
			public ClassInfo this[int index]
			{
				get
				{
					// An index out of range throws ArgumentOutOfRangeException, while an item that
					// is not a ClassInfo gives null.
					return List[index] as ClassInfo;
				}
			}

			public int Add(ClassInfo item)
			{
				// Returns the index the item received, as IList.Add does.
				return List.Add(item);
			}
		}
	}
}
