/*
 * Asks for a PIN and sends it as the data of a "pin" request. An accepted reply becomes the saved
 * record, the registration is checked again and the window closes. An empty PIN or a refusal only
 * changes the status label and leaves the window open.
 */
using System;
using System.Windows.Forms;

namespace BlissRegistration
{
    // Registers this device with the PIN the user was given
    class frmPIN : Form
    {
        Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Top, Height = 40, Text = "Enter the PIN you were given to register this device." };
        TextBox txtPIN = new TextBox { Name = "txtPIN", Dock = DockStyle.Top };

        public frmPIN()
        {
            Text = corelogic.prodName;
            Button btnOK = new Button { Name = "btnOK", Text = "OK", Dock = DockStyle.Bottom };
            btnOK.Click += btnOK_Click;
            // The Enter key presses OK; the tests also reach the button through AcceptButton.
            AcceptButton = btnOK;
            Controls.AddRange(new Control[] { txtPIN, lblStatus, btnOK });
            Padding = new Padding(10);
            Height = 150;
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // An empty PIN is rejected here, so no request is sent.
            if (txtPIN.Text == string.Empty)
            {
                lblStatus.Text = "Please enter the PIN.";
                return;
            }
            string record = corelogic.request("pin", txtPIN.Text);
            if (record == null)
            {
                lblStatus.Text = "The PIN was not accepted.";
                return;
            }
            // Saving must come before the check, because checkRegistered re-reads the file and
            // sends the new id and key.
            corelogic.saveRegistration(record);
            corelogic.checkRegistered();
            Close();
        }
    }
}
