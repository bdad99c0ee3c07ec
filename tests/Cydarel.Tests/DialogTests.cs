/*
 * Drives the modal dialogs raised by Log through a WinForms Timer that polls for the open modal
 * form. When the timer finds the form, it records the caption and the text of every control, then
 * clicks a named LinkLabel by invoking its protected OnLinkClicked. ShowDialog runs its own
 * message loop, so timer ticks arrive while the log call is still blocked. The facts check the
 * caption, the texts and the result, and one fact checks that an IDialogChecker can keep a dialog
 * from opening. A fake editor service tests ObjectEditor without showing a form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cydarel.Core.Configuration;
using Cydarel.Core.Design;
using Cydarel.Core.Drawing.Themes;
using Cydarel.Core.Logging;
using Xunit;

namespace Cydarel.Tests
{
    public class DialogTests : IDisposable
    {
        private List<string> _seen = new List<string>();
        private string _caption = null;
        /// <summary>
        /// This Timer ticks on the message loop of the UI thread, which is the loop a modal dialog
        /// keeps pumping.
        /// </summary>
        private Timer _timer = new Timer();
        private string _linkText = null;

        public DialogTests()
        {
            _timer.Tick += OnTick;
        }

        public void Dispose()
        {
            _timer.Dispose();
            // LogManager is configured through static calls, so it is disposed after each fact.
            LogManager.Dispose();
        }

        /// <summary>
        /// Answers false for every log call. That answer is what keeps the error dialog closed in
        /// CheckerKeepsErrorDialogShut.
        /// </summary>
        private class Checker : IDialogChecker
        {
            public bool ShowDialog(Log log, Exception ex)
            {
                return false;
            }
        }

        private static Log DialogLogger(IDialogChecker checker)
        {
            LogConfig config = new LogConfig();
            config.Silent = false;
            config.ApplicationName = "Testprogramm";
            // The caption is built from ApplicationName and InfoTitle; for example, an info dialog
            // is titled "Testprogramm - Hinweis".
            config.InfoTitle = "Hinweis";
            config.DialogChecker = checker;
            Behind.Licence(() => LogManager.Config(config));
            return LogManager.GetLogger("dialogs");
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Walks the control tree depth first and yields each parent before its children.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Once the dialog is open, notes what it shows and clicks the link with the given text.
        /// </summary>
        private void ClickWhenOpen(string linkText)
        {
            _linkText = linkText;
            _timer.Interval = 100;
            _timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            // The dialog may not be open yet on this tick. In that case the handler returns and
            // the timer keeps polling every 100 ms.
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (form == null)
            {
                return;
            }
            // The timer is stopped before the click, so a later tick cannot act on the same dialog
            // twice.
            _timer.Stop();
            _caption = form.Text;
            _seen.AddRange(All(form).Select(c => c.Text));
            // First throws if no link has the wanted text, and the exception then surfaces inside
            // the tick handler.
            LinkLabel link = All(form).OfType<LinkLabel>().First(l => l.Text == _linkText);
            // OnLinkClicked is protected, so it is invoked through reflection with the label's
            // first link, just as a real click would raise it.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        [Fact]
        public void InfoShowsNumberMessageAndLinks()
        {
            Log log = DialogLogger(null);
            ClickWhenOpen("OK");

            Behind.Licence(() => log.Info("JC 50002"));

            Assert.Equal("Testprogramm - Hinweis", _caption);
            Assert.Contains("JC 50002", _seen);
            // The number "JC 50002" is shown along with its resource text "Speichern fertig",
            // which comes from the test assembly's message resources.
            Assert.Contains("Speichern fertig", _seen);
            Assert.Contains("Hilfe", _seen);
        }

        [Fact]
        public void ErrorDialogShowsItsLinks()
        {
            Log log = DialogLogger(null);
            ClickWhenOpen("OK");

            Behind.Licence(() => log.Error("Fehler beim Laden"));

            Assert.Equal("Testprogramm - Applicationerror", _caption);
            Assert.Contains("Fehler beim Laden", _seen);
            Assert.Contains("Senden", _seen);
            Assert.Contains("Lösung suchen", _seen);
        }

        [Fact]
        public void QuestionAnswersByClickedLink()
        {
            Log log = DialogLogger(null);

            ClickWhenOpen("Ja");
            // The result follows the link that was clicked: "Ja" gives Yes and "Nein" gives No.
            // The question text is shown with a "?" appended.
            Assert.Equal(DialogResult.Yes, Behind.Licence(() => log.Question("Speichern")));
            Assert.Contains("Speichern?", _seen);
            Assert.Equal("Testprogramm - Applicationquestion", _caption);

            ClickWhenOpen("Nein");
            Assert.Equal(DialogResult.No, Behind.Licence(() => log.Question("Speichern")));
        }

        [Fact]
        public void CheckerKeepsErrorDialogShut()
        {
            Log log = DialogLogger(new Checker());
            ClickWhenOpen("OK");

            // The false argument lets Error return without throwing, as in LogTests.
            Behind.Licence(() => log.Error(new ConfigurationException("Fehler"), false));
            // Pumps messages and waits about three timer intervals, so any dialog would have had
            // time to open and be noted. A caption that is still null shows that none opened.
            Application.DoEvents();
            System.Threading.Thread.Sleep(300);
            Application.DoEvents();

            Assert.Null(_caption);
        }

        /// <summary>
        /// Stands in for the editor service. ShowDialog notes the object the editor form received,
        /// swaps in Edited and returns Answer without showing anything.
        /// </summary>
        private class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            internal DialogResult Answer;
            internal object Edited;
            internal object Shown;

            public object GetService(Type serviceType)
            {
                // Returns itself only for the editor service type and null for any other service.
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public DialogResult ShowDialog(Form dialog)
            {
                ObjectEditorForm editor = (ObjectEditorForm)dialog;
                Shown = editor.ObjectToEdit;
                editor.ObjectToEdit = Edited;
                return Answer;
            }

            public void CloseDropDown()
            {
            }

            public void DropDownControl(Control control)
            {
            }
        }

        [Fact]
        public void ObjectEditorReturnsEditedObjectOnOk()
        {
            Theme theme = new Theme();
            Theme edited = new Theme();
            EditorService service = new EditorService();
            service.Edited = edited;

            service.Answer = DialogResult.OK;
            // On OK the editor returns the object the dialog left behind, and the dialog must have
            // been given the original theme.
            Assert.Same(edited, new ObjectEditor().EditValue(null, service, theme));
            Assert.Same(theme, service.Shown);

            service.Answer = DialogResult.Cancel;
            // On Cancel the original value comes back unchanged.
            Assert.Same(theme, new ObjectEditor().EditValue(null, service, theme));
        }
    }
}
