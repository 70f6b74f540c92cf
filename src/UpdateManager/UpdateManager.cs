using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Cache;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using BRANODEX.Services;
using BRANODEX.UpdateManager.Properties;

namespace BRANODEX.UpdateManager
{
    public class UpdateManager : Form
    {
        private IContainer components;

        private Panel panel1;

        private ToolTip toolTip1;

        private Label label2;

        private PictureBox pictureBox1;

        public bool CheckOpenstaandePMapplicaties()
        {
            bool flag = false;
            try
            {
                Process[] processes = Process.GetProcesses();
                for (int i = 0; i < processes.Length; i++)
                {
                    Process process = processes[i];
                    if (process.ProcessName.Contains("PM-Installer") || process.ProcessName.Contains("PM_Installer"))
                    {
                        if (!process.ProcessName.Contains("vshost"))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            return flag;
        }

        private bool ReadHideVirusWarningXML()
        {
            string directoryName = Path.GetDirectoryName(Application.ExecutablePath) + "\\PMVirusWarning.xml";
            string innerText = "";
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlNodeList elementsByTagName = null;
                int num = 0;
                FileStream fileStream = new FileStream(directoryName, FileMode.Open, FileAccess.Read);
                xmlDocument.Load(fileStream);
                elementsByTagName = xmlDocument.GetElementsByTagName("Table");
                for (num = 0; num <= elementsByTagName.Count - 1; num++)
                {
                    innerText = elementsByTagName[num].ChildNodes.Item(0).InnerText.Trim();
                }
                fileStream.Close();
                fileStream.Dispose();
            }
            catch (Exception exception)
            {
            }
            if (innerText == "Ja")
            {
                return false;
            }
            return true;
        }

        private string sPath = "";

        public UpdateManager()
        {
            this.InitializeComponent();
            if (this.CheckOpenstaandePMapplicaties())
            {
                Environment.Exit(1);
            }
            DataTable dataTable = new DataTable("PM-DLLsToInstall");
            dataTable.Clear();
            try
            {
                dataTable.Columns.Add("DLL_Name", Type.GetType("System.String"));
            }
            catch (Exception exception)
            {
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            string str;
            frmMsgBox fromMsgBox;
            try
            {
                RegistryKey registryKey = null;
                registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WelraLor\\");
                this.sPath = registryKey.GetValue("MachineInstellingen").ToString();
                registryKey.Close();
            }
            catch
            {
            }
            if (string.IsNullOrEmpty(this.sPath))
            {
                MessageBox.Show("Het defaultpad tbv de installatieprocedures cq het machineinstellingenpad kan niet in het register worden gevonden! Mogelijk heeft u de initiële installatie-MSI nog niet uitgevoerd. Doet u dit alsnog svp. U kunt nu niet updaten en/of converteren. PM-UpdateManager wordt afgesloten.");
                Environment.Exit(1);
            }
            if (this.ReadHideVirusWarningXML())
            {
                frmVirusWarning frmVirusWarning = new frmVirusWarning();
                frmVirusWarning.ShowDialog();
            }
            base.Cursor = Cursors.WaitCursor;
            str = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            base.Cursor = Cursors.WaitCursor;
            fromMsgBox = new frmMsgBox
            {
                InfoText = "Ophalen van bibliotheekinformatie..."
            };
            fromMsgBox.Show();
            fromMsgBox.Refresh();
            if (this.checkRightsOnFolder(str))
            {
                WebClient webClient = new WebClient();
                System.Net.Cache.RequestCachePolicy requestCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                webClient.CachePolicy = requestCachePolicy;
                BRANODEX.Webservice.Base.OtapEnvironments otapEnvironment = SettingsInit.OtapEnvironment;
                if (otapEnvironment != BRANODEX.Webservice.Base.OtapEnvironments.production && MessageBox.Show(string.Format("Op dit moment heeft u in serverinstellingen.xml opgenomen dat niet de productie omgeving van de Updatemanager gebruikt. U heeft gekozen voor: {0}", otapEnvironment.ToString()), "Otap environment", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    fromMsgBox.Close();
                    base.Close();
                    Application.Exit();
                    Environment.Exit(0);
                }
                string uri = SettingsInit.GetDownloadsUri.ToString();
                try
                {
                    webClient.DownloadFile(Path.Combine(uri.ToString(), "PM-Installer.xml"), Path.Combine(str, "PM-Installer.xml"));
                    webClient.DownloadFile(Path.Combine(uri.ToString(), "PM-InstallerRequiredDLLs.xml"), Path.Combine(str, "PM-InstallerRequiredDLLs.xml"));
                }
                catch (Exception exception1)
                {
                    Exception exception = exception1;
                    if (exception is WebException)
                    {
                        string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        string str13 = string.Concat(new string[] { "Er is een fout opgetreden bij het downloaden van het bestand 'PM-Installer.xml' of 'PM-InstallerRequiredDLLs.xml'. \r\nOf u heeft wellicht geen toegang tot de betreffende bestanden op '", directoryName, "'. \r\n\r\nNeem contact op met uw systeembeheerder om de juiste rechten te krijgen of meld u aan als beheerder op deze computer.\r\n\r\nDE APPLICATIE WORDT NU BEËINDIGD!\r\n\r\n\r\n\r\n\r\nDetails van deze foutmelding :" });
                        if (exception.InnerException != null)
                        {
                            str13 = string.Concat(new string[] { str13, Environment.NewLine, "(", exception.Source, " :  : ", exception.ToString(), ")" });
                        }
                        foreach (DictionaryEntry datum in exception.Data)
                        {
                            str13 = string.Concat(str13, Environment.NewLine, "* ", datum.Key.ToString(), " - ", datum.Value.ToString());
                        }
                        MessageBox.Show(str13);
                        base.Cursor = Cursors.Default;
                        base.Close();
                        Environment.Exit(1);
                    }
                }
                DataTable dataTable3 = new DataTable("PM-DLLsToInstall");
                string str2 = string.Concat(str, "\\PM-InstallerRequiredDLLs.xml");
                DataTable dataTable4 = new DataTable("PM-InstalledDLLs");
                string str3 = string.Concat(str, "\\PM-InstalledDLLs.xml");
                DataTable dataTable5 = new DataTable("PM-Installer");
                string str4 = string.Concat(str, "\\PM-Installer.xml");
                dataTable3.Clear();
                try
                {
                    dataTable3.Columns.Add("DLL_Name", Type.GetType("System.String"));
                }
                catch (Exception exception3)
                {
                }
                dataTable3.ReadXml(str2);
                dataTable4.Clear();
                try
                {
                    dataTable4.Columns.Add("grdName", Type.GetType("System.String"));
                    dataTable4.Columns.Add("Version", Type.GetType("System.Int32"));
                    dataTable4.Columns.Add("InstallDate", Type.GetType("System.String"));
                }
                catch (Exception exception4)
                {
                }
                try
                {
                    dataTable4.ReadXml(str3);
                }
                catch (Exception exception5)
                {
                }
                dataTable5.Clear();
                try
                {
                    dataTable5.Columns.Add("Install", Type.GetType("System.Boolean"));
                    dataTable5.Columns.Add("grdName", Type.GetType("System.String"));
                    dataTable5.Columns.Add("Bundle", Type.GetType("System.String"));
                    dataTable5.Columns.Add("Source", Type.GetType("System.String"));
                    dataTable5.Columns.Add("Target", Type.GetType("System.String"));
                    dataTable5.Columns.Add("Directory", Type.GetType("System.String"));
                    dataTable5.Columns.Add("Execute", Type.GetType("System.Boolean"));
                    dataTable5.Columns.Add("Compressed", Type.GetType("System.Boolean"));
                    dataTable5.Columns.Add("Delete", Type.GetType("System.String"));
                    dataTable5.Columns.Add("Overwrite", Type.GetType("System.Boolean"));
                    dataTable5.Columns.Add("Version", Type.GetType("System.Int32"));
                    dataTable5.Columns.Add("Current", Type.GetType("System.Int32"));
                    dataTable5.Columns.Add("OfficeVersion", Type.GetType("System.String"));
                }
                catch (Exception exception6)
                {
                }
                try
                {
                    dataTable5.ReadXml(str4);
                }
                catch (Exception exception7)
                {
                }
                Hashtable hashtables2 = new Hashtable();
                Hashtable hashtables3 = new Hashtable();
                hashtables2.Clear();
                foreach (DataRow dataRow in dataTable4.Rows)
                {
                    try
                    {
                        string str5 = dataRow["grdName"].ToString();
                        hashtables2.Add(str5, dataRow);
                    }
                    catch (Exception exception8)
                    {
                    }
                }
                hashtables3.Clear();
                foreach (DataRow row in dataTable3.Rows)
                {
                    try
                    {
                        string str6 = row["DLL_Name"].ToString();
                        hashtables3.Add(str6, row);
                    }
                    catch (Exception exception9)
                    {
                    }
                }
                foreach (DataRow row1 in dataTable5.Rows)
                {
                    try
                    {
                        if (row1["grdName"].ToString().Contains(".OI") || row1["grdName"].ToString().Contains(".REP"))
                        {
                            continue;
                        }
                        foreach (DataRow row2 in dataTable3.Rows)
                        {
                            if (row1["Target"].ToString() != row2["DLL_Name"].ToString())
                            {
                                continue;
                            }
                            string str7 = row1["grdName"].ToString();
                            DataRow item = null;
                            if (!hashtables2.ContainsKey(str7))
                            {
                                DataRow dataRow1 = dataTable4.NewRow();
                                dataRow1["grdName"] = row1["grdName"].ToString();
                                dataRow1["Version"] = -1;
                                dataRow1["InstallDate"] = DateTime.Now;
                                dataTable4.Rows.Add(dataRow1);
                                try
                                {
                                    str7 = row1["grdName"].ToString();
                                    hashtables2.Add(str7, dataRow1);
                                }
                                catch (Exception exception10)
                                {
                                }
                            }
                            else
                            {
                                item = (DataRow)hashtables2[str7];
                                row1["Current"] = Convert.ToInt32(item["Version"]);
                            }
                        }
                    }
                    catch (Exception exception11)
                    {
                    }
                }
                foreach (DataRow dataRow2 in dataTable5.Rows)
                {
                    dataRow2["Install"] = false;
                    foreach (DataRow row3 in dataTable3.Rows)
                    {
                        if (dataRow2["Target"].ToString() != row3["DLL_Name"].ToString())
                        {
                            continue;
                        }
                        if (Convert.IsDBNull(dataRow2["Current"]) && dataRow2["Current"].ToString().Length == 0)
                        {
                            dataRow2["Current"] = -1;
                        }
                        if (Convert.ToInt32(dataRow2["Current"]) < Convert.ToInt32(dataRow2["Version"]))
                        {
                            dataRow2["Install"] = true;
                        }
                        if (Convert.ToInt32(dataRow2["Current"]) != -1 && !Convert.ToBoolean(dataRow2["Overwrite"]))
                        {
                            dataRow2["Install"] = false;
                        }
                    }
                }
                dataTable5.AcceptChanges();
                foreach (DataRow row4 in dataTable5.Rows)
                {
                    if (Convert.IsDBNull(row4["Install"]))
                    {
                        row4.Delete();
                    }
                    else if (!Convert.ToBoolean(row4["Install"]))
                    {
                        row4.Delete();
                    }
                    else
                    {
                        string item1 = row4["Target"].ToString();
                        if (!hashtables3.ContainsKey(item1))
                        {
                            row4.Delete();
                        }
                        else if (row4["grdName"].ToString().Contains(".OI") || row4["grdName"].ToString().Contains(".REP"))
                        {
                            row4.Delete();
                        }
                    }
                }
                dataTable5.AcceptChanges();
                string str1 = "";
                foreach (DataRow dataRow3 in dataTable5.Rows)
                {
                    webClient.DownloadFile(Path.Combine(uri.ToString(), "PM-Installer.xml"), Path.Combine(str, "PM-Installer.xml"));
                    string str8 = string.Concat(uri.ToString(), "\\", dataRow3["Source"].ToString());
                    string str9 = string.Concat(str, "\\", dataRow3["Source"].ToString());
                    string str10 = string.Concat(str, "\\", dataRow3["Target"].ToString());
                    if (Convert.ToBoolean(dataRow3["Compressed"]))
                    {
                        str10 = str9;
                    }
                    if (!this.IsInFolder(str, str10))
                    {
                        continue;
                    }
                    fromMsgBox.InfoText = string.Concat("Downloaden van bibliotheek...", dataRow3["Source"].ToString());
                    fromMsgBox.Refresh();
                    try
                    {
                        webClient.DownloadFile(str8, str10);
                    }
                    catch (Exception exception12)
                    {
                        MessageBox.Show(string.Concat(new string[] { "Fout bij downloaden van bestand:", Environment.NewLine, Environment.NewLine, "'", str10, "'. De update-procedure is NIET voltooid! Neem contact op met uw systeembeheerder of bel de PM helpdesk. PM UpdateManager wordt gesloten." }));
                        Environment.Exit(1);
                    }
                    if (Convert.ToBoolean(dataRow3["Compressed"]))
                    {
                        continue;
                    }
                    string str11 = dataRow3["grdName"].ToString();
                    if (!hashtables2.ContainsKey(str11))
                    {
                        continue;
                    }
                    DataRow item2 = (DataRow)hashtables2[str11];
                    item2["Version"] = Convert.ToInt32(dataRow3["Version"]);
                    item2["InstallDate"] = DateTime.Now;
                }
                dataTable5.AcceptChanges();
                foreach (DataRow row5 in dataTable5.Rows)
                {
                    if (Convert.IsDBNull(row5["Install"]) || !Convert.ToBoolean(row5["Install"]) || !Convert.ToBoolean(row5["Compressed"]))
                    {
                        continue;
                    }
                    string directoryName1 = string.Concat(str, "\\", row5["Source"]);
                    string str12 = string.Concat(str, "\\", row5["Target"]);
                    if (!this.IsInFolder(str, directoryName1) || !this.IsInFolder(str, str12))
                    {
                        continue;
                    }
                    fromMsgBox.InfoText = string.Concat("Uitpakken van bibliotheek...", row5["Source"].ToString());
                    fromMsgBox.Refresh();
                    FileInfo fileInfo = new FileInfo(directoryName1);
                    FileStream fileStream = null;
                    FileStream fileStream1 = null;
                    if (File.Exists(str12))
                    {
                        FileInfo info = new FileInfo(str12)
                        {
                            Attributes = FileAttributes.Normal
                        };
                        if (str12.LastIndexOf(".doc") == str12.Length - 4)
                        {
                            try
                            {
                                File.Delete(str12);
                            }
                            catch (Exception exception18)
                            {
                                str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, exception18.Message });
                                continue;
                            }
                        }
                    }
                    try
                    {
                        fileStream = File.Create(str12);
                    }
                    catch (IOException oException)
                    {
                        str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, "Het bestand ", str12, " is nog in gebruik en kan nu niet geïnstalleerd worden. Melding: ", oException.Message });
                        continue;
                    }
                    catch (UnauthorizedAccessException unauthorizedAccessException)
                    {
                        str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, "Kan geen toegang krijgen tot het bestand ", str12, ". Zorg, dat het 'alleen lezen'-kenmerk niet is aangevinkt en geef de huidige gebruiker alle rechten op de te installeren software. Om de missende bestanden opnieuw op te halen moet u de installatie opnieuw uitvoeren. Melding: ", unauthorizedAccessException.Message });
                        continue;
                    }
                    catch (Exception exception2)
                    {
                        str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, exception2.Message });
                        continue;
                    }
                    try
                    {
                        fileStream1 = fileInfo.OpenRead();
                    }
                    catch (Exception exception13)
                    {
                        str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, exception13.Message });
                        fileStream.Close();
                        continue;
                    }
                    byte[] numArray = new byte[1024];
                    try
                    {
                        using (GZipStream gZipStream = new GZipStream(fileStream1, CompressionMode.Decompress))
                        {
                            int i = 0;
                            while ((i = gZipStream.Read(numArray, 0, numArray.Length)) > 0)
                            {
                                fileStream.Write(numArray, 0, i);
                            }
                            gZipStream.Close();
                        }
                        string item3 = row5["grdName"].ToString();
                        if (hashtables2.ContainsKey(item3))
                        {
                            DataRow dataRow4 = (DataRow)hashtables2[item3];
                            dataRow4["Version"] = Convert.ToInt32(row5["Version"]);
                            dataRow4["InstallDate"] = DateTime.Now;
                        }
                    }
                    catch (Exception exception14)
                    {
                        str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, "Fout bij het uitpakken van component ", str12, ". Dit component zal opnieuw geïnstalleerd moeten worden. Melding: ", exception14.Message });
                    }
                    fileStream1.Close();
                    fileStream.Close();
                    try
                    {
                        File.Delete(directoryName1);
                    }
                    catch (Exception exception15)
                    {
                        str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, exception15.Message });
                    }
                }
                this.schrijf(dataTable4, str3);
                try
                {
                    fromMsgBox.InfoText = "Opruimen...";
                    fromMsgBox.Refresh();
                    File.Delete(string.Concat(str, "\\PM-Installer.xml"));
                    File.Delete(string.Concat(str, "\\PM-InstallerRequiredDLLs.xml"));
                }
                catch (Exception exception16)
                {
                    str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, exception16.Message });
                }
                fromMsgBox.Close();
                if (!string.IsNullOrEmpty(str1))
                {
                    str1 = string.Concat(new string[] { str1, Environment.NewLine, Environment.NewLine, "Mogelijk krijgt u hierdoor een foutmelding bij het starten van de initialisatie en controle van de update-procedure. Voer bovenstaande instructie(s) uit of neem contact op met de PM helpdesk." });
                    MessageBox.Show(str1, "Fout bij het ophalen van de laatste PM bibliotheken!");
                }
                try
                {
                    webClient.DownloadFile(Path.Combine(uri.ToString(), "PM-InstallerR9n.dta"), Path.Combine(str, "PM-InstallerR9.exe"));
                }
                catch (WebException webException1)
                {
                    WebException webException = webException1;
                    string str5 = string.Concat(new string[] { "Er is een fout opgetreden bij het downloaden van het bestand 'PM-InstallerR9.dta'. ", Environment.NewLine, "U heeft wellicht geen toegang tot de betreffende URL: ", Environment.NewLine, webException.Message, Environment.NewLine, webException.Response?.ToString() });
                    if (webException.InnerException != null)
                    {
                        str5 = string.Concat(new string[] { str5, Environment.NewLine, "(", webException.Status.ToString(), " : ", webException.InnerException.Message, ")" });
                    }
                    foreach (DictionaryEntry datum1 in webException.Data)
                    {
                        str5 = string.Concat(str5, Environment.NewLine, "* ", datum1.Key.ToString(), " - ", datum1.Value.ToString());
                    }
                    MessageBox.Show(str5);
                    base.Cursor = Cursors.Default;
                    base.Close();
                    Environment.Exit(1);
                }
                Process process = new Process();
                process.StartInfo.FileName = Path.Combine(str, "PM-InstallerR9.exe");
                process.StartInfo.Arguments = "PM-UpdateManagerR9";
                try
                {
                    process.Start();
                }
                catch (Exception exception17)
                {
                    string str5 = string.Concat("Fout opgetreden bij opstarten PM-Installer: ", exception17.Message);
                    if (exception17.InnerException != null)
                    {
                        str5 = string.Concat(new string[] { str5, Environment.NewLine, "(", exception17.InnerException.Message, ")" });
                    }
                    foreach (DictionaryEntry datum2 in exception17.Data)
                    {
                        str5 = string.Concat(str5, Environment.NewLine, "* ", datum2.Key.ToString(), " - ", datum2.Value.ToString());
                    }
                    MessageBox.Show(str5);
                    base.Cursor = Cursors.Default;
                    base.Close();
                }
                base.Refresh();
                try
                {
                    process.WaitForExit();
                }
                catch
                {
                }
                Thread.Sleep(1000);
            }
            else
            {
                MessageBox.Show(string.Concat("U Heeft geen schrijfrechten op de map \"", str, "\"!", Environment.NewLine, "vraag uw systeembeheerder om u schrijfrechten te geven op deze map.", Environment.NewLine, "Of gebruik voor deze procedure een account met beheerders rechten. De UpdateManager wordt afgesloten."));
            }
            Environment.Exit(1);
        }

        public bool checkRightsOnFolder(string folderPath)
        {
            bool flag = false;
            try
            {
                AuthorizationRuleCollection accessRules = Directory.GetAccessControl(folderPath).GetAccessRules(true, true, typeof(SecurityIdentifier));
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                IEnumerator enumerator = accessRules.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // The first rule that grants or denies the current user or one of its groups
                    // the right to write decides; the rules come in Windows' order of precedence.
                    FileSystemAccessRule rule = (FileSystemAccessRule)enumerator.Current;
                    if ((rule.FileSystemRights & FileSystemRights.WriteData) != 0 && (rule.IdentityReference.Equals(identity.User) || identity.Groups.Contains(rule.IdentityReference)))
                    {
                        flag = rule.AccessControlType == AccessControlType.Allow;
                        break;
                    }
                }
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                flag = false;
            }
            catch (PlatformNotSupportedException)
            {
                // No access control lists (Mono): what can't be written is reported where the files are written.
                flag = true;
            }
            catch (Exception exception)
            {
                flag = false;
            }
            return flag;
        }

        private bool IsInFolder(string folder, string path)
        {
            try
            {
                string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void schrijf(DataTable xml, string fl)
        {
            DataTable dataTable = xml.Clone();
            DataRow[] dataRowArray = xml.Select();
            for (int i = 0; i < dataRowArray.Length; i++)
            {
                DataRow dataRow = dataTable.NewRow();
                for (int j = 0; j < dataRow.ItemArray.Length; j++)
                {
                    dataRow[j] = dataRowArray[i][j];
                }
                dataTable.Rows.Add(dataRow);
            }
            try
            {
                dataTable.WriteXml(fl);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string str = string.Concat(new string[] { "Er is een fout opgetreden bij schrijven van het bestand 'PM-InstalledDLLs.xml'. \r\nOf u heeft wellicht geen toegang tot de betreffende bestanden op '", directoryName, "'. \r\n\r\nNeem contact op met uw systeembeheerder om de juiste rechten te krijgen of meld u aan als beheerder op deze computer.\r\n\r\nDE APPLICATIE WORDT NU GESLOTEN!\r\n\r\n\r\n\r\n\r\nDetails van deze foutmelding :" });
                if (unauthorizedAccessException.InnerException != null)
                {
                    str = string.Concat(new string[] { str, Environment.NewLine, "(", unauthorizedAccessException.Source, " :  : ", unauthorizedAccessException.ToString(), ")" });
                }
                foreach (DictionaryEntry datum in unauthorizedAccessException.Data)
                {
                    str = string.Concat(str, Environment.NewLine, "* ", datum.Key.ToString(), " - ", datum.Value.ToString());
                }
                MessageBox.Show(str);
                base.Cursor = Cursors.Default;
                base.Close();
                Environment.Exit(1);
            }
            dataTable.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(UpdateManager));
            this.panel1 = new Panel();
            this.label2 = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this.pictureBox1 = new PictureBox();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(405, 86);
            this.panel1.TabIndex = 7;
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point(-548, 250);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 25);
            this.label2.TabIndex = 9;
            this.toolTip1.AutoPopDelay = 7000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            this.pictureBox1.Image = (Image)componentResourceManager.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new System.Drawing.Point(-1, -1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(408, 90);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            base.ClientSize = new System.Drawing.Size(404, 85);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.MaximumSize = new System.Drawing.Size(1040, 740);
            base.Name = "UpdateManager";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PM-UpdateManager v9";
            base.Load += new EventHandler(this.Form1_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
        }
    }
}
