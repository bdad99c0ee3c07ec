namespace Cydarel.Core.Web{
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class Helper{
/// <summary>
/// Einen Frameredirect durchführen.
/// </summary>
/// <param name="name">Der Name des JScripts das zum redirect erstellt wird.</param>
/// <param name="url">Neue URL</param>
/// <param name="target">Frame des redirects</param>
public static void FrameRedirect(Page page, string name, string url, string target){
    string jscode = null;
    
    jscode =  "<script language='JavaScript'>";
    // Both values are JS-string-encoded, so quotes in them cannot end the string literal.
    jscode += "parent.frames['" + HttpUtility.JavaScriptStringEncode(target) + "'].location.href= '" + HttpUtility.JavaScriptStringEncode(url) + "';";
    jscode += "</script>";
    // The key is name, so only the first redirect with a given name per request is emitted.
    if (!page.IsStartupScriptRegistered(name))
      page.RegisterStartupScript(name, jscode);
}
/// <summary>
/// Returns the text of the first child when it is a DataBoundLiteralControl (a data-bound label).
/// Otherwise, or for a non-Label control, returns null, not Label.Text.
/// </summary>
public static string ReadLabelText(Control control){
    Label aLabel = null;
    DataBoundLiteralControl literal = null;
    string _retVal = null;
    
    aLabel = control as Label;
    
    if (aLabel != null && aLabel.Controls.Count > 0){
      literal = (aLabel.Controls[0] as DataBoundLiteralControl);
      if (literal != null)
        _retVal = literal.Text;
      }
    return _retVal;
  }
}
}
