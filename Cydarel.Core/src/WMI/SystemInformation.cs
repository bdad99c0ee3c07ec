using System;
using System.Management;

using Cydarel.Core.License;

namespace Cydarel.Core.WMI
{
    /// <summary>
    /// Summary description for SystemInformation.
    /// </summary>
    public class SystemInformation
    {
        #region Constructor

        /// <summary>
        /// Every member is static, so callers need no instance; the constructor holds no state.
        /// </summary>
        public SystemInformation()
        {
        }

        #endregion

        #region Component License

        /// <summary>
        /// Called at the start of every retriever, so each property read runs the licence
        /// validation before any WMI query.
        /// </summary>
        private static void GetLicense()
        {
            CydarelLicenseManager.Validate( typeof ( SystemInformation ) );
        }

        #endregion Component License

        #region Retriever Functions

        /// <summary>
        /// Read management object class info
        /// </summary>
        /// <param name="className">Specify Win32_* class name</param>
        /// <param name="key">Property name of specified class</param>
        private static string ReadClassInfo(string className, string key)
        {
            // Declared outside the try so the finally block can dispose whatever was created
            // before a failure.
            ManagementClass c = null;
            ManagementObjectCollection instances = null;
            string          value = null;

            // Runs outside the try, so anything Validate throws reaches the caller instead of
            // being swallowed.
            GetLicense();

            try
            {
                c = new ManagementClass( className );
                instances = c.GetInstances();

                // Only the first instance whose value is non-blank after trimming is kept. On a
                // machine with several boards, modules or adapters, the result depends on
                // enumeration order.
                foreach ( ManagementObject g in instances )
                {
                    // A property that is missing or not a string becomes null here. A key the
                    // class does not define throws, and the catch below turns that into a null
                    // result.
                    value = g[key] as string;
                    if ( value != null )
                    {
                        // Trimming lets padded values compare equal across reads and treats
                        // whitespace-only values as empty.
                        value = value.Trim();
                        // A whitespace-only value makes the loop go on to the next instance. If no
                        // instance qualifies, the last value read is returned, which may be an
                        // empty string.
                        if ( value != string.Empty )
                            break;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Disposed before the class because the collection was obtained from it.
                if ( instances != null )
                    instances.Dispose();

                if ( c != null )
                    c.Dispose();
            }

            // Returns null if the class has no instances or the query failed. Callers must handle
            // both null and empty strings.
            return value;
        }

        /// <summary>
        /// Read management object info
        /// </summary>
        /// <param name="className">Specify Win32_* class name with search value</param>
        /// <param name="key">Property name of specified class</param>
        private static string ReadObjectInfo(string className, string key)
        {
            ManagementObject o = null;
            string           value;

            GetLicense();

            try
            {
                // The path names one keyed instance rather than a whole class, so at most one
                // object is read.
                o = new ManagementObject( className );

                // An unknown path or key typically throws on access, and the catch turns that into
                // a null result.
                value = o[key] as string;
            }
            catch
            {
                // not found
                value = null;
            }
            finally
            {
                if ( o != null )
                    o.Dispose();
            }

            // Returns null when the object is missing, the query fails or the property is not a
            // string.
            return value;
        }

        #endregion Retriever Functions

        #region Public Properties

        /// <summary>
        /// Reads Manufacturer from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_Manufacturer
        {
            get { return ReadClassInfo("Win32_BaseBoard", "Manufacturer"); }
        }

        /// <summary>
        /// Reads Model from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_Model
        {
            get { return ReadClassInfo("Win32_BaseBoard", "Model"); }
        }

        /// <summary>
        /// Reads Name from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_Name
        {
            get { return ReadClassInfo("Win32_BaseBoard", "Name"); }
        }

        /// <summary>
        /// Reads PartNumber from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_PartNumber
        {
            get { return ReadClassInfo("Win32_BaseBoard", "PartNumber"); }
        }

        /// <summary>
        /// Reads Product from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_Product
        {
            get { return ReadClassInfo("Win32_BaseBoard", "Product"); }
        }

        /// <summary>
        /// Reads SerialNumber from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_SerialNumber
        {
            get { return ReadClassInfo("Win32_BaseBoard", "SerialNumber"); }
        }

        /// <summary>
        /// Reads SKU from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_SKU
        {
            get { return ReadClassInfo("Win32_BaseBoard", "SKU"); }
        }

        /// <summary>
        /// Reads Version from Win32_BaseBoard
        /// </summary>
        public static string Motherboard_Version
        {
            get { return ReadClassInfo("Win32_BaseBoard", "Version"); }
        }

        /// <summary>
        /// Reads BuildNumber from Win32_BIOS
        /// </summary>
        public static string BIOS_BuildNumber
        {
            get { return ReadClassInfo("Win32_BIOS", "BuildNumber"); }
        }

        /// <summary>
        /// Reads IdentificationCode from Win32_BIOS
        /// </summary>
        public static string BIOS_IdentificationCode
        {
            get { return ReadClassInfo("Win32_BIOS", "IdentificationCode"); }
        }

        /// <summary>
        /// Reads Manufacturer from Win32_BIOS
        /// </summary>
        public static string BIOS_Manufacturer
        {
            get { return ReadClassInfo("Win32_BIOS", "Manufacturer"); }
        }

        /// <summary>
        /// Reads Name from Win32_BIOS
        /// </summary>
        public static string BIOS_Name
        {
            get { return ReadClassInfo("Win32_BIOS", "Name"); }
        }

        /// <summary>
        /// Reads SerialNumber from Win32_BIOS
        /// </summary>
        public static string BIOS_SerialNumber
        {
            get { return ReadClassInfo("Win32_BIOS", "SerialNumber"); }
        }

        /// <summary>
        /// Reads Version from Win32_BIOS
        /// </summary>
        public static string BIOS_Version
        {
            get { return ReadClassInfo("Win32_BIOS", "Version"); }
        }

        /// <summary>
        /// Reads Manufacturer from Win32_IDEController
        /// </summary>
        public static string IDE_Manufacturer
        {
            get { return ReadClassInfo("Win32_IDEController", "Manufacturer"); }
        }

        /// <summary>
        /// Reads Name from Win32_IDEController
        /// </summary>
        public static string IDE_Name
        {
            get { return ReadClassInfo("Win32_IDEController", "Name"); }
        }

        /// <summary>
        /// Reads Name from Win32_PhysicalMemory
        /// </summary>
        public static string Memory_Name
        {
            get { return ReadClassInfo("Win32_PhysicalMemory", "Name"); }
        }

        /// <summary>
        /// Reads Manufacturer from Win32_PhysicalMemory
        /// </summary>
        public static string Memory_Manufacturer
        {
            get { return ReadClassInfo("Win32_PhysicalMemory", "Manufacturer"); }
        }

        /// <summary>
        /// Reads Model from Win32_PhysicalMemory
        /// </summary>
        public static string Memory_Model
        {
            get { return ReadClassInfo("Win32_PhysicalMemory", "Model"); }
        }

        /// <summary>
        /// Reads SerialNumber from Win32_PhysicalMemory
        /// </summary>
        public static string Memory_SerialNumber
        {
            get { return ReadClassInfo("Win32_PhysicalMemory", "SerialNumber"); }
        }

        /// <summary>
        /// Reads SKU from Win32_PhysicalMemory
        /// </summary>
        public static string Memory_SKU
        {
            get { return ReadClassInfo("Win32_PhysicalMemory", "SKU"); }
        }

        /// <summary>
        /// Reads Version from Win32_PhysicalMemory
        /// </summary>
        public static string Memory_Version
        {
            get { return ReadClassInfo("Win32_PhysicalMemory", "Version"); }
        }

        /// <summary>
        /// Reads MacAddress from Win32_NetworkAdapterConfiguration
        /// </summary>
        public static string Network_MacAddress
        {
            // Adapters without an address give null and are skipped, so this is the first adapter
            // that reports one.
            get { return ReadClassInfo("Win32_NetworkAdapterConfiguration", "MacAddress"); }
        }

        /// <summary>
        /// Reads Manufacturer from Win32_Processor
        /// </summary>
        public static string Processor_Manufacturer
        {
            get { return ReadClassInfo("Win32_Processor", "Manufacturer"); }
        }

        /// <summary>
        /// Reads Name from Win32_Processor
        /// </summary>
        public static string Processor_Name
        {
            get { return ReadClassInfo("Win32_Processor", "Name"); }
        }

        /// <summary>
        /// Reads ProcessorId from Win32_Processor
        /// </summary>
        public static string Processor_ID
        {
            get { return ReadClassInfo("Win32_Processor", "ProcessorId"); }
        }

        /// <summary>
        /// Reads Version from Win32_Processor
        /// </summary>
        public static string Processor_Version
        {
            get { return ReadClassInfo("Win32_Processor", "Version"); }
        }

        /// <summary>
        /// Reads Manufacturer from Win32_SCSIController
        /// </summary>
        public static string SCSI_Manufacturer
        {
            get { return ReadClassInfo("Win32_SCSIController", "Manufacturer"); }
        }

        /// <summary>
        /// Reads Name from Win32_SCSIController
        /// </summary>
        public static string SCSI_Name
        {
            get { return ReadClassInfo("Win32_SCSIController", "Name"); }
        }

        /// <summary>
        /// Reads Manufacturer from Win32_OperatingSystem
        /// </summary>
        public static string OS_Manufacturer
        {
            get { return ReadClassInfo("Win32_OperatingSystem", "Manufacturer"); }
        }

        /// <summary>
        /// Reads BuildNumber from Win32_OperatingSystem
        /// </summary>
        public static string OS_BuildNumber
        {
            get { return ReadClassInfo("Win32_OperatingSystem", "BuildNumber"); }
        }

        /// <summary>
        /// Reads Name from Win32_OperatingSystem
        /// </summary>
        public static string OS_Name
        {
            get { return ReadClassInfo("Win32_OperatingSystem", "Name"); }
        }

        /// <summary>
        /// Reads SerialNumber from Win32_OperatingSystem
        /// </summary>
        public static string OS_SerialNumber
        {
            get { return ReadClassInfo("Win32_OperatingSystem", "SerialNumber"); }
        }

        /// <summary>
        /// Reads Version from Win32_OperatingSystem
        /// </summary>
        public static string OS_Version
        {
            get { return ReadClassInfo("Win32_OperatingSystem", "Version"); }
        }

        /// <summary>
        /// Reads VolumeSerialNumber from Win32_LogicalDisk
        /// drive is fixed to C:
        /// </summary>
        public static string Harddisk_ID
        {
            // Reads only drive C. On a machine without that drive the result is null.
            get { return ReadObjectInfo("Win32_LogicalDisk.DeviceID='c:'", "VolumeSerialNumber"); }
        }
        #endregion
    }
}
