/*
 * Tests drive Form1 against an in-process VHDMounter, so each GUI call changes a real mount list
 * without a pipe. xUnit builds a fresh class instance per test, so each test gets an empty service
 * and a new temporary file. A timer answers any dialog while the UI action blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VHDservice;
using VHDserviceGui;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Form1Tests
{
    VHDMounter service = new VHDMounter();
    string file = Path.GetTempFileName();

    Form1 Open()
    {
        var form = new Form1(service);
        form.Show();
        return form;
    }

    static ListBox List(Form1 form)
    {
        return form.Controls.OfType<ListBox>().Single();
    }

    // Runs act; a file dialog that it opens picks file, and a message box is closed and its text returned.
    string Answer(Action act)
    {
        string text = null;
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) => {
            foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) {
                // Only a form with a private msgbox_text field counts as a message box; any other
                // modal form is taken to be the file dialog, whose drop-down combo box gets the
                // file name before its accept button is clicked.
                var message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (message != null) {
                    text = (string)message.GetValue(dialog);
                    dialog.Close();
                } else {
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            }
        };
        timer.Start();
        // The action blocks inside the modal dialog, whose message loop still fires the timer
        // ticks.
        act();
        timer.Stop();
        // Null means no message box appeared, which the tests read as success.
        return text;
    }

    string Click(Form1 form, string button)
    {
        return Answer(form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick);
    }

    [Fact]
    public void OpeningListsMountedVhd()
    {
        service.Mount(file);
        using (var form = Open()) {
            Assert.Equal(new object[] { file }, List(form).Items.Cast<object>());
        }
    }

    [Fact]
    public void UnreachableServiceIsReported()
    {
        // With no server, the refresh on Load throws when it calls GetMountedVhd, so showing the
        // form brings up the error box.
        using (var form = new Form1(null)) {
            Assert.Equal("Can not communicate with VHDservice service. Is it running?", Answer(form.Show));
        }
    }

    [Fact]
    public void MountAddsPickedFileAndShowsServiceError()
    {
        using (var form = Open()) {
            Assert.Null(Click(form, "Mount"));
            Assert.Equal(new object[] { file }, List(form).Items.Cast<object>());
            // A second Mount on the service yields the already-mounted text that the form must
            // show.
            Assert.Equal(service.Mount(file), Click(form, "Mount"));
        }
    }

    [Fact]
    public void DismountRemovesSelectedVhdOnly()
    {
        service.Mount(file);
        using (var form = Open()) {
            // Nothing is selected yet, so Dismount shows no message and the list keeps its item.
            Assert.Null(Click(form, "Dismount"));
            Assert.Single(List(form).Items);
            List(form).SelectedIndex = 0;
            Assert.Null(Click(form, "Dismount"));
            Assert.Empty(List(form).Items);
        }
    }

    [Fact]
    public void ShowMeRestoresMinimisedWindow()
    {
        using (var form = new Form1(service)) {
            form.WindowState = FormWindowState.Minimized;
            // WndProc is protected, so it is reached by reflection.
            typeof(Form1).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form,
                new object[] { Message.Create(IntPtr.Zero, NativeMethods.WM_SHOWME, IntPtr.Zero, IntPtr.Zero) });
            Assert.Equal(FormWindowState.Normal, form.WindowState);
        }
    }
}
