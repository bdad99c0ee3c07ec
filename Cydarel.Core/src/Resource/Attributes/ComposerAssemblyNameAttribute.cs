/*
 * Assembly-level attribute that carries one resource assembly name, set by the constructor and
 * exposed read-only through ResourceAssemblyName.
 */
namespace Cydarel.Core.Resource.Attributes{
using System;

 [AttributeUsage(AttributeTargets.Assembly)]
  public class ComposerAssemblyNameAttribute : System.Attribute{	  
    // Attributes
    string resourceAssemblyName = null;
    // Constructors
	  public ComposerAssemblyNameAttribute(string resourceAssemblyName){
	    this.resourceAssemblyName = resourceAssemblyName;
	  }
    // Public
    public string ResourceAssemblyName{
	    get{
        return resourceAssemblyName;
      }
    }		
  }
}
