/*
 * WCF contract the GUI calls over a named pipe to mount, dismount and list VHDs.
 */
using System.ServiceModel;

[ServiceContract]
public interface IVHDserviceInterface {

    /// <summary>
    /// The GUI shows any non-empty result as an error.
    /// </summary>
    [OperationContract]
    string Mount(string vhdPath);

    [OperationContract]
    string Dismount(string vhdPath);

    [OperationContract]
    string[] GetMountedVhd();
}
