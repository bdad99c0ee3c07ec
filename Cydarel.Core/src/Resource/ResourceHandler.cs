/*
 * Finds the assembly that holds an application's resources and reads strings, objects, icons and
 * streams from it. Each constructor first validates the license, then fixes the resource assembly,
 * either as given or through SearchResourceAssembly, which reads a ComposerAssemblyName or
 * ComposerFileName attribute on a starting assembly and looks for the named DLL in several places.
 * The ResourceManager is built lazily on first lookup and kept until the object goes away. Dispose
 * only releases the manager's cached resource sets.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using Cydarel.Core.Exceptions;
using Cydarel.Core.License;
using Cydarel.Core.Resource.Attributes;
using System.Drawing;

namespace Cydarel.Core.Resource
{
	/// <summary>
	/// Represents a Resource Manager for resource Assemblies and ResourceFiles.
	/// </summary>
	public class ResourceHandler {
		/// <summary>
		/// Returns the ResourceManager instance.
		/// </summary>
		private ResourceManager ResourceManager {
			get {

				// With no base name from a constructor, the default is the assembly's simple name
				// plus ".messages", so an assembly named "Foo.Res" gives "Foo.Res.messages";
				// reading ResourceAssembly here also throws early when no assembly was found.
				if( _baseName == null )
					_baseName = this.ResourceAssembly.GetName().Name + ".messages";

				// The manager is created once and reused, so the base name in effect at the first
				// lookup is the one kept.
				if( _manager == null )
					_manager = new ResourceManager(_baseName , _resourceAssembly);

				return _manager;
			}
		}

		private ResourceManager _manager = null;

		/// <summary>
		/// Returns the ResourceAssembly.
		/// </summary>
		public Assembly ResourceAssembly {
			get {
				// A missing assembly shows up only on first use, not at construction, for the
				// constructors that take an Assembly directly.
				if(_resourceAssembly == null)
					throw new NullReferenceException("The Resource-Assembly could not be found/loaded.");

				return _resourceAssembly;
			}
		}

		private Assembly _resourceAssembly = null;

		private string _baseName = null;

		private CydarelLicense _lic = null;

		/// <summary>
		/// Initializes a new Instance of the ResourceHandler calls from
		/// the current assembly.
		/// </summary>
		public ResourceHandler()
		{
			_lic = CydarelLicenseManager.Validate(this.GetType());
			// GetCallingAssembly yields the assembly whose code called this constructor, so
			// resources are resolved for the caller rather than for this library.
			_resourceAssembly = SearchResourceAssembly(Assembly.GetCallingAssembly());
		}
				
		/// <summary>
		/// Initializes a new Instance of the ResourceHandler calls from
		/// the current assembly.
		/// </summary>
		public ResourceHandler(string baseName)
		{
			_lic = CydarelLicenseManager.Validate(this.GetType());

			_baseName = baseName;
			_resourceAssembly = SearchResourceAssembly(Assembly.GetCallingAssembly());
		}

		/// <summary>
		/// Initializes a new Instance of the ResourceHandler calls from
		/// the given executing type.
		/// </summary>
		public ResourceHandler(System.Type executingType){
			_lic = CydarelLicenseManager.Validate(this.GetType());
			// The search starts from the assembly that defines executingType.
			_resourceAssembly = SearchResourceAssembly(Assembly.GetAssembly(executingType));
		}
		
		/// <summary>
		/// Initializes a new Instance of the ResourceHandler calls from
		/// the given executing type.
		/// </summary>
		public ResourceHandler(string baseName , System.Type executingType)
		{
			_lic = CydarelLicenseManager.Validate(this.GetType());

			_baseName = baseName;
			_resourceAssembly = SearchResourceAssembly(Assembly.GetAssembly(executingType));
		}

		/// <summary>
		/// Initializes a new Instance of the ResourceHandler calls from
		/// the given resource assembly.
		/// </summary>
		public ResourceHandler(Assembly resourceAssembly){
			_lic = CydarelLicenseManager.Validate(this.GetType());
			// The given assembly is used as-is; no attribute search is done.
			_resourceAssembly = resourceAssembly;
		}

		/// <summary>
		/// Initializes a new Instance of the ResourceHandler calls from
		/// the given resource assembly.
		/// </summary>
		public ResourceHandler(string baseName ,Assembly resourceAssembly){
			_lic = CydarelLicenseManager.Validate(this.GetType());
			_resourceAssembly = resourceAssembly;
			_baseName = baseName;
		}

		/// <summary>
		/// Finalize
		/// </summary>
		~ResourceHandler() {
			Dispose();
		}

		/// <summary>
		/// Disposes the resource-handler from memory.
		/// </summary>
		public void Dispose() {
			// The manager is not cleared, so later lookups still go through it and reload what
			// they need.
			if( _manager != null )
				_manager.ReleaseAllResources();
		}

		public Stream CreateResourceStream(string resourceName) {
			return this.ResourceAssembly.GetManifestResourceStream(resourceName);
		}

		public string[] GetResourceNames() {
			return this.ResourceAssembly.GetManifestResourceNames();
		}

		public Icon GetIcon(string name) {
			Icon icon = null;
			Stream stream = null;

			// The name must be the full manifest resource name; the stream is closed once the icon
			// has been built from it.
			stream = CreateResourceStream(name);
			icon = new Icon(stream);
			stream.Close();
			
			return icon;
		}

		public string GetString(string name) {
			// Lookups without a culture use the current thread's UI culture.
			return GetString(name , Thread.CurrentThread.CurrentUICulture);
		}

		public string GetString(string name , CultureInfo culture) {
			// A null name returns null without creating the manager or touching the assembly.
			if( name != null )
				return this.ResourceManager.GetString(name , culture);
			
			return null;
		}

		public object GetObject(string name) {
			return GetObject(name , Thread.CurrentThread.CurrentUICulture);
		}

		public object GetObject(string name , CultureInfo culture) {
			return this.ResourceManager.GetObject(name , culture);
		}

		/// <summary>
		/// Searches and returns the named resource-assembly or resource-file by the given <b>assembly</b>.
		/// </summary>
		/// <param name="assembly">The explizite assembly which should be loaded.</param>
		/// <returns>Returns the named resource-assembly or resource-file by the given <b>assembly</b></returns>
		public static Assembly SearchResourceAssembly(Assembly assembly) {
			object[] attr = null;
			ComposerAssemblyNameAttribute nameAttr = null;
			ComposerFileNameAttribute fileAttr = null;
			string resourceAssemblyName = null;
			string resourceFileName = null;
			FileInfo file = null;


			if(assembly != null) {
				file = new FileInfo(assembly.Location);

				//Resource-Assembly
				attr = assembly.GetCustomAttributes(typeof(ComposerAssemblyNameAttribute) , false);
				// Only the first attribute of each kind is read, and ComposerAssemblyName wins:
				// ComposerFileName is consulted only when the assembly has none.
				if( attr.Length > 0 ) {
					nameAttr = attr[0] as ComposerAssemblyNameAttribute;
					if( nameAttr != null ) {
						resourceAssemblyName = nameAttr.ResourceAssemblyName;

						if( resourceAssemblyName == null )
							throw new NullReferenceException("Please assign the Attribute ComposerAssemblyName to the Resource-Assembly.");

						if( resourceAssemblyName.Length == 0 )
							throw new NullReferenceException("Please assign the Attribute ComposerAssemblyName to the Resource-Assembly.");

						//Find File
						file = new FileInfo(file.Directory.FullName + @"\" + resourceAssemblyName + ".dll");
						// The first place tried is "<name>.dll" in the same folder as the starting
						// assembly.
						if(file.Exists) {
							return Assembly.LoadFile(file.FullName);
						} else {
							// The ini file is looked for in that same folder; when present, its
							// recorded path names the folder that should hold the DLL.
							file = new FileInfo( file.Directory + @"\__AssemblyInfo__.ini" );
							if(file.Exists) {
								file = new FileInfo( ReadOrgFilePath(file) + @"\" + resourceAssemblyName + @".dll" );
								if(file.Exists) {
									return Assembly.LoadFile(file.FullName);
								} else {
									throw new FileNotFoundException("The Satellite-Assembly couldn´t found.");
								}
							} else {
								// As a last resort every direct subfolder of the parent folder is
								// scanned, one level deep; for an assembly in proj\bin\Debug this
								// checks proj\bin\Debug, proj\bin\Release and other siblings.
								assembly = SearchAssemblyForVisualStudio( resourceAssemblyName , file.Directory.Parent.FullName );
								if(assembly == null)
									throw new FileNotFoundException("The Satellite-Assembly couldn´t found.");
								return assembly;
							}
						}
					} else {
						throw new AttributeNotFoundException("The Attribute <ComposerAssemblyName> could not be found in this Assembly.");
					}
				} else {
					//Resource-File
					attr = assembly.GetCustomAttributes(typeof(ComposerFileNameAttribute) , false);
					if( attr.Length > 0 ) {
						fileAttr = attr[0] as ComposerFileNameAttribute;
						if( fileAttr != null ) {
							resourceFileName = fileAttr.ResourceAssemblyFileName;
							resourceAssemblyName = fileAttr.ResourceAssemblyName;

							if( resourceFileName == null )
								throw new NullReferenceException("Please assign the Attribute ComposerFileName to the Resource-Assembly.");

							if( resourceFileName.Length == 0 )
								throw new NullReferenceException("Please assign the Attribute ComposerFileName to the Resource-Assembly.");

							//Find File
							if(resourceFileName.IndexOf(":") != 1)
								resourceFileName = file.Directory.FullName + @"\" + resourceFileName;

							// A name whose colon sits at index 1, as in "C:\lib\Res.dll", is taken
							// as absolute; any other, such as "res\Res.dll", was prefixed with the
							// starting assembly's folder.
							file = new FileInfo(resourceFileName);
							if(file.Exists) {
								return Assembly.LoadFile(resourceFileName);
							} else {
								// Here the ini file is sought in the folder of the resolved file
								// name, which may differ from the starting assembly's folder.
								file = new FileInfo( file.Directory + @"\__AssemblyInfo__.ini" );
								if(file.Exists) {
									// The fallback uses ResourceAssemblyName plus ".dll", not the
									// file name from the attribute.
									file = new FileInfo( ReadOrgFilePath(file) + @"\" + resourceAssemblyName + @".dll" );
									if(file.Exists) {
										return Assembly.LoadFile(file.FullName);
									} else {
										throw new FileNotFoundException("The Satellite-Assembly couldn´t found.");
									}
								} else {
									assembly = SearchAssemblyForVisualStudio( resourceAssemblyName , file.Directory.Parent.FullName );
									if(assembly == null)
										throw new FileNotFoundException("The Satellite-Assembly couldn´t found.");
									return assembly;
								}
							}
						} else {
							throw new AttributeNotFoundException("The Attribute <ComposerFileName> could not be found in this Assembly.");
						}
					} else {
						throw new AttributeNotFoundException("The Attribute <ComposerAssemblyName/ComposerFileName> could not be found in this Assembly.");
					}
				}
			} else {
				// A null starting assembly is reported as an error rather than returning null.
				throw new NullReferenceException("The calling Assembly couldn´t found.");
			}
		}

		private static string ReadOrgFilePath(FileInfo info) {
			StreamReader reader = null;
			string pos = null;
			try {
				reader = new StreamReader( info.OpenRead() );
				while( ( pos = reader.ReadLine() ) != null ) {
					if(pos.IndexOf("URL=file:///") != -1) {
						pos = pos.Substring( pos.IndexOf("URL=file:///") + 12 );
						break;
					}
				}
				pos = pos.Substring( 0 , pos.LastIndexOf("/") );
			} catch {
			} finally {
				if( reader != null )
					reader.Close();
			}
			// Errors while reading are swallowed, and the result is whatever pos held at that
			// point.
			return pos;
		}

		private static Assembly SearchAssemblyForVisualStudio(string composerName , string location) {
			DirectoryInfo info = null;
			info = new DirectoryInfo(location);

			// Only direct subfolders of the location are searched, and the location's own files
			// are skipped.
			foreach(DirectoryInfo dir in info.GetDirectories()) {
				foreach(FileInfo file in dir.GetFiles("*.dll")) {
					// The name is compared with ordinal-insensitive-free CompareTo, and the first
					// match in folder order is loaded and returned.
					if(file.Name.CompareTo(composerName + ".dll") == 0) {
						return Assembly.LoadFile(file.FullName);
					}
				}
			}

			return null;
		}
	}
}
