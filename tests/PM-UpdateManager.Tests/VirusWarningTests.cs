/*
 * Checks, through reflection on non-public members, that the virus warning form and UpdateManager
 * share a PMVirusWarning.xml file beside the executable. ReadHideVirusWarningXML returns true
 * until the user checks the hide box and clicks Ja, and true again after Nee is written. The file
 * is deleted afterwards so that runs don't affect each other.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BRANODEX.UpdateManager;
using Xunit;

namespace BRANODEX.Tests
{
    public class VirusWarningTests
    {
        private static object Call(object target, string method, params object[] arguments)
        {
            // Calls a non-public instance method by name, passing the params array as its
            // arguments.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
        }

        [Fact]
        public void TheWarningIsHiddenOnlyWhenTheUserSaysSo()
        {
            string file = Path.GetDirectoryName(Application.ExecutablePath) + "\\PMVirusWarning.xml";
            try
            {
                using (var warning = new frmVirusWarning())
                using (var updateManager = new UpdateManager.UpdateManager())
                {
                    // True while no file exists yet.
                    Assert.Equal(true, Call(updateManager, "ReadHideVirusWarningXML"));

                    var hide = (CheckBox)typeof(frmVirusWarning).GetField("chkHide", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(warning);
                    hide.Checked = true;
                    Call(warning, "btnJa_Click", null, EventArgs.Empty);
                    Assert.Equal(false, Call(updateManager, "ReadHideVirusWarningXML"));

                    warning.WriteHideVirusWarningnaarXMLFile("Nee");
                    Assert.Equal(true, Call(updateManager, "ReadHideVirusWarningXML"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
