/*
 * Exposes a COM-creatable registration object whose methods mostly forward to static members of
 * corelogic, so every instance shares the same registration state. checkRegistration copies its
 * arguments into corelogic fields before running the check. getDetails, getID and getKey then read
 * whatever corelogic currently holds. The show methods open modal Windows Forms dialogs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BlissRegistration
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only the members of
    /// BlissRegistrationInterface. The Guid and ProgId identify the class to COM, so changing them
    /// stops existing clients from creating it.
    /// </summary>
    [
    ClassInterface(ClassInterfaceType.None),
    Guid("13CC32AD-4BF8-495f-AB4D-6C555D463EA4"),
    ProgId("Registration.BlissRegistration")
    ]
    public class BlissRegistration : BlissRegistrationInterface
    {
        /// <summary>
        /// Returns the fixed response only on an exact, case-sensitive match. Any other input,
        /// including null, gives an empty string rather than an error.
        /// </summary>
        public string authRequest(string authPass)
        {
            if (authPass == "AUTH_PASS_PLACEHOLDER")
            {
                return "AUTH_RESPONSE_PLACEHOLDER";
            }
            return string.Empty;

        }

        public bool checkRegistration(string prodName, string upc, string path, string dbUserDetails = "")
        {
            // Each call passes one executable name. Because the catch is empty, a failure stops
            // the remaining calls but does not stop the registration check below.
            try
            {
                corelogic.setRegistry("Agent Advisor.exe");
                corelogic.setRegistry("DO Advisor.exe");
                corelogic.setRegistry("CLIA Advisor.exe");
                corelogic.setRegistry("Agent Plus.exe");
                corelogic.setRegistry("BLISS MOBILE AGENT.exe");
                corelogic.setRegistry("SMS Messenger.exe");
                corelogic.setRegistry("Policy Tracker.exe");
            } catch {
                //do nothing
            }

            // The static fields are assigned before checkRegistered runs, so the check sees this
            // call's arguments. The outcome is read back from isRegistered rather than returned by
            // the check.
            corelogic.prodName = prodName;
            corelogic.dbUserDetails = dbUserDetails;
            corelogic.upc = upc;
            corelogic.path = path;
            corelogic.checkRegistered();
            return corelogic.isRegistered;
        }

        public string getDetails()
        {
            return corelogic.getDetails();
        }

        public string getID()
        {
            return corelogic.registration_id;
        }

        public string getKey()
        {
            return corelogic.license_key;
        }

        public string refreshDetails()
        {
            // Reloads through corelogic first, so the returned string matches what getDetails
            // gives afterwards.
            corelogic.refreshRegistrationData();
            return getDetails();
        }

        public void checkUpdate(string prodVersion, string procName, bool msg = true)
        {
            // The version and process name must be set before updateSoftware runs. The msg flag is
            // passed through unchanged.
            corelogic.prodVersion = prodVersion;
            corelogic.procName = procName;
            corelogic.updateSoftware(msg);
        }

        public void deviceFormat()
        {
            corelogic.deviceFormat();
        }

        public void showInfo()
        {
            // ShowDialog blocks the COM caller until the user closes the form. The same holds for
            // the PIN and referral dialogs.
            frmInfo formInfo = new frmInfo();
            formInfo.ShowDialog();
        }

        public void showPIN()
        {
            frmPIN formPIN = new frmPIN();
            formPIN.ShowDialog();
        }

        public void showReferral()
        {
            frmReferral formReferral = new frmReferral();
            formReferral.ShowDialog();
        }

        public string getPortalUsers(string mode)
        {
            return corelogic.getPortalUsers(mode);
        }
        
    }
}
