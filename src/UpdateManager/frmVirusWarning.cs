/*
 * Shows a warning dialog. Confirming saves the hide checkbox's state to an XML file beside the
 * executable and closes the form, while declining ends the process.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace BRANODEX.UpdateManager
{
    public partial class frmVirusWarning : Form
    {
        public frmVirusWarning()
        {
            InitializeComponent();            
        }

        private void btnJa_Click(object sender, EventArgs e)
        {
            // A checked box gives "Ja" and an unchecked one gives "Nee". That string is stored as
            // the HideJN element's text.
            string sHide = "Nee";
            if (chkHide.Checked)
                sHide = "Ja";
            WriteHideVirusWarningnaarXMLFile(sHide);
            Close();
        }

        private void btnNee_Click(object sender, EventArgs e)
        {
            Environment.Exit(1);
        }             

        public void WriteHideVirusWarningnaarXMLFile(string sHide)
        {
            // Each call overwrites PMVirusWarning.xml in the executable's folder with a Table root
            // holding a single HideJN element.
            string path = Path.GetDirectoryName(Application.ExecutablePath) + "\\PMVirusWarning.xml";
            // Any failure while writing, such as a read-only folder, is caught and ignored, so
            // btnJa_Click still closes the form.
            try
            {
                XmlTextWriter textWriter = new XmlTextWriter(path, Encoding.UTF8);
                textWriter.WriteStartDocument(true);
                textWriter.Formatting = Formatting.Indented;
                textWriter.Indentation = 2;
                textWriter.WriteStartElement("Table");
                textWriter.WriteStartElement("HideJN");
                textWriter.WriteString(sHide);
                textWriter.WriteEndElement();
                textWriter.WriteEndDocument();
                textWriter.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
