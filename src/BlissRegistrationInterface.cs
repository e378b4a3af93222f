/*
 * Declares the late-bound IDispatch contract that COM clients use to reach BlissRegistration,
 * under its own fixed interface GUID.
 */
using System.Runtime.InteropServices;

namespace BlissRegistration
{
    // Interface definition for BlissRegistration
    [
    Guid("13AAA2AD-4AF8-4A5f-AA4D-6C444D463EA4"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)
    ]
    public interface BlissRegistrationInterface
    {
        /// <summary>
        /// Late-bound clients can bind by these dispatch IDs, so keep every existing number
        /// unchanged. getKey takes 12 even though it is declared after the others.
        /// </summary>
        [DispId(1)]
        bool checkRegistration(string prodName, string upc, string path, string dbUserDetails = "");
        
        [DispId(2)]
        string getDetails();

        [DispId(3)]
        string refreshDetails();

        [DispId(4)]
        string authRequest(string authPass);

        [DispId(5)]
        string getID();

        [DispId(6)]
        void checkUpdate(string prodVersion, string procName, bool msg = true);

        [DispId(7)]
        void deviceFormat();

        [DispId(8)]
        void showInfo();

        [DispId(9)]
        void showPIN();

        [DispId(10)]
        void showReferral();

        [DispId(11)]
        string getPortalUsers(string mode);

        [DispId(12)]
        string getKey();
    }
}
