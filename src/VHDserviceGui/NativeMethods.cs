using System;
using System.Runtime.InteropServices;

namespace VHDserviceGui
{
    // The following NativeMethods class is needed to for detecting when second instance of GUI is running and raising, window
    // of first GUI instance.
    // http://stackoverflow.com/questions/657962/how-to-prevent-multiple-instances-of-same-wpf-c-sharp-net-application
    class NativeMethods
    {
        /// <summary>
        /// Posting to this handle delivers the message to every top-level window.
        /// </summary>
        public const Int32 HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Registering the same name returns the same message id in every process, so both
        /// instances agree on it without sharing state.
        /// </summary>
        public static readonly Int32 WM_SHOWME = RegisterWindowMessage("WM_SHOWME");
        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, Int32 msg, IntPtr wparam, IntPtr lparam);
        [DllImport("user32")]
        public static extern Int32 RegisterWindowMessage(string message);
    }
}
