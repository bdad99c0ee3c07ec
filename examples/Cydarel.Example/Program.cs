/*
 * Opens a demo window with an XMenu bar of two top entries and drop-down entries beneath them, one
 * of which has its own sub-list. It also holds an XToolbar with two command bars, the second set
 * to row 2. Every entry made by Entry logs its label as a warning when clicked, and "Beenden" also
 * closes the window.
 */
using System;
using System.Windows.Forms;
using Cydarel.Core.Logging;
using Cydarel.Windows.Forms.Menu;
using Cydarel.Windows.Forms.Toolbar;

namespace Cydarel.Example
{
	/// <summary>
	/// A form with the menu bar and the toolbar; the menu entries log through Cydarel's Log.
	/// </summary>
	public class Program : Form
	{
		private Log _log = LogManager.GetLogger(typeof(Program));

		public Program()
		{
			XMenu menu = new XMenu();
			XMenuTopItem file = Bar(menu, "Datei");
			XMenuTopItem edit = Bar(menu, "Bearbeiten");
			// This entry receives its own child below, so it opens a sub-list instead of being a
			// plain leaf.
			XMenuItem recent = Entry(file, "Zuletzt geöffnet");
			XToolbar toolbar = new XToolbar();
			XCommandBar second = new XCommandBar();

			Entry(file, "Neu");
			Entry(recent, "brief.txt");
			Entry(file, "Beenden").Click += delegate { Close(); };
			Entry(edit, "Kopieren");
			Entry(edit, "Einfügen");

			toolbar.CommandBars.Add(new XCommandBar());
			toolbar.CommandBars.Add(second);
			second.Row = 2;

			Text = "Cydarel Beispiel";
			ClientSize = new System.Drawing.Size(480, 240);
			Controls.Add(toolbar);
			Controls.Add(menu);
		}

		private static XMenuTopItem Bar(XMenu menu, string text)
		{
			XMenuTopItem item = new XMenuTopItem();
			item.Text = text;
			menu.MenuItems.Add(item);
			return item;
		}

		private XMenuItem Entry(XMenuBaseItem parent, string text)
		{
			XMenuItem item = new XMenuItem();
			item.Text = text;
			// The delegate captures text, so each entry logs its own label, for example "Menü:
			// Neu".
			item.Click += delegate { _log.Warn("Menü: " + text); };
			parent.MenuItems.Add(item);
			return item;
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(new Program());
		}
	}
}
