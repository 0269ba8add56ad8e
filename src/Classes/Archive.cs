/*
 * Loads the project files found in one archive directory into an in-memory list, and lets the user
 * pick that directory. The directory is read from settings at construction. loadArchive scans the
 * top level of the directory for .pex and .zar files and deserializes each one with a single
 * shared XML serializer. It then links each loaded project to the connected units and reports
 * progress and failures through a StatusBarLine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PEX2.Resources;

namespace PEX2.Classes
{
    /// <summary>
    /// one archive
    /// </summary>
    public class Archive
    {
        private StatusBarLine statusBar;

        private string archiveDir = null;

        /// <summary>
        /// Refilled by loadArchive, which clears it first, so the list is empty after a call with
        /// no archive directory or with a missing directory.
        /// </summary>
        public List<Project> projects = new List<Project>();

        public Archive() {
            this.archiveDir = Settings.GetSettings().archiveDirectory;

            this.statusBar = new StatusBarLine();
        }
        /// <summary>
        /// Chains to the default constructor so the directory still comes from settings, then
        /// replaces the control-less placeholder status bar.
        /// </summary>
        public Archive(StatusBarLine statusBar)
            : this() {
            this.statusBar = statusBar;
        }

        public string ArchiveDir { get { return archiveDir; } set { archiveDir = value; } }

        #region - - - - - - - - - - Static Methods - - - - - - - - - -

        /// <summary>
        /// Returns the chosen path, or an empty string when the dialog closes with anything but OK;
        /// a chosen path that does not exist is reported as an error yet still returned.
        /// </summary>
        public static string selectArchiveDir(string currentPath) {
            ExceptionHandler.handleThis(
                "Selecting archive directory, path:\"" + currentPath + "\"",
                statusMessageType.SilentWarning);
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            try {
                if (!string.IsNullOrEmpty(currentPath)) {
                    fbd.SelectedPath = currentPath;
                }
                DialogResult result = fbd.ShowDialog();
                if (result == DialogResult.OK) {
                    if (!Directory.Exists(fbd.SelectedPath)) {
                        ExceptionHandler.handleThis(Exceptions.DirectoryNotFound, statusMessageType.Error);
                    }
                    return fbd.SelectedPath;
                }
                return string.Empty;
            }
            finally {
                ExceptionHandler.handleThis(
                    "Archive directory selected ok, path:\"" + fbd.SelectedPath + "\"",
                    statusMessageType.SilentWarning);
            }
        }
        #endregion

        #region - - - - - - - - - - Project methods - - - - - - - - - -

        /// <summary>
        /// Load all PEX-projects into "projects"
        /// </summary>
        public void loadArchive(List<UnitAbstract> connectedUnits, ProgressInfoDlg progressInfo) {
            projects.Clear();

            if (this.archiveDir == null) {
                return; // archiveDir muss angegeben werden
            }
            statusBar.setProgress(true);
            try {
                
                // The extensions are searched one after the other at the top level only, so
                // subfolders are ignored.
                string[] searchExtensions = new string[] { "*.pex", "*.zar" };
                string couldNotLoadFiles = "";
                System.Xml.Serialization.XmlSerializer serializer = Project.getXmlSerializer();

                // get count of all projects files
                int numFiles = 0; 
                // Counted up front for the percentage; when no file matches, the loading loop
                // never runs, so numFiles is never used as a zero divisor.
                foreach (string extension in searchExtensions) {
                    string[] files = Directory.GetFiles(this.archiveDir, extension, SearchOption.TopDirectoryOnly);
                    numFiles += files.Length;
                }
                int projectsFound = 0;

                // Load archive
                foreach (string extension in searchExtensions) {
                    foreach (string projectFile in Directory.GetFiles(this.archiveDir, extension, SearchOption.TopDirectoryOnly)) {
                        // Load project
                        progressInfo.Invoke(string.Format(Default.OpeningProject1, Path.GetFileName(projectFile)), -1);
                        // A null result marks a failed file: its name goes into one summary
                        // warning and it is not counted, so the bar ends below 100 when any file
                        // fails.
                        Project importedProject = Project.loadProject(false, projectFile, null, serializer);
                        if (importedProject == null) {
                            couldNotLoadFiles += Environment.NewLine + Path.GetFileName(projectFile);
                            continue;
                        }

                        // Connect units in project
                        importedProject.updateConnected(connectedUnits);
                        importedProject.projectActive = false;
                        this.projects.Add(importedProject);
                        projectsFound++;
                        // Integer arithmetic, e.g. 3 loaded of 8 files gives 100*3/8 = 37.
                        statusBar.setProgress(100 * projectsFound / numFiles);
                    }
                }
                statusBar.hideProgress();
                if (!string.IsNullOrEmpty(couldNotLoadFiles)) {
                    statusBar.addStatusMessage(
                        Exceptions.ErrorLoadingArchive, Exceptions.ErrorLoadingArchiveMore + Environment.NewLine + couldNotLoadFiles,
                        statusMessageType.Warning);
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                // Only a missing directory is caught; other exceptions propagate after the finally
                // block hides the bar.
                ExceptionHandler.handleThis(
                    "Dir not found, archive>" + archiveDir, ex.ToString(), statusMessageType.SilentError);
                statusBar.addStatusMessage(Exceptions.ErrorLoading,
                    string.Format(Exceptions.ArchiveDirectoryNotFound1, this.archiveDir), statusMessageType.Error);
            }
            finally {
                statusBar.hideProgress();
            }
        }

        public void loadArchive(List<UnitAbstract> connectedUnits) {
            statusBar.setProgress(true);
            loadArchive(connectedUnits, new ProgressInfoDlg((s, i) => { }));
        }

        #endregion
    }
}
