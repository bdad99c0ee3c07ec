using System;
using System.IO;
using System.Reflection;
using Cydarel.Core.Xml;
using Cydarel.Core.Crypto;
using Cydarel.Core.Network;
using Cydarel.Core.License.Data;
using Cydarel.Core.Resource;
using Cydarel.Core.License.Attributes;
using Cydarel.Core.Configuration.Attributes;
using Cydarel.Core.Network.Remote;
using Zalsalor.Store;

namespace Cydarel.Core.License
{
	/// <summary>
	/// Description of Helper.
	/// </summary>
	sealed class Helper
	{
		/// <summary>
		/// Once set to true this stays true until Dispose resets it; later checks do not re-test
		/// the server.
		/// </summary>
		private static bool _isServerOnline=false;
		
		#region Server Control
		/// <summary>
		/// Connect to license server
		/// </summary>
		/// <returns>License Remote Object</returns>
		private static LicenseRemoteObject ConnectToServer()
		{
			LicenseRemoteObject obj=null;
			RemoteClient client=null;
			
			// IsRequest is raised around every licence operation in this class and lowered again
			// afterwards, including on failure paths.
			CydarelLicenseManager.IsRequest=true;
			try
			{
				// The licence server is always looked up on the local machine on port 57895 over
				// the "license_channel" remoting channel.
				client=new RemoteClient("license_channel","localhost",57895);
				obj=client.Call(typeof(LicenseRemoteObject),"license") as LicenseRemoteObject;
			}
			catch
			{
			}
			CydarelLicenseManager.IsRequest=false;
			return obj;
		}
		/// <summary>
		/// Describe if remote zalsalor license server is online or not.
		/// </summary>
		/// <returns>True if remote zalsalor license server is online</returns>
		internal static bool IsServerOnline()
		{
			LicenseRemoteObject remoteLicenseObject=null;
			// A connection is attempted on every call, even when the server is already known to be
			// online.
			remoteLicenseObject=ConnectToServer();
			// ConnectToServer lowers the flag on return, so it is raised again for the test below.
			CydarelLicenseManager.IsRequest=true;
			// After a successful test the cached result is returned without calling ConnectionTest
			// again.
			if(!_isServerOnline)
			{
				try
				{
					// Test if server object is ok and connection is ok..
					if(remoteLicenseObject!=null)
					{
						// A null remote object leaves the cached state unchanged, so the method
						// returns false until a test succeeds.
						remoteLicenseObject.ConnectionTest();
						_isServerOnline=true;
					}
				}
				catch
				{
					_isServerOnline=false;
				}
			}
			CydarelLicenseManager.IsRequest=false;
			return _isServerOnline;
		}
		/// <summary>
		/// Ask remote license server if runtime license exist or not
		/// </summary>
		/// <param name="name">Product Name</param>
		/// <param name="version">Product Version</param>
		/// <param name="id">Product ID</param>
		/// <returns>Cydarel.License object if license is found otherwise return null</returns>
		internal static CydarelLicense GetRuntimeLicense(string name,string version,string id)
		{
			LicenseRemoteObject remoteLicenseObject=null;
			CydarelLicense license=null;
			string encryptedLicenseString=null;
			
			remoteLicenseObject=ConnectToServer();
			if(remoteLicenseObject!=null)
			{
				try
				{
					CydarelLicenseManager.IsRequest=true;
					// The server answer is an encrypted licence string decrypted locally; any
					// remote or decryption error leaves the result null.
					encryptedLicenseString=remoteLicenseObject.ExistRuntimeLicense(name,version,id);
					license=CydarelLicense.Decrypt(encryptedLicenseString);
					CydarelLicenseManager.IsRequest=false;
				}
				catch(Exception ex)
				{
					// The flag is lowered here as well because the try block may exit before its
					// own reset.
					CydarelLicenseManager.IsRequest=false;
					Console.WriteLine(ex.Message);
				}
			}
			return license;
		}
		/// <summary>
		/// Ask remote license server if design time license exist or not.
		/// </summary>
		/// <param name="name">Product Name</param>
		/// <param name="version">Product Version</param>
		/// <param name="id">Product ID</param>
		/// <returns></returns>
		internal static CydarelLicense GetDesigntimeLicense(string name,string version,string id)
		{
			LicenseRemoteObject remoteLicenseObject=null;
			CydarelLicense license=null;
			string encryptedLicenseString=null;
			
			remoteLicenseObject=ConnectToServer();
			if(remoteLicenseObject!=null)
			{
				try
				{
					CydarelLicenseManager.IsRequest=true;
					// Same flow as the runtime request, but asks for a design-time licence.
					encryptedLicenseString=remoteLicenseObject.ExistDesignTimeLicense(name,version,id);
					license=CydarelLicense.Decrypt(encryptedLicenseString);
					CydarelLicenseManager.IsRequest=false;
				}
				catch(Exception ex)
				{
					CydarelLicenseManager.IsRequest=false;
					Console.WriteLine(ex.Message);
				}
			}
			return license;
		}
		#endregion
		
		#region Helper Functions
		/// <summary>
		/// Try to read product informations which is used during license validation.
		/// </summary>
		/// <param name="type">Main type</param>
		/// <param name="name">Product Name</param>
		/// <param name="version">Product Version</param>
		/// <param name="id">Product ID</param>
		/// <param name="isComponent">Is Component or a standalone software</param>
		internal static void ReadProductInfo(Type type,out string name,out string version,out string id,out bool isComponent)
		{
			Assembly executingAssembly=null;
			ProductInfoAttribute infoAttribute=null;
			object[] itemList=null;
			id=null;
			version=null;
			name=null;
			isComponent=false;

			// Product details come from the assembly that defines the given type, not from the
			// calling assembly.
			executingAssembly=type.Assembly;
			if(executingAssembly!=null)
			{
				// Only attributes declared directly on the assembly count, and only the first one
				// is used; with none, all outputs keep their defaults of null and false.
				itemList=executingAssembly.GetCustomAttributes(typeof(ProductInfoAttribute),false);
				if(itemList.Length>0 )
				{
					infoAttribute=itemList[0] as ProductInfoAttribute;
					if(infoAttribute!=null)
					{
						name=infoAttribute.Name;
						version=infoAttribute.Version;
						id=infoAttribute.ID;
						isComponent=infoAttribute.IsComponent;
					}
				}
			}
		}
		/// <summary>
		/// Read license from executing/caller assembly attribute.
		/// </summary>
		/// <param name="design">Design license or runtime license</param>
		/// <returns>Cydarel.License array</returns>
		internal static CydarelLicense[] ReadLicense(bool design)
		{
			Assembly executingAssembly=null;
			object[] itemList=null;
			
			// First method
			executingAssembly=Assembly.GetEntryAssembly();
			// The entry assembly can be null, for example when hosted in unmanaged code, which
			// falls through to the next assembly.
			if(executingAssembly!=null)
			{
				if(design==false)
				{
					itemList=executingAssembly.GetCustomAttributes(typeof(LicenseAttribute),true);
				}
				else
				{
					itemList=executingAssembly.GetCustomAttributes(typeof(DesignLicenseAttribute),true);
				}
				if(itemList.Length>0)
				{
					return ReadLicense(executingAssembly,design);
				}
				else
				{
					// Second method
					executingAssembly=Assembly.GetExecutingAssembly();
				}
			}
			else
			{
				// Second method
				executingAssembly=Assembly.GetExecutingAssembly();
			}

			if(executingAssembly!=null)
			{
				if(design==false)
				{
					itemList=executingAssembly.GetCustomAttributes(typeof(LicenseAttribute),true);
				}
				else
				{
					itemList=executingAssembly.GetCustomAttributes(typeof(DesignLicenseAttribute),true);
				}
				if(itemList.Length>0)
				{
					return ReadLicense(executingAssembly,design);
				}
				else
				{
					// Third method
					executingAssembly=Assembly.GetCallingAssembly();
				}
			}
			else
			{
				// Third method
				executingAssembly=Assembly.GetCallingAssembly();
			}
			
			// Final check
			if(executingAssembly!=null)
			{
				if(design==false)
				{
					itemList=executingAssembly.GetCustomAttributes(typeof(LicenseAttribute),true);
				}
				else
				{
					itemList=executingAssembly.GetCustomAttributes(typeof(DesignLicenseAttribute),true);
				}
				// No attribute on the last candidate means no licence at all, and null is
				// returned.
				if(itemList.Length==0)
				{
					return null;
				}
			}
			// Reached with a null assembly only if every lookup gave null; the overload then
			// returns null.
			return ReadLicense(executingAssembly,design);
		}
		/// <summary>
		/// Do the real license reading job
		/// </summary>
		/// <param name="executingAssembly">Assembly instance</param>
		/// <param name="design">Design license or runtime license</param>
		/// <returns>Cydarel.License array</returns>
		internal static CydarelLicense[] ReadLicense(Assembly executingAssembly,bool design)
		{
			object[] itemList=null;
			string encryptedLicenseString=null;
			ResourceHandler handler=null;
			StreamReader reader=null;
			FileInfo designLicenseFile=null;
			LicenseAttribute licenseAttribute=null;
			DesignLicenseAttribute designLicenseAttribute=null;
			CydarelLicense[] licenseArray=null;
			
			if(executingAssembly!=null)
			{
				if(design==false)
				{
					// Runtime licences are read from resources embedded in the assembly, one per
					// resource name in the first LicenseAttribute.
					itemList=executingAssembly.GetCustomAttributes(typeof(LicenseAttribute),true);
					if(itemList.Length>0)
					{
						licenseAttribute=itemList[0] as LicenseAttribute;
						if(licenseAttribute!=null)
						{
							// The array has one slot per listed resource; if reading stops on an
							// error, the remaining slots stay null and the partly filled array is
							// still returned.
							licenseArray=new CydarelLicense[licenseAttribute.LicenseResourceNames.Count];
							try
							{
								CydarelLicenseManager.IsRequest=true;
								for(int i=0;i<licenseArray.Length;i++)
								{
									// A new resource handler is created for each resource.
									handler=new ResourceHandler(executingAssembly);
									reader=new StreamReader(handler.CreateResourceStream(licenseAttribute.LicenseResourceNames[i].ToString()));
									encryptedLicenseString=reader.ReadToEnd();
									licenseArray[i]=CydarelLicense.Decrypt(encryptedLicenseString);
									if(reader!=null)
									{
										reader.Close();
									}
								}
								CydarelLicenseManager.IsRequest=false;
							}
							catch(Exception ex)
							{
								CydarelLicenseManager.IsRequest=false;
								// Errors are only written to the console; callers see null
								// entries, not an exception.
								Console.WriteLine(ex.Message);
							}
							finally
							{
								if(reader!=null)
								{
									reader.Close();
									handler.Dispose();
								}
							}
						}
					}
				}
				else
				{
					// Design-time licences are read from files on disk listed in the first
					// DesignLicenseAttribute.
					itemList=executingAssembly.GetCustomAttributes(typeof(DesignLicenseAttribute),true);
					if(itemList.Length>0)
					{
						designLicenseAttribute=itemList[0] as DesignLicenseAttribute;
						if(designLicenseAttribute!=null)
						{
							licenseArray=new CydarelLicense[designLicenseAttribute.LicensePaths.Count];
							try
							{
								CydarelLicenseManager.IsRequest=true;
								for(int i=0;i<licenseArray.Length;i++)
								{
									designLicenseFile=new FileInfo(designLicenseAttribute.LicensePaths[i].ToString());
									// A missing file leaves its slot null and reading continues
									// with the next path.
									if(designLicenseFile.Exists)
									{
										reader=new StreamReader(designLicenseFile.OpenRead());
										encryptedLicenseString=reader.ReadToEnd();
										licenseArray[i]=CydarelLicense.Decrypt(encryptedLicenseString);
									}
									if(reader!=null)
									{
										reader.Close();
									}
								}
								CydarelLicenseManager.IsRequest=false;
							}
							catch
							{
								CydarelLicenseManager.IsRequest=false;
							}
							finally
							{
								if(reader!=null)
								{
									reader.Close();
								}
							}
						}
					}
				}
			}
			// Null when the assembly is null or has no matching attribute; otherwise an array that
			// may contain null entries.
			return licenseArray;
		}
		/// <summary>
		/// Describe if product informations is empty or not
		/// </summary>
		/// <param name="name">Product Name</param>
		/// <param name="version">Product Version</param>
		/// <param name="id">Product ID</param>
		/// <returns>True if empty</returns>
		internal static bool IsProductInfoEmpty(string name,string version,string id)
		{
			// Null and empty are treated the same; any one missing value makes the product info
			// count as empty.
			if(name==null || name.Length==0)
			{
				return true;
			}
			if(version==null || version.Length==0)
			{
				return true;
			}
			if(id==null || id.Length==0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Describe if license product informations are valid or not.
		/// </summary>
		/// <param name="license">Cydarel.License</param>
		/// <param name="name">Product Name</param>
		/// <param name="version">Product Version</param>
		/// <param name="id">Product ID</param>
		/// <returns>True if product informations are valid.</returns>
		internal static bool IsProductInfoValid(CydarelLicense license,string name,string version,string id)
		{
			// Empty product details never match a licence, even if the licence fields are empty
			// too.
			if(IsProductInfoEmpty(name,version,id))
			{
				return false;
			}
			// Now check license product information.
			if(license.Name.CompareTo(name)==0 && license.Version.CompareTo(version)==0 && license.ID.CompareTo(id)==0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Describe if product type and main type is valid with the license.
		/// </summary>
		/// <param name="type">Product Type</param>
		/// <param name="main">Product Main Type</param>
		/// <param name="license">Cydarel.License file</param>
		/// <returns>True if product type and product main type is valid</returns>
		internal static bool IsTypeValid(Type type,Type main,CydarelLicense license)
		{
			Assembly assembly=null;
			AssemblyName assemblyName=null;
			bool result=false;
			
			// A null licence or a null main type is always invalid.
			if(license!=null && main!=null)
			{
				foreach(ClassInfo licenseClass in license.MainClasses)
				{
					// The main type must appear by full name in the licence's main class list;
					// matching continues through the whole list, so duplicates do no harm.
					if(licenseClass.ClassName.CompareTo(main.FullName)==0)
					{
						result=true;
					}
				}
				if(result)
				{
					// The result is reset so the product type must also be found among the
					// referenced assemblies.
					result=false;
					assembly=type.Assembly;
					if(assembly!=null)
					{
						assemblyName=assembly.GetName();
						if(assemblyName!=null)
						{
							foreach(AssemblyInfo assemblyInfo in license.RefAssemblies)
							{
								// The assembly name only has to occur somewhere in the file path,
								// ignoring case; "Foo" matches both "C:\bin\foo.dll" and
								// "C:\bin\foobar.dll".
								if(assembly.Location.ToLower().IndexOf(assemblyInfo.Name.ToLower())!=-1)
								{
									foreach(ClassInfo classInfo in assemblyInfo.Classes)
									{
										// The type must be listed by full name inside a matching
										// assembly entry for the licence to hold.
										if(classInfo.ClassName.CompareTo(type.FullName)==0)
										{
											result=true;
										}
									}
								}
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Do the necessary cleanup 
		/// </summary>
		internal static void Dispose()
		{
			// Clears the cached server state so the next IsServerOnline call tests the connection
			// again.
			_isServerOnline=false;
		}
		/// <summary>
		/// Describe if license is valid for current days or trial days user specified.
		/// </summary>
		/// <param name="license">Cydarel.License</param>
		/// <returns>True if license is validate for designated days.</returns>
		internal static bool IsLicenseValid(CydarelLicense license)
		{
			bool result=true;
			DateTime today=DateTime.Today;
			
			// Check license date constraint.
			if(license.ConstraintType==ConstraintType.DAYS && license.InvalidDate<today)
			{
				return false;
			}
			return result;
		}
		#endregion
	}
}
