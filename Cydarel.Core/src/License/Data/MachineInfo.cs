/*
 * MachineInfo holds a set of hardware and operating system description strings, and converts them
 * to and from one encrypted string. Each property getter trims its backing field in place and
 * returns it, and Encrypt reads every value through these getters. Encrypt builds an XML tree
 * under a "machine" element with one child group per hardware area, then passes the children of
 * that element to CryptoManager.Encrypt. Decrypt reverses this: it recreates the "machine"
 * wrapper, puts the decrypted fragment inside it, and reads each value back by XPath into a new
 * instance through the setters.
 */
using System;
using System.Xml;
using Cydarel.Core.Xml;
using Cydarel.Core.Network;
using Cydarel.Core.Crypto;

namespace Cydarel.Core.License.Data
{
	/// <summary>
	/// Create product information used during license control.
	/// </summary>
	public sealed class MachineInfo
	{
		/// <summary>Motherboard manufacturer</summary>
		private string _motherboard_manufacturer = null;
		/// <summary>Motherboard model</summary>
		private string _motherboard_model = null;
		/// <summary>Motherboard name</summary>
		private string _motherboard_name = null;
		/// <summary>Motherboard part number</summary>
		private string _motherboard_partNumber = null;
		/// <summary>Motherboard product</summary>
		private string _motherboard_product = null;
		/// <summary>Motherboard serial number</summary>
		private string _motherboard_serialNumber = null;
		/// <summary>Motherboard sku</summary>
		private string _motherboard_sku = null;
		/// <summary>Motherboard version</summary>
		private string _motherboard_version = null;
		/// <summary>BIOS build number</summary>
		private string _bios_buildNumber = null;
		/// <summary>BIOS ident code</summary>
		private string _bios_identCode = null;
		/// <summary>BIOS manufacturer</summary>
		private string _bios_manufacturer = null;
		/// <summary>BIOS name</summary>
		private string _bios_name = null;
		/// <summary>BIOS serial number</summary>
		private string _bios_serialNumber = null;
		/// <summary>BIOS version</summary>
		private string _bios_version = null;
		/// <summary>Ide manufacturer</summary>
		private string _ide_manufacturer = null;
		/// <summary>Ide name</summary>
		private string _ide_name = null;
		/// <summary>Memory name</summary>
		private string _memory_name = null;
		/// <summary>Memory model</summary>
		private string _memory_model = null;
		/// <summary>Memory serial number</summary>
		private string _memory_serialNumber = null;
		/// <summary>Memory sku</summary>
		private string _memory_sku = null;
		/// <summary>Memory version</summary>
		private string _memory_version = null;
		/// <summary>Network mac</summary>
		private string _network_mac = null;
		/// <summary>Processor name</summary>
		private string _processor_name = null;
		/// <summary>Processor id</summary>
		private string _processor_id = null;
		/// <summary>Processor version</summary>
		private string _processor_version = null;
		/// <summary>Scsi manufacturer</summary>
		private string _scsi_manufacturer = null;
		/// <summary>Scsi name</summary>
		private string _scsi_name = null;
		/// <summary>Os manufacturer</summary>
		private string _os_manufacturer = null;
		/// <summary>Os build number</summary>
		private string _os_buildNumber = null;
		/// <summary>Os name</summary>
		private string _os_name = null;
		/// <summary>Os serial number</summary>
		private string _os_serialNumber = null;
		/// <summary>Os version</summary>
		private string _os_version = null;
		/// <summary>Harddisk id</summary>
		private string _harddisk_id = null;

		#region Props.
		/// <summary>
		/// Motherboard manufacturer
		/// </summary>
		public string Motherboard_Manufacturer
		{
			// Trims the field and stores the trimmed text back, so the first read normalizes the
			// field and later reads return the same string, e.g. " ACME Corp " becomes "ACME
			// Corp". Every property in this region follows this same pattern.
			get
			{
				// Trim cannot be called on null, so a field that was never set, or was set to
				// null, is returned as null. A whitespace-only value such as "   " comes back as
				// the empty string, not as null.
				if(_motherboard_manufacturer!=null)
				{
					_motherboard_manufacturer=_motherboard_manufacturer.Trim();
				}
				return _motherboard_manufacturer;
			}
			// Stores the value exactly as given. Surrounding whitespace stays in the field until
			// the next get, so code that reads the field directly sees the untrimmed text.
			set
			{
				_motherboard_manufacturer=value;
			}
		}
		/// <summary>
		/// BIOS build number
		/// </summary>
		public string Bios_BuildNumber
		{
			// Round-trips through the "bios/build_number" element. Encrypt reads this getter, and
			// Decrypt fills it back in through the setter.
			get
			{
				if(_bios_buildNumber!=null)
				{
					_bios_buildNumber=_bios_buildNumber.Trim();
				}
				return _bios_buildNumber;
			}
			set
			{
				_bios_buildNumber=value;
			}
		}
		/// <summary>
		/// BIOS ident code
		/// </summary>
		public string Bios_IdentCode
		{
			get
			{
				if(_bios_identCode!=null)
				{
					_bios_identCode=_bios_identCode.Trim();
				}
				return _bios_identCode;
			}
			set
			{
				_bios_identCode=value;
			}
		}
		/// <summary>
		/// BIOS manufacturer
		/// </summary>
		public string Bios_Manufacturer
		{
			get
			{
				if(_bios_manufacturer!=null)
				{
					_bios_manufacturer=_bios_manufacturer.Trim();
				}
				return _bios_manufacturer;
			}
			set
			{
				_bios_manufacturer=value;
			}
		}
		/// <summary>
		/// BIOS name
		/// </summary>
		public string Bios_Name
		{
			get
			{
				if(_bios_name!=null)
				{
					_bios_name=_bios_name.Trim();
				}
				return _bios_name;
			}
			set
			{
				_bios_name=value;
			}
		}
		/// <summary>
		/// BIOS serial number
		/// </summary>
		public string Bios_SerialNumber
		{
			get
			{
				if(_bios_serialNumber!=null)
				{
					_bios_serialNumber=_bios_serialNumber.Trim();
				}
				return _bios_serialNumber;
			}
			set
			{
				_bios_serialNumber=value;
			}
		}
		/// <summary>
		/// BIOS version
		/// </summary>
		public string Bios_Version
		{
			get
			{
				if(_bios_version!=null)
				{
					_bios_version=_bios_version.Trim();
				}
				return _bios_version;
			}
			set
			{
				_bios_version=value;
			}
		}
		/// <summary>
		/// Harddisk id
		/// </summary>
		public string Harddisk_Id
		{
			// Travels in its own "harddisk" group with the single child "id". Encrypt writes that
			// group last.
			get
			{
				if(_harddisk_id!=null)
				{
					_harddisk_id=_harddisk_id.Trim();
				}
				return _harddisk_id;
			}
			set
			{
				_harddisk_id=value;
			}
		}
		/// <summary>
		/// Ide manufacturer
		/// </summary>
		public string Ide_Manufacturer
		{
			get
			{
				if(_ide_manufacturer!=null)
				{
					_ide_manufacturer=_ide_manufacturer.Trim();
				}
				return _ide_manufacturer;
			}
			set
			{
				_ide_manufacturer=value;
			}
		}
		/// <summary>
		/// Ide name
		/// </summary>
		public string Ide_Name
		{
			get
			{
				if(_ide_name!=null)
				{
					_ide_name=_ide_name.Trim();
				}
				return _ide_name;
			}
			set
			{
				_ide_name=value;
			}
		}
		/// <summary>
		/// Memory model
		/// </summary>
		public string Memory_Model
		{
			get
			{
				if(_memory_model!=null)
				{
					_memory_model=_memory_model.Trim();
				}
				return _memory_model;
			}
			set
			{
				_memory_model=value;
			}
		}
		/// <summary>
		/// Memory name
		/// </summary>
		public string Memory_Name
		{
			get
			{
				if(_memory_name!=null)
				{
					_memory_name=_memory_name.Trim();
				}
				return _memory_name;
			}
			set
			{
				_memory_name=value;
			}
		}
		/// <summary>
		/// Memory serial number
		/// </summary>
		public string Memory_SerialNumber
		{
			get
			{
				if(_memory_serialNumber!=null)
				{
					_memory_serialNumber=_memory_serialNumber.Trim();
				}
				return _memory_serialNumber;
			}
			set
			{
				_memory_serialNumber=value;
			}
		}
		/// <summary>
		/// Memory sku
		/// </summary>
		public string Memory_SKU
		{
			get
			{
				if(_memory_sku!=null)
				{
					_memory_sku=_memory_sku.Trim();
				}
				return _memory_sku;
			}
			set
			{
				_memory_sku=value;
			}
		}
		/// <summary>
		/// Memory version
		/// </summary>
		public string Memory_Version
		{
			get
			{
				if(_memory_version!=null)
				{
					_memory_version=_memory_version.Trim();
				}
				return _memory_version;
			}
			set
			{
				_memory_version=value;
			}
		}
		/// <summary>
		/// Motherboard model
		/// </summary>
		public string Motherboard_Model
		{
			get
			{
				if(_motherboard_model!=null)
				{
					_motherboard_model=_motherboard_model.Trim();
				}
				return _motherboard_model;
			}
			set
			{
				_motherboard_model=value;
			}
		}
		/// <summary>
		/// Motherboard name
		/// </summary>
		public string Motherboard_Name
		{
			get
			{
				if(_motherboard_name!=null)
				{
					_motherboard_name=_motherboard_name.Trim();
				}
				return _motherboard_name;
			}
			set
			{
				_motherboard_name=value;
			}
		}
		/// <summary>
		/// Motherboard part number
		/// </summary>
		public string Motherboard_PartNumber
		{
			get
			{
				if(_motherboard_partNumber!=null)
				{
					_motherboard_partNumber=_motherboard_partNumber.Trim();
				}
				return _motherboard_partNumber;
			}
			set
			{
				_motherboard_partNumber=value;
			}
		}
		/// <summary>
		/// Motherboard product
		/// </summary>
		public string Motherboard_Product
		{
			get
			{
				if(_motherboard_product!=null)
				{
					_motherboard_product=_motherboard_product.Trim();
				}
				return _motherboard_product;
			}
			set
			{
				_motherboard_product=value;
			}
		}
		/// <summary>
		/// Motherboard serial number
		/// </summary>
		public string Motherboard_SerialNumber
		{
			get
			{
				if(_motherboard_serialNumber!=null)
				{
					_motherboard_serialNumber=_motherboard_serialNumber.Trim();
				}
				return _motherboard_serialNumber;
			}
			set
			{
				_motherboard_serialNumber=value;
			}
		}
		/// <summary>
		/// Motherboard sku
		/// </summary>
		public string Motherboard_SKU
		{
			get
			{
				if(_motherboard_sku!=null)
				{
					_motherboard_sku=_motherboard_sku.Trim();
				}
				return _motherboard_sku;
			}
			set
			{
				_motherboard_sku=value;
			}
		}
		/// <summary>
		/// Motherboard version
		/// </summary>
		public string Motherboard_Version
		{
			get
			{
				if(_motherboard_version!=null)
				{
					_motherboard_version=_motherboard_version.Trim();
				}
				return _motherboard_version;
			}
			set
			{
				_motherboard_version=value;
			}
		}
		/// <summary>
		/// Network mac
		/// </summary>
		public string Network_Mac
		{
			// Trim removes only leading and trailing whitespace, so separators inside the address,
			// such as the dashes in "00-1A-2B", are kept as they are.
			get
			{
				if(_network_mac!=null)
				{
					_network_mac=_network_mac.Trim();
				}
				return _network_mac;
			}
			set
			{
				_network_mac=value;
			}
		}
		/// <summary>
		/// Os build number
		/// </summary>
		public string OS_BuildNumber
		{
			get
			{
				if(_os_buildNumber!=null)
				{
					_os_buildNumber=_os_buildNumber.Trim();
				}
				return _os_buildNumber;
			}
			set
			{
				_os_buildNumber=value;
			}
		}
		/// <summary>
		/// Os manufacturer
		/// </summary>
		public string OS_Manufacturer
		{
			// Encrypt writes this value before the build number, while Decrypt reads the build
			// number first. The order makes no difference because every value is found by its own
			// path.
			get
			{
				if(_os_manufacturer!=null)
				{
					_os_manufacturer=_os_manufacturer.Trim();
				}
				return _os_manufacturer;
			}
			set
			{
				_os_manufacturer=value;
			}
		}
		/// <summary>
		/// Os name
		/// </summary>
		public string OS_Name
		{
			get
			{
				if(_os_name!=null)
				{
					_os_name=_os_name.Trim();
				}
				return _os_name;
			}
			set
			{
				_os_name=value;
			}
		}
		/// <summary>
		/// Os serial number
		/// </summary>
		public string OS_SerialNumber
		{
			get
			{
				if(_os_serialNumber!=null)
				{
					_os_serialNumber=_os_serialNumber.Trim();
				}
				return _os_serialNumber;
			}
			set
			{
				_os_serialNumber=value;
			}
		}
		/// <summary>
		/// Os version
		/// </summary>
		public string OS_Version
		{
			get
			{
				if(_os_version!=null)
				{
					_os_version=_os_version.Trim();
				}
				return _os_version;
			}
			set
			{
				_os_version=value;
			}
		}
		/// <summary>
		/// Processor id
		/// </summary>
		public string Processor_Id
		{
			// Stored under "processor/id", beside the processor name and version.
			get
			{
				if(_processor_id!=null)
				{
					_processor_id=_processor_id.Trim();
				}
				return _processor_id;
			}
			set
			{
				_processor_id=value;
			}
		}
		/// <summary>
		/// Processor name
		/// </summary>
		public string Processor_Name
		{
			get
			{
				if(_processor_name!=null)
				{
					_processor_name=_processor_name.Trim();
				}
				return _processor_name;
			}
			set
			{
				_processor_name=value;
			}
		}
		/// <summary>
		/// Processor version
		/// </summary>
		public string Processor_Version
		{
			get
			{
				if(_processor_version!=null)
				{
					_processor_version=_processor_version.Trim();
				}
				return _processor_version;
			}
			set
			{
				_processor_version=value;
			}
		}
		/// <summary>
		/// Scsi manufacturer
		/// </summary>
		public string SCSI_Manufacturer
		{
			get
			{
				if(_scsi_manufacturer!=null)
				{
					_scsi_manufacturer=_scsi_manufacturer.Trim();
				}
				return _scsi_manufacturer;
			}
			set
			{
				_scsi_manufacturer=value;
			}
		}
		/// <summary>
		/// Scsi name
		/// </summary>
		public string SCSI_Name
		{
			get
			{
				if(_scsi_name!=null)
				{
					_scsi_name=_scsi_name.Trim();
				}
				return _scsi_name;
			}
			set
			{
				_scsi_name=value;
			}
		}
		#endregion
		
		/// <summary>
		/// Create new Instance
		/// </summary>
		public MachineInfo()
		{
		}
		
		/// <summary>
		/// Encrypt instance.
		/// </summary>
		/// <returns>Encrypted Product Key</returns>
		public string Encrypt()
		{
			// Each group node starts as null and is then set to the node that XmlHelper.WriteValue
			// returns for that group. That node is then passed as the parent of the group's child
			// values.
			XmlDocument xmlDocument=null;
			XmlNode xmlRoot=null;

			XmlNode itemMotherboard=null;
			
			XmlNode itemBios=null;

			XmlNode itemIde=null;
			
			XmlNode itemMemory=null;

			XmlNode itemNetwork=null;
			
			XmlNode itemProcessor=null;

			XmlNode itemScsi=null;

			XmlNode itemOs=null;
			
			XmlNode itemHardDisk=null;
			// Stays null until CryptoManager.Encrypt fills it in at the end.
			string encryptedString=null;
			
			// Create new Xml Document
			xmlDocument=new XmlDocument();
			
			// Add master node
			xmlRoot=XmlHelper.WriteValue(xmlDocument,xmlDocument,"machine");

			// The motherboard group is written first under the root. Each child value is read
			// through its property getter, so the text written is the trimmed text, or null where
			// the field was never set.
			itemMotherboard=XmlHelper.WriteValue(xmlDocument,xmlRoot,"motherboard");
			{
				// The element names passed here must match the XPath strings in Decrypt, e.g.
				// "manufacturer" here pairs with "//machine/motherboard/manufacturer" there.
				// Renaming a key on only one side breaks the round trip for that field.
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"manufacturer",this.Motherboard_Manufacturer);
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"model",this.Motherboard_Model);
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"name",this.Motherboard_Name);
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"part_number",this.Motherboard_PartNumber);
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"product",this.Motherboard_Product);
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"serial_number",this.Motherboard_SerialNumber);
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"sku",this.Motherboard_SKU);
				XmlHelper.WriteValue(xmlDocument,itemMotherboard,"version",this.Motherboard_Version);
			}

			// The BIOS group holds six values. Its "serial_number" key is separate from the
			// motherboard's key of the same name, because each sits under a different parent.
			itemBios=XmlHelper.WriteValue(xmlDocument,xmlRoot,"bios");
			{
				XmlHelper.WriteValue(xmlDocument,itemBios,"build_number",this.Bios_BuildNumber);
				XmlHelper.WriteValue(xmlDocument,itemBios,"ident_code",this.Bios_IdentCode);
				XmlHelper.WriteValue(xmlDocument,itemBios,"manufacturer",this.Bios_Manufacturer);
				XmlHelper.WriteValue(xmlDocument,itemBios,"name",this.Bios_Name);
				XmlHelper.WriteValue(xmlDocument,itemBios,"serial_number",this.Bios_SerialNumber);
				XmlHelper.WriteValue(xmlDocument,itemBios,"version",this.Bios_Version);
			}

			// The IDE group carries only a manufacturer and a name.
			itemIde=XmlHelper.WriteValue(xmlDocument,xmlRoot,"ide");
			{
				XmlHelper.WriteValue(xmlDocument,itemIde,"manufacturer",this.Ide_Manufacturer);
				XmlHelper.WriteValue(xmlDocument,itemIde,"name",this.Ide_Name);
			}

			// Name is written before model here, but Decrypt reads model first. This is harmless
			// because the values are located by path, not by position.
			itemMemory=XmlHelper.WriteValue(xmlDocument,xmlRoot,"memory");
			{
				XmlHelper.WriteValue(xmlDocument,itemMemory,"name",this.Memory_Name);
				XmlHelper.WriteValue(xmlDocument,itemMemory,"model",this.Memory_Model);
				XmlHelper.WriteValue(xmlDocument,itemMemory,"serial_number",this.Memory_SerialNumber);
				XmlHelper.WriteValue(xmlDocument,itemMemory,"sku",this.Memory_SKU);
				XmlHelper.WriteValue(xmlDocument,itemMemory,"version",this.Memory_Version);
			}

			// The network group holds one value, the MAC string from Network_Mac.
			itemNetwork=XmlHelper.WriteValue(xmlDocument,xmlRoot,"network");
			{
				XmlHelper.WriteValue(xmlDocument,itemNetwork,"mac",this.Network_Mac);
			}

			// The processor group uses the key "id" for Processor_Id. The harddisk group reuses
			// "id", and the two stay distinct because each has its own parent.
			itemProcessor=XmlHelper.WriteValue(xmlDocument,xmlRoot,"processor");
			{
				XmlHelper.WriteValue(xmlDocument,itemProcessor,"name",this.Processor_Name);
				XmlHelper.WriteValue(xmlDocument,itemProcessor,"id",this.Processor_Id);
				XmlHelper.WriteValue(xmlDocument,itemProcessor,"version",this.Processor_Version);
			}

			// The SCSI group mirrors the IDE group, with a manufacturer and a name.
			itemScsi=XmlHelper.WriteValue(xmlDocument,xmlRoot,"scsi");
			{
				XmlHelper.WriteValue(xmlDocument,itemScsi,"manufacturer",this.SCSI_Manufacturer);
				XmlHelper.WriteValue(xmlDocument,itemScsi,"name",this.SCSI_Name);
			}

			// The OS group uses the same key names as the BIOS group for build number, name,
			// serial number and version, but under "os".
			itemOs=XmlHelper.WriteValue(xmlDocument,xmlRoot,"os");
			{
				XmlHelper.WriteValue(xmlDocument,itemOs,"manufacturer",this.OS_Manufacturer);
				XmlHelper.WriteValue(xmlDocument,itemOs,"build_number",this.OS_BuildNumber);
				XmlHelper.WriteValue(xmlDocument,itemOs,"name",this.OS_Name);
				XmlHelper.WriteValue(xmlDocument,itemOs,"serial_number",this.OS_SerialNumber);
				XmlHelper.WriteValue(xmlDocument,itemOs,"version",this.OS_Version);
			}

			// The last group written. After it, the root element holds nine group children.
			itemHardDisk=XmlHelper.WriteValue(xmlDocument,xmlRoot,"harddisk");
			{
				XmlHelper.WriteValue(xmlDocument,itemHardDisk,"id",this.Harddisk_Id);
			}
			
			// Only the root's InnerXml is encrypted, which is the sequence of group elements
			// without the surrounding machine element, e.g.
			// "<motherboard>…</motherboard><bios>…</bios>…". Such a fragment has several top-level
			// elements, so Decrypt places it inside a freshly created machine element instead of
			// loading it as a document.
			encryptedString=CryptoManager.Encrypt(xmlRoot.InnerXml);
			// Returns whatever CryptoManager.Encrypt produced for the fragment.
			return encryptedString;
		}
		/// <summary>
		/// Decrypt Product Key String
		/// </summary>
		/// <param name="encryptedString">Encrypted Product Key</param>
		/// <returns>Product Key Instance decrypted from string</returns>
		public static MachineInfo Decrypt(string encryptedString)
		{
			// Remains null unless the input passes the check below, so null or empty input yields
			// a null result, not an empty instance.
			MachineInfo machineInfo=null;

			XmlDocument xmlDocument=null;
			XmlNode xmlRoot=null;
			
			// For non-empty input, a new document gets a "machine" element, and the decrypted
			// fragment becomes its InnerXml. This recreates the wrapper that Encrypt left out, so
			// the "//machine/..." paths below can match. If the decrypted text is not well-formed
			// XML, the InnerXml setter throws an XmlException, and nothing here catches it.
			if(encryptedString!=null && encryptedString.Length>0)
			{
				// Create new Xml Document
				xmlDocument=new XmlDocument();
				
				// Add master node
				xmlRoot=XmlHelper.WriteValue(xmlDocument,xmlDocument,"machine");
				
				// Set decrypt content.
				xmlRoot.InnerXml=CryptoManager.Decrypt(encryptedString);

				// Create new Product Key instance.
				machineInfo=new MachineInfo();
				// Values are assigned through the setters, so they are stored untrimmed and are
				// trimmed only when each property is next read.
				machineInfo.Motherboard_Manufacturer=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/manufacturer");
				machineInfo.Motherboard_Model=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/model");
				machineInfo.Motherboard_Name=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/name");
				machineInfo.Motherboard_PartNumber=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/part_number");
				machineInfo.Motherboard_Product=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/product");
				machineInfo.Motherboard_SerialNumber=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/serial_number");
				machineInfo.Motherboard_SKU=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/sku");
				machineInfo.Motherboard_Version=XmlHelper.ReadValue(xmlDocument,"//machine/motherboard/version");

				// Reads the six BIOS values from the "bios" group, each by its own path.
				machineInfo.Bios_BuildNumber=XmlHelper.ReadValue(xmlDocument,"//machine/bios/build_number");
				machineInfo.Bios_IdentCode=XmlHelper.ReadValue(xmlDocument,"//machine/bios/ident_code");
				machineInfo.Bios_Manufacturer=XmlHelper.ReadValue(xmlDocument,"//machine/bios/manufacturer");
				machineInfo.Bios_Name=XmlHelper.ReadValue(xmlDocument,"//machine/bios/name");
				machineInfo.Bios_SerialNumber=XmlHelper.ReadValue(xmlDocument,"//machine/bios/serial_number");
				machineInfo.Bios_Version=XmlHelper.ReadValue(xmlDocument,"//machine/bios/version");

				// The IDE values come from the "ide" group that Encrypt wrote with the same two
				// keys.
				machineInfo.Ide_Manufacturer=XmlHelper.ReadValue(xmlDocument,"//machine/ide/manufacturer");
				machineInfo.Ide_Name=XmlHelper.ReadValue(xmlDocument,"//machine/ide/name");

				// Reads model before name, the reverse of Encrypt's write order. This works
				// because every read is a separate path lookup.
				machineInfo.Memory_Model=XmlHelper.ReadValue(xmlDocument,"//machine/memory/model");
				machineInfo.Memory_Name=XmlHelper.ReadValue(xmlDocument,"//machine/memory/name");
				machineInfo.Memory_SerialNumber=XmlHelper.ReadValue(xmlDocument,"//machine/memory/serial_number");
				machineInfo.Memory_SKU=XmlHelper.ReadValue(xmlDocument,"//machine/memory/sku");
				machineInfo.Memory_Version=XmlHelper.ReadValue(xmlDocument,"//machine/memory/version");

				// The single network value is restored into Network_Mac.
				machineInfo.Network_Mac=XmlHelper.ReadValue(xmlDocument,"//machine/network/mac");

				// Processor values are read by the same keys Encrypt used: name, id and version.
				machineInfo.Processor_Name=XmlHelper.ReadValue(xmlDocument,"//machine/processor/name");
				machineInfo.Processor_Id=XmlHelper.ReadValue(xmlDocument,"//machine/processor/id");
				machineInfo.Processor_Version=XmlHelper.ReadValue(xmlDocument,"//machine/processor/version");

				// Restores the two SCSI values.
				machineInfo.SCSI_Manufacturer=XmlHelper.ReadValue(xmlDocument,"//machine/scsi/manufacturer");
				machineInfo.SCSI_Name=XmlHelper.ReadValue(xmlDocument,"//machine/scsi/name");

				// Reads build_number before manufacturer, the reverse of Encrypt's write order.
				// This is harmless for the same reason.
				machineInfo.OS_BuildNumber=XmlHelper.ReadValue(xmlDocument,"//machine/os/build_number");
				machineInfo.OS_Manufacturer=XmlHelper.ReadValue(xmlDocument,"//machine/os/manufacturer");
				machineInfo.OS_Name=XmlHelper.ReadValue(xmlDocument,"//machine/os/name");
				machineInfo.OS_SerialNumber=XmlHelper.ReadValue(xmlDocument,"//machine/os/serial_number");
				machineInfo.OS_Version=XmlHelper.ReadValue(xmlDocument,"//machine/os/version");

				// The hard disk id is the last value restored, matching the last group Encrypt
				// wrote.
				machineInfo.Harddisk_Id=XmlHelper.ReadValue(xmlDocument,"//machine/harddisk/id");
			}
			// Returns null for null or empty input. Otherwise it returns an instance whose fields
			// hold whatever XmlHelper.ReadValue returned for each path.
			return machineInfo;
		}
	}
}
