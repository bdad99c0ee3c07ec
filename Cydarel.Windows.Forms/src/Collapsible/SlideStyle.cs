/*
 * Declares three slide styles: none, roll down and roll up, valued 0 to 2.
 */
using System.Windows.Forms;

namespace Cydarel.Windows.Forms.Collapsible
{   
    public enum SlideStyle
    {
        NONE = 0,
        ROLLDOWN = 1,
        ROLLUP = 2
    }
}
