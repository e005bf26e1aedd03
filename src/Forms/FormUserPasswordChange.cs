/*
 * Dialog that sets a new password for the account given in the static UserID and AccountName
 * fields, which the caller must set before showing it. Apply is enabled only when both boxes hold
 * at least six characters and match exactly. The password is encrypted through
 * UserAccountController before the update call. Closing by any path resets the static fields.
 */
using System;
using System.Windows.Forms;
using TELRERIX.Controllers;
using log4net;

namespace TELRERIX.Forms
{
    public partial class FormUserPasswordChange : Form
    {
        public FormUserPasswordChange()
        {
            InitializeComponent();

            StartPosition = FormStartPosition.CenterParent;
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(FormUserPasswordChange));
        /// <summary>
        /// -1 and empty are the "no account selected" values restored on every close.
        /// </summary>
        public static int UserID = -1;
        public static string AccountName = string.Empty;

        private void BtnApply_Click(object sender, EventArgs e)
        {
            // Update the password, then close.
            if (txtPassword_1.Text.Length < 5)
            {
                MessageBox.Show(@"Password must be at least five characters.", @"Password Verification", MessageBoxButtons.OK);
                return;
            }

            // The encrypted text, not the typed password, is passed on together with the account
            // id and name.
            if (UserAccountController.UpdatePassword(UserID, AccountName,
                UserAccountController.EncryptPassword(txtPassword_1.Text)))
            {
                MessageBox.Show(@"Unable to change the password.", @"Warning", MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show(@"Password has been updated.", @"Change Password", MessageBoxButtons.OK);
                DialogResult = DialogResult.OK;
            }

            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Cancel the password change
            Close();
        }

        private void TxtPassword_1_TextChanged(object sender, EventArgs e)
        {
            // Texbox1 has change, have the atleast six characters in both.
            CompFields();
        }

        private void TxtPassword_2_TextChanged(object sender, EventArgs e)
        {
            //Texbox2 has changed, have the atleast sis characters in both.
            CompFields();
        }

        private void FormUserPasswordChange_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every close, including Cancel and the close after Apply, so a later use must set
        /// the fields again.
        /// </summary>
        private void FormUserPasswordChange_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Reset both static variables so they do not contain 
            // any old data.
            UserID = -1;
            AccountName = string.Empty;
        }

        private void CompFields()
        {
            // Case-sensitive comparison; e.g. "abcdef" and "abcdeF" keep Apply disabled, and so
            // does any pair with a box under six characters.
            if (txtPassword_1.Text.Length >= 6 && txtPassword_2.Text.Length >= 6)
            {
                btnApply.Enabled = string.Equals(txtPassword_1.Text, txtPassword_2.Text);
            }
            else
            {
                btnApply.Enabled = false;
            }

        }
    }
}
