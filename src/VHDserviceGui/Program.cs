using System;
using System.ServiceModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Collections.Generic;

namespace VHDserviceGui
{
    static class Program
    {
        // The main entry point for the application.
        [STAThread]
        static void Main(string[] args)
        {
            // Named pipe binding only reaches a service on this machine; the address must match
            // the one the service listens on.
            var factory = new ChannelFactory<IVHDserviceInterface>(
                new NetNamedPipeBinding(),
                new EndpointAddress("net.pipe://localhost/VHDservice/VHDMounter"));
            // Creating the channel does not contact the service yet; a missing service only shows
            // up when the first call fails.
            var server = factory.CreateChannel();
            // If we are started with VHD path as argument, we mount virtual hard disk before starting GUI.
            if (args.Length > 0)
            {
                // To detect any new drive after mount, we first need to remmeber list of drives.
                var oldDrives = new Dictionary<string, DriveInfo>();
                DriveInfo[] currentDrives = DriveInfo.GetDrives();
                foreach (DriveInfo drive in currentDrives) {
                    // Keyed by root path, so a drive letter appearing after the mount is detected
                    // by a missing key.
                    oldDrives.Add(drive.RootDirectory.FullName, drive);
                }
                try {
                    // An empty string means success; any other text is shown as the error, and the
                    // GUI still starts.
                    var ret = server.Mount(args[0]);
                    if (ret != "") {
                        ErrorMessageBox(ret);
                    }
                } catch (Exception) {
                    // Exits without opening the window, since the GUI could do nothing without the
                    // service.
                    ErrorMessageBox("Can not communicate with VHDservice service. Is it running?");
                    return;
                }
                // Detect and report which drives were mounted.
                currentDrives = DriveInfo.GetDrives();
                // One message is shown per new drive; none appear if the mount added no drive
                // letter.
                foreach (DriveInfo drive in currentDrives) {
                    if (! oldDrives.ContainsKey(drive.RootDirectory.FullName)) {
                        InfoMessageBox("'" + args[0] + "' was successfully mounted as "
                            + drive.RootDirectory.FullName + ".");
                    }
                }
            }
            // To allow only one instance of GUI to run at time, we need a mutex.
            Mutex m_singleton = new Mutex(true, "{97b6de79-fb40-461c-8d0f-2994f9af27ec}");
            // Try to acquire mutex without waiting; it fails while another instance holds it.
            if (m_singleton.WaitOne(TimeSpan.Zero, true))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1(server));
                // Release mutex to allow new instance of GUI start again.
                m_singleton.ReleaseMutex();
            }
            else
            {
                // Notify other instance of GUI to raise its window.
                NativeMethods.PostMessage(
                    (IntPtr)NativeMethods.HWND_BROADCAST,
                    NativeMethods.WM_SHOWME,
                    IntPtr.Zero,
                    IntPtr.Zero);
            }
        }

        public static void ErrorMessageBox(string message)
        {
            MessageBox.Show(message, "VHDservice", 
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public static void InfoMessageBox(string message)
        {
            MessageBox.Show(message, "VHDservice",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
