/*
 * Builds a one-label window from the id, key, flag and details held in corelogic; the text is read
 * once, when the window is built, and no request is made.
 */
using System.Windows.Forms;

namespace BlissRegistration
{
    // Shows the registration of this device
    class frmInfo : Form
    {
        public frmInfo()
        {
            Text = corelogic.prodName;
            Controls.Add(new Label
            {
                Name = "lblInfo",
                Dock = DockStyle.Fill,
                Text = "Registration ID: " + corelogic.registration_id + "\nLicence key: " + corelogic.license_key
                    + "\nRegistered: " + (corelogic.isRegistered ? "Yes" : "No") + "\n\n" + corelogic.details
            });
        }
    }
}
