namespace Cydarel.Core.Resource.Attributes{
  /// <summary>
  /// Plain class, not an Attribute, so it cannot be applied with attribute syntax. It holds a
  /// resource assembly file name together with its assembly name.
  /// </summary>
  public class ComposerFileNameAttribute{	  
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
