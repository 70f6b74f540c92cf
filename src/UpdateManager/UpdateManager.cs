/*
 * Runs a one-shot library update from a small borderless window; all work happens in the Load
 * handler, which ends the process when done. It reads a machine settings path from the registry
 * and checks write access to the program folder. It then downloads a library catalogue and a list
 * of required libraries and compares catalogue versions with a local XML record of installed
 * versions. Libraries that need installing are downloaded, compressed ones are unpacked, and the
 * record is rewritten. Finally a separate installer is downloaded, started and waited for;
 * unpacking problems are collected and shown together, while most other failures show a message
 * and exit.
 */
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
using BRANODEX.Webservice.Base;
using BRANODEX.UpdateManager.Properties;

namespace BRANODEX.UpdateManager
{
    /// <summary>
    /// The constructor exits early if an installer process is already running; otherwise the Load
    /// event, wired in InitializeComponent, drives the whole update.
    /// </summary>
    public class UpdateManager : Form
    {
        private IContainer components;

        private Panel panel1;

        private ToolTip toolTip1;

        private Label label2;

        private PictureBox pictureBox1;

        /// <summary>
        /// Returns true when any running process name contains one of the two installer names,
        /// except names that also contain vshost. If the process list cannot be read, the error
        /// goes to the console and false is returned, so the update goes ahead.
        /// </summary>
        public bool CheckOpenstaandePMapplicaties()
        {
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
            return false;
        }

        /// <summary>
        /// Returns false, hiding the warning, only when the XML file next to the executable yields
        /// the text Ja. The trimmed text of the first child is taken from each Table element and
        /// the last one wins. A missing or unreadable file leaves the text empty, so the result is
        /// true and the warning is shown.
        /// </summary>
        private bool ReadHideVirusWarningXML()
        {
            string fileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\PMVirusWarning.xml";
            string innerText = "";
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                xmlDocument.Load(fileStream);
                XmlNodeList tables = xmlDocument.GetElementsByTagName("Table");
                for (int i = 0; i <= tables.Count - 1; i++)
                {
                    innerText = tables[i].ChildNodes.Item(0).InnerText.Trim();
                }
                fileStream.Close();
                fileStream.Dispose();
            }
            catch (Exception)
            {
            }
            if (innerText == "Ja")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Filled from the registry in Form1_Load; only whether it is empty is checked, and an
        /// empty value ends the program.
        /// </summary>
        private string machineSettingsPath = "";

        public UpdateManager()
        {
            this.InitializeComponent();
            // With an installer process already running, the program exits with code 1 before the
            // form is ever shown or loaded.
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Performs the whole update in this order: registry check, optional warning, write-rights
        /// check, download of the two XML lists, version comparison, library download, unpacking,
        /// record write-back, cleanup, error report and installer launch. Its normal paths all end
        /// in Environment.Exit, so the form does not stay open after loading.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // A missing key makes OpenSubKey return null; the resulting NullReferenceException
                // is swallowed, which leaves the path empty and triggers the exit below.
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WelraLor\\");
                this.machineSettingsPath = registryKey.GetValue("MachineInstellingen").ToString();
                registryKey.Close();
            }
            catch
            {
            }
            if (string.IsNullOrEmpty(this.machineSettingsPath))
            {
                MessageBox.Show("Het defaultpad tbv de installatieprocedures cq het machineinstellingenpad kan niet in het register worden gevonden! Mogelijk heeft u de initiële installatie-MSI nog niet uitgevoerd. Doet u dit alsnog svp. U kunt nu niet updaten en/of converteren. PM-UpdateManager wordt afgesloten.");
                Environment.Exit(1);
            }
            // A true result shows the warning dialog modally before any work starts.
            if (this.ReadHideVirusWarningXML())
            {
                frmVirusWarning frmVirusWarning = new frmVirusWarning();
                frmVirusWarning.ShowDialog();
            }
            base.Cursor = Cursors.WaitCursor;
            string programFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            base.Cursor = Cursors.WaitCursor;
            // A modeless progress box. Refresh follows each InfoText change because the work runs
            // on the UI thread, which would otherwise not repaint the window.
            frmMsgBox msgBox = new frmMsgBox
            {
                InfoText = "Ophalen van bibliotheekinformatie..."
            };
            msgBox.Show();
            msgBox.Refresh();
            // Without write rights nothing is downloaded; the else branch shows a message and the
            // exit below ends the program.
            if (this.checkRightsOnFolder(programFolder))
            {
                WebClient webClient = new WebClient();
                // NoCacheNoStore makes every download bypass the local cache, so an older cached
                // copy of a list or library is not installed.
                RequestCachePolicy requestCachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                webClient.CachePolicy = requestCachePolicy;
                OtapEnvironments otapEnvironment = SettingsInit.OtapEnvironment;
                // Outside production the user must confirm the environment; Cancel closes
                // everything and exits with code 0, the only exit here with that code.
                if (otapEnvironment != OtapEnvironments.production && MessageBox.Show(string.Format("Op dit moment heeft u in serverinstellingen.xml opgenomen dat niet de productie omgeving van de Updatemanager gebruikt. U heeft gekozen voor: {0}", otapEnvironment.ToString()), "Otap environment", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    msgBox.Close();
                    base.Close();
                    Application.Exit();
                    Environment.Exit(0);
                }
                string uri = SettingsInit.GetDownloadsUri.ToString();
                // Only a WebException ends the program here; any other exception is swallowed, and
                // processing continues with whatever list files already exist in the program
                // folder.
                try
                {
                    webClient.DownloadFile(Path.Combine(uri, "PM-Installer.xml"), Path.Combine(programFolder, "PM-Installer.xml"));
                    webClient.DownloadFile(Path.Combine(uri, "PM-InstallerRequiredDLLs.xml"), Path.Combine(programFolder, "PM-InstallerRequiredDLLs.xml"));
                }
                catch (Exception exception)
                {
                    if (exception is WebException)
                    {
                        string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        string message = string.Concat(new string[] { "Er is een fout opgetreden bij het downloaden van het bestand 'PM-Installer.xml' of 'PM-InstallerRequiredDLLs.xml'. \r\nOf u heeft wellicht geen toegang tot de betreffende bestanden op '", directoryName, "'. \r\n\r\nNeem contact op met uw systeembeheerder om de juiste rechten te krijgen of meld u aan als beheerder op deze computer.\r\n\r\nDE APPLICATIE WORDT NU BEËINDIGD!\r\n\r\n\r\n\r\n\r\nDetails van deze foutmelding :" });
                        if (exception.InnerException != null)
                        {
                            message = string.Concat(new string[] { message, Environment.NewLine, "(", exception.Source, " :  : ", exception.ToString(), ")" });
                        }
                        foreach (DictionaryEntry entry in exception.Data)
                        {
                            message = string.Concat(message, Environment.NewLine, "* ", entry.Key.ToString(), " - ", entry.Value.ToString());
                        }
                        MessageBox.Show(message);
                        base.Cursor = Cursors.Default;
                        base.Close();
                        Environment.Exit(1);
                    }
                }
                // Three tables: the required-library names, the local record of installed versions
                // and the catalogue of installable libraries. Only the record file is kept between
                // runs; the two downloaded lists are deleted after the update.
                DataTable requiredDlls = new DataTable("PM-DLLsToInstall");
                string requiredDllsFile = string.Concat(programFolder, "\\PM-InstallerRequiredDLLs.xml");
                DataTable installedDlls = new DataTable("PM-InstalledDLLs");
                string installedDllsFile = string.Concat(programFolder, "\\PM-InstalledDLLs.xml");
                DataTable catalogue = new DataTable("PM-Installer");
                string catalogueFile = string.Concat(programFolder, "\\PM-Installer.xml");
                requiredDlls.Clear();
                try
                {
                    requiredDlls.Columns.Add("DLL_Name", Type.GetType("System.String"));
                }
                catch (Exception)
                {
                }
                requiredDlls.ReadXml(requiredDllsFile);
                installedDlls.Clear();
                try
                {
                    // Columns are declared before reading so the values get these types. A missing
                    // or unreadable record file leaves the table empty, and every library is then
                    // treated as never installed.
                    installedDlls.Columns.Add("grdName", Type.GetType("System.String"));
                    installedDlls.Columns.Add("Version", Type.GetType("System.Int32"));
                    installedDlls.Columns.Add("InstallDate", Type.GetType("System.String"));
                }
                catch (Exception)
                {
                }
                try
                {
                    installedDlls.ReadXml(installedDllsFile);
                }
                catch (Exception)
                {
                }
                catalogue.Clear();
                try
                {
                    // Install and Current are filled in by the passes below; Version and Current
                    // are Int32 so the two can be compared as numbers.
                    catalogue.Columns.Add("Install", Type.GetType("System.Boolean"));
                    catalogue.Columns.Add("grdName", Type.GetType("System.String"));
                    catalogue.Columns.Add("Bundle", Type.GetType("System.String"));
                    catalogue.Columns.Add("Source", Type.GetType("System.String"));
                    catalogue.Columns.Add("Target", Type.GetType("System.String"));
                    catalogue.Columns.Add("Directory", Type.GetType("System.String"));
                    catalogue.Columns.Add("Execute", Type.GetType("System.Boolean"));
                    catalogue.Columns.Add("Compressed", Type.GetType("System.Boolean"));
                    catalogue.Columns.Add("Delete", Type.GetType("System.String"));
                    catalogue.Columns.Add("Overwrite", Type.GetType("System.Boolean"));
                    catalogue.Columns.Add("Version", Type.GetType("System.Int32"));
                    catalogue.Columns.Add("Current", Type.GetType("System.Int32"));
                    catalogue.Columns.Add("OfficeVersion", Type.GetType("System.String"));
                }
                catch (Exception)
                {
                }
                try
                {
                    catalogue.ReadXml(catalogueFile);
                }
                catch (Exception)
                {
                }
                // Lookups by name into the rows of the record and of the required list. Add throws
                // on a duplicate name, and the surrounding try swallows it, so the first row with
                // a given name is the one used.
                Hashtable installedByName = new Hashtable();
                Hashtable requiredByName = new Hashtable();
                installedByName.Clear();
                foreach (DataRow installedRow in installedDlls.Rows)
                {
                    try
                    {
                        string name = installedRow["grdName"].ToString();
                        installedByName.Add(name, installedRow);
                    }
                    catch (Exception)
                    {
                    }
                }
                requiredByName.Clear();
                foreach (DataRow requiredRow in requiredDlls.Rows)
                {
                    try
                    {
                        string name = requiredRow["DLL_Name"].ToString();
                        requiredByName.Add(name, requiredRow);
                    }
                    catch (Exception)
                    {
                    }
                }
                // First pass: for each catalogue entry whose Target is a required library, copy
                // the installed version into Current. An entry that has never been recorded
                // instead gets a new record row with Version -1, so the later passes and the
                // write-back include it. Entries whose name contains .OI or .REP are skipped here
                // and deleted later.
                foreach (DataRow library in catalogue.Rows)
                {
                    try
                    {
                        if (library["grdName"].ToString().Contains(".OI") || library["grdName"].ToString().Contains(".REP"))
                        {
                            continue;
                        }
                        foreach (DataRow requiredRow in requiredDlls.Rows)
                        {
                            if (library["Target"].ToString() != requiredRow["DLL_Name"].ToString())
                            {
                                continue;
                            }
                            string name = library["grdName"].ToString();
                            DataRow installedRow = null;
                            if (!installedByName.ContainsKey(name))
                            {
                                DataRow newRow = installedDlls.NewRow();
                                newRow["grdName"] = library["grdName"].ToString();
                                newRow["Version"] = -1;
                                newRow["InstallDate"] = DateTime.Now;
                                installedDlls.Rows.Add(newRow);
                                try
                                {
                                    name = library["grdName"].ToString();
                                    installedByName.Add(name, newRow);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                installedRow = (DataRow)installedByName[name];
                                library["Current"] = Convert.ToInt32(installedRow["Version"]);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Second pass decides Install for each entry. With Current 3 and Version 5, the
                // entry is installed only if Overwrite is true. With Current -1 (never installed)
                // and Version 5, it is installed whatever Overwrite says. With Current 5 and
                // Version 5, it is not installed. Entries with no matching required library stay
                // false.
                foreach (DataRow library in catalogue.Rows)
                {
                    library["Install"] = false;
                    foreach (DataRow requiredRow in requiredDlls.Rows)
                    {
                        if (library["Target"].ToString() != requiredRow["DLL_Name"].ToString())
                        {
                            continue;
                        }
                        // A DBNull Current also has an empty string form, so this catches an entry
                        // that got no value in the first pass; it then counts as -1, never
                        // installed.
                        if (Convert.IsDBNull(library["Current"]) && library["Current"].ToString().Length == 0)
                        {
                            library["Current"] = -1;
                        }
                        if (Convert.ToInt32(library["Current"]) < Convert.ToInt32(library["Version"]))
                        {
                            library["Install"] = true;
                        }
                        if (Convert.ToInt32(library["Current"]) != -1 && !Convert.ToBoolean(library["Overwrite"]))
                        {
                            library["Install"] = false;
                        }
                    }
                }
                // AcceptChanges puts every row in the Unchanged state, so Delete in the loop below
                // only marks rows instead of removing them from Rows during the foreach; the
                // AcceptChanges after the loop then removes the marked rows.
                catalogue.AcceptChanges();
                // Third pass keeps only entries marked for install whose Target is required and
                // whose name contains neither .OI nor .REP.
                foreach (DataRow library in catalogue.Rows)
                {
                    if (Convert.IsDBNull(library["Install"]))
                    {
                        library.Delete();
                    }
                    else if (!Convert.ToBoolean(library["Install"]))
                    {
                        library.Delete();
                    }
                    else
                    {
                        string target = library["Target"].ToString();
                        if (!requiredByName.ContainsKey(target))
                        {
                            library.Delete();
                        }
                        else if (library["grdName"].ToString().Contains(".OI") || library["grdName"].ToString().Contains(".REP"))
                        {
                            library.Delete();
                        }
                    }
                }
                catalogue.AcceptChanges();
                // Collects problems from unpacking and cleanup, so they can be shown together at
                // the end instead of stopping the update.
                string errors = "";
                // Downloads each remaining entry. A compressed entry is saved under its Source
                // name, to be unpacked by the next loop; any other entry goes straight to its
                // Target name, and its record row gets the catalogue version at once. Example:
                // Source lib.gz, Target lib.dll and Compressed true download to lib.gz in the
                // program folder.
                foreach (DataRow library in catalogue.Rows)
                {
                    webClient.DownloadFile(Path.Combine(uri, "PM-Installer.xml"), Path.Combine(programFolder, "PM-Installer.xml"));
                    string sourceUrl = string.Concat(uri, "\\", library["Source"].ToString());
                    string sourceFile = string.Concat(programFolder, "\\", library["Source"].ToString());
                    string targetFile = string.Concat(programFolder, "\\", library["Target"].ToString());
                    if (Convert.ToBoolean(library["Compressed"]))
                    {
                        targetFile = sourceFile;
                    }
                    // Entries whose path resolves outside the program folder, such as a Target of
                    // ..\x.dll, are skipped without a download.
                    if (!this.IsInFolder(programFolder, targetFile))
                    {
                        continue;
                    }
                    msgBox.InfoText = string.Concat("Downloaden van bibliotheek...", library["Source"].ToString());
                    msgBox.Refresh();
                    // One failed download ends the program with code 1 before the record file is
                    // written, so versions set for earlier entries in this loop are not saved.
                    try
                    {
                        webClient.DownloadFile(sourceUrl, targetFile);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(string.Concat(new string[] { "Fout bij downloaden van bestand:", Environment.NewLine, Environment.NewLine, "'", targetFile, "'. De update-procedure is NIET voltooid! Neem contact op met uw systeembeheerder of bel de PM helpdesk. PM UpdateManager wordt gesloten." }));
                        Environment.Exit(1);
                    }
                    // The record of a compressed entry is updated only after a successful unpack.
                    if (Convert.ToBoolean(library["Compressed"]))
                    {
                        continue;
                    }
                    string name = library["grdName"].ToString();
                    if (!installedByName.ContainsKey(name))
                    {
                        continue;
                    }
                    DataRow installedRow = (DataRow)installedByName[name];
                    installedRow["Version"] = Convert.ToInt32(library["Version"]);
                    installedRow["InstallDate"] = DateTime.Now;
                }
                catalogue.AcceptChanges();
                // Unpacks each compressed entry from its Source file to its Target file with GZip.
                // A failure at any step is added to errors and the entry is skipped, leaving its
                // recorded version unchanged.
                foreach (DataRow library in catalogue.Rows)
                {
                    if (Convert.IsDBNull(library["Install"]) || !Convert.ToBoolean(library["Install"]) || !Convert.ToBoolean(library["Compressed"]))
                    {
                        continue;
                    }
                    string sourceFile = string.Concat(programFolder, "\\", library["Source"]);
                    string targetFile = string.Concat(programFolder, "\\", library["Target"]);
                    if (!this.IsInFolder(programFolder, sourceFile) || !this.IsInFolder(programFolder, targetFile))
                    {
                        continue;
                    }
                    msgBox.InfoText = string.Concat("Uitpakken van bibliotheek...", library["Source"].ToString());
                    msgBox.Refresh();
                    FileInfo fileInfo = new FileInfo(sourceFile);
                    FileStream targetStream = null;
                    FileStream sourceStream = null;
                    // An existing target gets its attributes set to Normal, which clears
                    // read-only, before it is overwritten. Only names ending in .doc are deleted
                    // first. For example, x.doc is deleted, but x.docx and a.doc.dll are not,
                    // because LastIndexOf must land exactly four characters from the end.
                    if (File.Exists(targetFile))
                    {
                        FileInfo info = new FileInfo(targetFile)
                        {
                            Attributes = FileAttributes.Normal
                        };
                        if (targetFile.LastIndexOf(".doc") == targetFile.Length - 4)
                        {
                            try
                            {
                                File.Delete(targetFile);
                            }
                            catch (Exception exception)
                            {
                                errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, exception.Message });
                                continue;
                            }
                        }
                    }
                    // File.Create truncates an existing target. An in-use file and missing rights
                    // each get their own message, and the entry is skipped.
                    try
                    {
                        targetStream = File.Create(targetFile);
                    }
                    catch (IOException oException)
                    {
                        errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, "Het bestand ", targetFile, " is nog in gebruik en kan nu niet geïnstalleerd worden. Melding: ", oException.Message });
                        continue;
                    }
                    catch (UnauthorizedAccessException unauthorizedAccessException)
                    {
                        errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, "Kan geen toegang krijgen tot het bestand ", targetFile, ". Zorg, dat het 'alleen lezen'-kenmerk niet is aangevinkt en geef de huidige gebruiker alle rechten op de te installeren software. Om de missende bestanden opnieuw op te halen moet u de installatie opnieuw uitvoeren. Melding: ", unauthorizedAccessException.Message });
                        continue;
                    }
                    catch (Exception exception)
                    {
                        errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, exception.Message });
                        continue;
                    }
                    try
                    {
                        sourceStream = fileInfo.OpenRead();
                    }
                    catch (Exception exception)
                    {
                        errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, exception.Message });
                        targetStream.Close();
                        continue;
                    }
                    // Copies the decompressed data in 1024-byte chunks until Read returns 0, then
                    // records the catalogue version and install time for the entry.
                    byte[] buffer = new byte[1024];
                    try
                    {
                        using (GZipStream gZipStream = new GZipStream(sourceStream, CompressionMode.Decompress))
                        {
                            int i = 0;
                            while ((i = gZipStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                targetStream.Write(buffer, 0, i);
                            }
                            gZipStream.Close();
                        }
                        string name = library["grdName"].ToString();
                        if (installedByName.ContainsKey(name))
                        {
                            DataRow installedRow = (DataRow)installedByName[name];
                            installedRow["Version"] = Convert.ToInt32(library["Version"]);
                            installedRow["InstallDate"] = DateTime.Now;
                        }
                    }
                    catch (Exception exception)
                    {
                        errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, "Fout bij het uitpakken van component ", targetFile, ". Dit component zal opnieuw geïnstalleerd moeten worden. Melding: ", exception.Message });
                    }
                    // The downloaded compressed file is deleted after unpacking, even when
                    // unpacking failed; a failed delete is only reported.
                    sourceStream.Close();
                    targetStream.Close();
                    try
                    {
                        File.Delete(sourceFile);
                    }
                    catch (Exception exception)
                    {
                        errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, exception.Message });
                    }
                }
                // The record is written only after both loops, so it holds the versions of
                // everything installed in this run. Any entry added in the first pass but not
                // installed keeps Version -1.
                this.schrijf(installedDlls, installedDllsFile);
                try
                {
                    msgBox.InfoText = "Opruimen...";
                    msgBox.Refresh();
                    // Removes the two downloaded lists; the record file stays for the next run.
                    File.Delete(string.Concat(programFolder, "\\PM-Installer.xml"));
                    File.Delete(string.Concat(programFolder, "\\PM-InstallerRequiredDLLs.xml"));
                }
                catch (Exception exception)
                {
                    errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, exception.Message });
                }
                msgBox.Close();
                // Unpacking and cleanup problems do not stop the installer launch below; they are
                // only shown.
                if (!string.IsNullOrEmpty(errors))
                {
                    errors = string.Concat(new string[] { errors, Environment.NewLine, Environment.NewLine, "Mogelijk krijgt u hierdoor een foutmelding bij het starten van de initialisatie en controle van de update-procedure. Voer bovenstaande instructie(s) uit of neem contact op met de PM helpdesk." });
                    MessageBox.Show(errors, "Fout bij het ophalen van de laatste PM bibliotheken!");
                }
                // Downloads the next-stage installer under an .exe name in the program folder; a
                // failure shows the details and exits with code 1.
                try
                {
                    webClient.DownloadFile(Path.Combine(uri, "PM-InstallerR9n.dta"), Path.Combine(programFolder, "PM-InstallerR9.exe"));
                }
                catch (WebException webException)
                {
                    string message = string.Concat(new string[] { "Er is een fout opgetreden bij het downloaden van het bestand 'PM-InstallerR9.dta'. ", Environment.NewLine, "U heeft wellicht geen toegang tot de betreffende URL: ", Environment.NewLine, webException.Message, Environment.NewLine, webException.Response?.ToString() });
                    if (webException.InnerException != null)
                    {
                        message = string.Concat(new string[] { message, Environment.NewLine, "(", webException.Status.ToString(), " : ", webException.InnerException.Message, ")" });
                    }
                    foreach (DictionaryEntry entry in webException.Data)
                    {
                        message = string.Concat(message, Environment.NewLine, "* ", entry.Key.ToString(), " - ", entry.Value.ToString());
                    }
                    MessageBox.Show(message);
                    base.Cursor = Cursors.Default;
                    base.Close();
                    Environment.Exit(1);
                }
                // Starts the installer with a fixed argument and blocks until it exits. If Start
                // fails, the message is shown and the form closed, but execution still reaches
                // WaitForExit; its exception on the unstarted process is swallowed, and the final
                // exit follows.
                Process process = new Process();
                process.StartInfo.FileName = Path.Combine(programFolder, "PM-InstallerR9.exe");
                process.StartInfo.Arguments = "PM-UpdateManagerR9";
                try
                {
                    process.Start();
                }
                catch (Exception exception)
                {
                    string message = string.Concat("Fout opgetreden bij opstarten PM-Installer: ", exception.Message);
                    if (exception.InnerException != null)
                    {
                        message = string.Concat(new string[] { message, Environment.NewLine, "(", exception.InnerException.Message, ")" });
                    }
                    foreach (DictionaryEntry entry in exception.Data)
                    {
                        message = string.Concat(message, Environment.NewLine, "* ", entry.Key.ToString(), " - ", entry.Value.ToString());
                    }
                    MessageBox.Show(message);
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
                MessageBox.Show(string.Concat("U Heeft geen schrijfrechten op de map \"", programFolder, "\"!", Environment.NewLine, "vraag uw systeembeheerder om u schrijfrechten te geven op deze map.", Environment.NewLine, "Of gebruik voor deze procedure een account met beheerders rechten. De UpdateManager wordt afgesloten."));
            }
            // Reached on both branches, so the process ends with code 1 even after a completed
            // update.
            Environment.Exit(1);
        }

        /// <summary>
        /// Reads the folder's access rules, inherited ones included, with identities as security
        /// identifiers so they can be compared with the current user's SID and group SIDs. If no
        /// rule grants or denies WriteData to the user, the result stays false.
        /// </summary>
        public bool checkRightsOnFolder(string folderPath)
        {
            bool hasWriteRights = false;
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
                        hasWriteRights = rule.AccessControlType == AccessControlType.Allow;
                        break;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                hasWriteRights = false;
            }
            catch (PlatformNotSupportedException)
            {
                // No access control lists (Mono): what can't be written is reported where the files are written.
                hasWriteRights = true;
            }
            catch (Exception)
            {
                hasWriteRights = false;
            }
            return hasWriteRights;
        }

        /// <summary>
        /// Tells whether path resolves to a location inside folder. The separator added to the base
        /// stops a sibling from matching: with folder C:\App, C:\AppX\y.dll is rejected, and
        /// C:\App\..\Other\x.dll resolves to C:\Other\x.dll and is rejected too. The folder itself
        /// is also rejected, and any path GetFullPath can't handle gives false.
        /// </summary>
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

        /// <summary>
        /// Writes the rows of table to fileName as XML through a copy with the same schema. A write
        /// without access rights shows a message and exits with code 1; other write errors are not
        /// caught here.
        /// </summary>
        private void schrijf(DataTable table, string fileName)
        {
            DataTable copy = table.Clone();
            DataRow[] rows = table.Select();
            for (int i = 0; i < rows.Length; i++)
            {
                DataRow row = copy.NewRow();
                for (int j = 0; j < row.ItemArray.Length; j++)
                {
                    row[j] = rows[i][j];
                }
                copy.Rows.Add(row);
            }
            try
            {
                copy.WriteXml(fileName);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string message = string.Concat(new string[] { "Er is een fout opgetreden bij schrijven van het bestand 'PM-InstalledDLLs.xml'. \r\nOf u heeft wellicht geen toegang tot de betreffende bestanden op '", directoryName, "'. \r\n\r\nNeem contact op met uw systeembeheerder om de juiste rechten te krijgen of meld u aan als beheerder op deze computer.\r\n\r\nDE APPLICATIE WORDT NU GESLOTEN!\r\n\r\n\r\n\r\n\r\nDetails van deze foutmelding :" });
                if (unauthorizedAccessException.InnerException != null)
                {
                    message = string.Concat(new string[] { message, Environment.NewLine, "(", unauthorizedAccessException.Source, " :  : ", unauthorizedAccessException.ToString(), ")" });
                }
                foreach (DictionaryEntry entry in unauthorizedAccessException.Data)
                {
                    message = string.Concat(message, Environment.NewLine, "* ", entry.Key.ToString(), " - ", entry.Value.ToString());
                }
                MessageBox.Show(message);
                base.Cursor = Cursors.Default;
                base.Close();
                Environment.Exit(1);
            }
            copy.Dispose();
        }

        /// <summary>
        /// Disposes the designer components, which hold the tooltip, along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed, borderless, centered layout: a panel holding the picture loaded from
        /// the form's resources. It also attaches Form1_Load to the Load event, which starts the
        /// update once Application.Run shows the form.
        /// </summary>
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
