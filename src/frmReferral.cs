/*
 * Sends a referral as one "referral" request and reports the outcome in the status label. The
 * window stays open after each press, so the user can correct the input or send again.
 */
using System;
using System.Windows.Forms;

namespace BlissRegistration
{
    // Sends the name and contact of a person the user refers
    class frmReferral : Form
    {
        Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Top, Height = 40, Text = "Enter the name and the phone or e-mail of the person you refer." };
        TextBox txtName = new TextBox { Name = "txtName", Dock = DockStyle.Top };
        TextBox txtContact = new TextBox { Name = "txtContact", Dock = DockStyle.Top };

        public frmReferral()
        {
            Text = corelogic.prodName;
            Button btnSend = new Button { Name = "btnSend", Text = "Send", Dock = DockStyle.Bottom };
            btnSend.Click += btnSend_Click;
            AcceptButton = btnSend;
            // Docked controls later in this array sit further out, so the top-down order is
            // status, name, contact.
            Controls.AddRange(new Control[] { txtContact, txtName, lblStatus, btnSend });
            Padding = new Padding(10);
            Height = 180;
        }

        void btnSend_Click(object sender, EventArgs e)
        {
            // Both fields are required; if either is empty, no request is sent.
            if (txtName.Text == string.Empty || txtContact.Text == string.Empty)
            {
                lblStatus.Text = "Please enter the name and contact.";
            }
            else if (corelogic.request("referral", txtName.Text + "|" + txtContact.Text) == null)
            {
                lblStatus.Text = "The referral could not be sent.";
            }
            else
            {
                lblStatus.Text = "Thank you, the referral was sent.";
            }
        }
    }
}
