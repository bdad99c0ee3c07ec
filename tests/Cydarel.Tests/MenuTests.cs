/*
 * Puts real forms holding an XMenu and an XToolbar on screen. It raises the protected event
 * methods of Control through reflection and pumps messages, then checks how lists open, switch and
 * close, where entries and bars are placed, and how dragging and themes affect the toolbar.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Cydarel.Core.Drawing.Themes;
using Cydarel.Windows.Forms.Menu;
using Cydarel.Windows.Forms.Toolbar;
using Xunit;

namespace Cydarel.Tests
{
    public class MenuTests
    {
        private static void Raise(Control control, string handler)
        {
            // Invokes the named protected handler with EventArgs.Empty, then pumps messages so
            // that layout and visibility changes settle before the assertions.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        private static XMenuItem Entry(XMenuBaseItem parent, string text)
        {
            XMenuItem item = new XMenuItem();
            item.Text = text;
            parent.MenuItems.Add(item);
            return item;
        }

        [Fact]
        public void MenuBarOpensSwitchesAndClosesLists()
        {
            Form form = new Form();
            XMenu menu = new XMenu();
            XMenuTopItem file = new XMenuTopItem();
            XMenuTopItem edit = new XMenuTopItem();
            file.Text = "Datei";
            edit.Text = "Bearbeiten";
            menu.MenuItems.Add(file);
            menu.MenuItems.Add(edit);
            XMenuItem open = Entry(file, "Öffnen");
            XMenuItem recent = Entry(file, "Zuletzt");
            XMenuItem first = Entry(recent, "a.txt");
            XMenuItem copy = Entry(edit, "Kopieren");
            int clicks = 0;
            open.Click += delegate { clicks++; };
            form.Controls.Add(menu);
            form.Show();
            Application.DoEvents();

            Assert.False(open.Visible && open.Parent == form);
            // An open list's entries are placed on the form, not on the menu. The first entry sits
            // under its top item at x file.Left and y menu.Top + file.Bottom, and the entries
            // stack without gaps.
            Raise(file, "OnClick");
            Assert.Same(form, open.Parent);
            Assert.True(open.Visible && recent.Visible);
            Assert.Equal(new Point(file.Left, menu.Top + file.Bottom), open.Location);
            Assert.Equal(open.Bottom, recent.Top);

            // While a list is open, hovering another top item closes the old list and opens the
            // new one under its own top item.
            Raise(edit, "OnMouseEnter");
            Assert.True(copy.Visible);
            Assert.Equal(edit.Left, copy.Left);
            Assert.False(open.Visible);

            Raise(file, "OnMouseEnter");
            Raise(recent, "OnMouseEnter");
            Assert.True(first.Visible);
            // A sub-list opens to the right of its entry, level with that entry's top, and
            // hovering a sibling entry closes it.
            Assert.Equal(new Point(recent.Right, recent.Top), first.Location);
            Raise(open, "OnMouseEnter");
            Assert.False(first.Visible);

            // Clicking an entry that has its own children keeps the list open.
            Raise(recent, "OnClick");
            Assert.Equal(0, clicks);
            Assert.True(open.Visible);

            // Clicking a leaf fires its Click once and closes every open list.
            Raise(open, "OnClick");
            Assert.Equal(1, clicks);
            Assert.False(open.Visible || recent.Visible || copy.Visible);

            Raise(file, "OnClick");
            // A second click on the same top item closes its list again.
            Raise(file, "OnClick");
            Assert.False(open.Visible);

            XMenuTopItem view = new XMenuTopItem();
            menu.MenuItems.Insert(0, view);
            Assert.Same(menu, view.Parent);
            // An item inserted at index 0 is parented to the menu and placed at (5, 2), and the
            // item that was first moves to start at its right edge.
            Assert.Equal(new Point(5, 2), view.Location);
            Assert.Equal(view.Right, file.Left);
            form.Close();
        }

        [Fact]
        public void ToolbarLaysOutBarsByRow()
        {
            Form form = new Form();
            XToolbar toolbar = new XToolbar();
            XCommandBar one = new XCommandBar();
            XCommandBar two = new XCommandBar();
            XCommandBar three = new XCommandBar();
            toolbar.CommandBars.Add(one);
            toolbar.CommandBars.Add(two);
            toolbar.CommandBars.Add(three);
            one.MinWidth = 50;
            three.Row = 2;
            two.Row = 1;
            form.Controls.Add(toolbar);
            form.Show();
            Application.DoEvents();

            // One, with its Row left unset, and two, with Row 1, share the first line, while
            // three, with Row 2, takes the second. The toolbar is therefore two menu heights tall.
            Assert.Equal(2 * SystemInformation.MenuHeight, toolbar.Height);
            Assert.Equal(new Point(5, 0), one.Location);
            // Bars start at x 5, and one's MinWidth of 50 puts two at 5 + 50 = 55.
            Assert.Equal(new Point(55, 0), two.Location);
            Assert.Equal(new Point(5, SystemInformation.MenuHeight), three.Location);

            XCommandBar four = new XCommandBar();
            toolbar.CommandBars.Insert(3, four);
            four.Row = 2;
            Assert.Same(toolbar, four.Parent);
            // A bar inserted into row 2 is parented to the toolbar and placed right after three.
            Assert.Equal(new Point(three.Right, three.Top), four.Location);

            // Dragging two to x 100 stretches one, left of it, up to two's old left edge.
            Point over = form.PointToScreen(new Point(100, 5));
            Cursor.Position = over;
            typeof(Control).GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolbar,
                new object[] { new DragEventArgs(new DataObject(two), 0, over.X, over.Y, DragDropEffects.Move, DragDropEffects.Move) });
            Assert.Equal(55, one.Right);
            Assert.Equal(100, two.Left);

            toolbar.ThemeStyle = ThemeStyle.GREEN;
            // The GREEN style gives a LimeGreen background, while ThemeManager's GREEN preset has
            // a DarkGreen border.
            Assert.Equal(Color.LimeGreen, toolbar.Theme.Background);
            form.Close();
        }
    }
}
