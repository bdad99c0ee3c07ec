namespace Cydarel.Core.Resource.Attributes{
using System;

  /// <summary>
  /// Names, at assembly level, a resource assembly file together with its assembly name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public class ComposerFileNameAttribute : System.Attribute{	  
    // Attributes
    string resourceAssemblyFileName = null;
    string resourceAssemblyName = null;
    
    // Constructors
	  public ComposerFileNameAttribute(string resourceAssemblyFileName, string resourceAssemblyName){
	    this.resourceAssemblyFileName = resourceAssemblyFileName;
      this.resourceAssemblyName = resourceAssemblyName;
	  }
    // Public
    public string ResourceAssemblyName{
	    get{
        return resourceAssemblyName;
      }
    }	
    public string ResourceAssemblyFileName
    {
      get
      {
        return resourceAssemblyFileName;
      }
    }	
  }

}
