// Stand-in for the VHDservice Windows service, which attaches virtual hard disks so that their
// drives appear. This one only keeps the set of mounted VHD paths: it attaches nothing, and no
// drive appears.
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;

namespace VHDservice
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class VHDMounter : IVHDserviceInterface
    {
        private List<string> mounted = new List<string>();

        public string Mount(string vhdPath)
        {
            if (!File.Exists(vhdPath)) {
                return "'" + vhdPath + "' does not exist.";
            }
            if (mounted.Contains(vhdPath)) {
                return "'" + vhdPath + "' is already mounted.";
            }
            mounted.Add(vhdPath);
            return "";
        }

        public string Dismount(string vhdPath)
        {
            return mounted.Remove(vhdPath) ? "" : "'" + vhdPath + "' is not mounted.";
        }

        public string[] GetMountedVhd()
        {
            return mounted.ToArray();
        }
    }
}
