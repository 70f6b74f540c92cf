/*
 * Wraps the designer-built form with an InfoText property that reads and writes the text of its
 * read-only rich text box.
 */
using System;
using System.Windows.Forms;

namespace BRANODEX.UpdateManager
{
    public partial class frmMsgBox : Form
    {
        public frmMsgBox()
        {
            InitializeComponent();
        }

        public string InfoText
        {
            get
            {
                return txtMsg.Text;
            }
            set
            {
                txtMsg.Text = value;
            }
        }

        private void btnJa_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnNee_Click(object sender, EventArgs e)
        {
            // Ends the whole process with exit code 1, not just this form.
            Environment.Exit(1);
        }


    }
}
