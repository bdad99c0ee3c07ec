/*
 * Internal contract for a menu item that can show and hide its menu.
 */
namespace Cydarel.Windows.Forms.Menu
{    
    internal interface IXMenuItem
    {
        void ShowMenu();
        void HideMenu();        
    }
}
