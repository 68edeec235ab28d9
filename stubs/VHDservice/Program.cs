// Host of the VHDMounter stand-in, at the address where the GUI looks for the VHDservice service.
using System;
using System.ServiceModel;

namespace VHDservice
{
    static class Program
    {
        static void Main()
        {
            var host = new ServiceHost(new VHDMounter());
            host.AddServiceEndpoint(typeof(IVHDserviceInterface), new NetNamedPipeBinding(),
                "net.pipe://localhost/VHDservice/VHDMounter");
            host.Open();
            Console.WriteLine("VHDservice stand-in listens on net.pipe://localhost/VHDservice/VHDMounter. Press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }
    }
}
