using System;
using System.Windows.Forms;

namespace VHDserviceGui
{
    // Main window: lists mounted VHD files and lets the user mount and dismount them through the service.
    public class Form1 : Form
    {
        private IVHDserviceInterface server;
        private ListBox vhdListBox = new ListBox();
        private Button mountButton = new Button();
        private Button dismountButton = new Button();
        private OpenFileDialog openFileDialog = new OpenFileDialog();

        public Form1(IVHDserviceInterface server)
        {
            this.server = server;
            openFileDialog.Filter = "Virtual hard disk (*.vhd;*.vhdx)|*.vhd;*.vhdx";
            mountButton.Text = "Mount";
            mountButton.Dock = DockStyle.Bottom;
            mountButton.Click += mountButton_Click;
            dismountButton.Text = "Dismount";
            dismountButton.Dock = DockStyle.Bottom;
            dismountButton.Click += dismountButton_Click;
            vhdListBox.Dock = DockStyle.Fill;
            Controls.Add(vhdListBox);
            Controls.Add(mountButton);
            Controls.Add(dismountButton);
            Text = "VHDservice";
            Load += (sender, e) => CallService(() => "");
        }

        private void mountButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                CallService(() => server.Mount(openFileDialog.FileName));
            }
        }

        private void dismountButton_Click(object sender, EventArgs e)
        {
            // Nothing to dismount while no VHD is selected.
            if (vhdListBox.SelectedItem != null) {
                CallService(() => server.Dismount((string)vhdListBox.SelectedItem));
            }
        }

        // Makes one call to the service and lists the mounted VHD files again. As in Program, an empty
        // answer means success and any other text is shown as the error.
        private void CallService(Func<string> call)
        {
            try {
                var ret = call();
                if (ret != "") {
                    Program.ErrorMessageBox(ret);
                }
                vhdListBox.Items.Clear();
                vhdListBox.Items.AddRange(server.GetMountedVhd());
            } catch (Exception) {
                Program.ErrorMessageBox("Can not communicate with VHDservice service. Is it running?");
            }
        }

        // A second instance of GUI broadcasts WM_SHOWME; restore this window and bring it to front.
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == NativeMethods.WM_SHOWME) {
                if (WindowState == FormWindowState.Minimized) {
                    WindowState = FormWindowState.Normal;
                }
                bool top = TopMost;
                TopMost = true;
                TopMost = top;
            }
            base.WndProc(ref m);
        }
    }
}
