/*
 * Shows a read-only message with an OK button in a small dialog. The message constructors put the
 * text in the box and make OK close the form, while the Load handler wired in InitializeComponent
 * centres the dialog over its Owner when one is set.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TELRERIX.Forms
{
    public partial class InfoMessageBox : Form
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public InfoMessageBox()
        {
            InitializeComponent();
        }

        public InfoMessageBox(String message)
        {
            InitializeComponent();
            textBoxMessage.Text = message;
            buttonOK.Text = "OK";
            buttonOK.Click += ButtonOK_Click;
        }

        /// <summary>
        /// Same as the message-only constructor, but also records the parent as Owner so the dialog
        /// is positioned over it at Load.
        /// </summary>
        public InfoMessageBox(Form parent, String message)
        {
            InitializeComponent();
            textBoxMessage.Text = message;
            buttonOK.Text = "OK";
            buttonOK.Click += ButtonOK_Click;

            if (parent != null)
            {
                // Owner must be set before the form loads, since SetStartingWindowPosition reads
                // it in the Load handler; with a null parent the form keeps its default start
                // position.
                Owner = parent;
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InfoMessageBox_Load(object sender, EventArgs e)
        {
            SetStartingWindowPosition();
        }

        private void SetStartingWindowPosition()
        {
            if (Owner != null)
            {
                // Half the size difference gives the offset that centres this form on the owner,
                // e.g. owner Top 50 and Height 600 with this Height 250 gives an offset of 175 and
                // a top of 225.
                var offsetHeight = (Owner.Height - this.Height) / 2;
                var top = Owner.Top + offsetHeight;
                // A form larger than its owner, or an owner near the screen edge, can give a
                // negative offset; clamping to 0 keeps the title bar on screen.
                if (top < 0)
                {
                    top = 0;
                }

                var offsetWidth = (Owner.Width - this.Width) / 2;
                var left = Owner.Left + offsetWidth;
                if (left < 0)
                {
                    left = 0;
                }

                this.SetDesktopLocation(left, top);
            }
        }
    }
}
