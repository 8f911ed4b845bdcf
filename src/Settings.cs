/*
 * Finds the SteClient T4 template that sits beside the EDMX document open in the editor, reads its
 * WPF and Silverlight options into the shared static SettingsInfo, and then checks and refreshes
 * the projects, files and folders those settings name. VerifyModelClass fills SettingsInfo.
 * SetInitialized and UpdateSettingsInfo read it without a null check, so they need it assigned
 * first. The remaining public methods change a Visual Studio project through EnvDTE: references,
 * folders, linked files, build constants and custom tools. Each returns an empty string on
 * success, or the innermost exception message on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE;
using VSLangProj;
using Constants = SelfTrackingEntityGenerator.EFExtension.Constants;
using System.ComponentModel.Design;
using Microsoft.Data.Entity.Design.Extensibility;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.Remoting.Messaging;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// Every member is static, so callers share one SettingsInfo. The lookups walk the DTE project
    /// tree depth-first, and most of them recurse into child items.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Shared state for the whole class. FindSteClient creates it on its first match and fills
        /// it; the Verify and Update methods then read and overwrite its names, items and lists in
        /// place.
        /// </summary>
        public static SettingsInfo SettingsInfo;

        // for VerifyModelClass...
        public static bool VerifyModelClass(DTE dte)
        {
            // Everything here comes from the active document, so the EDMX file has to be the
            // focused editor document. Its directory and file name are what FindSteClient matches
            // the template against.
            var project = dte.ActiveDocument.ProjectItem.ContainingProject;

            string path = dte.ActiveDocument.Path;
            string projectName = project.Name;
            string defaultNamespace = project.Properties.Item("DefaultNamespace").Value.ToString();
            string edmxFileName = dte.ActiveDocument.Name;

            // Any stops at the first top-level item whose subtree holds a matching template, so
            // only the first match writes into SettingsInfo.
            return Enumerable.Cast<ProjectItem>(project.ProjectItems)
                             .Any(pItem => FindSteClient(pItem, path, projectName, defaultNamespace, edmxFileName));
        }

        // for VerifyGenerateSettings & SettingsControlHostContext...
        public static void SetInitialized(DTE dte)
        {
            // Starts as true and is only ever cleared. None of the checks short-circuit, so every
            // failing lookup runs and blanks its own name through the ref argument.
            bool initialized = true;

            #region verify files & folders

            // File names here are full paths, as FindSteClient stores them. On a miss the stored
            // name is set to an empty string and the item is set to null.
            if (!VerifyPhysicalFile(SettingsInfo.ModelProject, ref SettingsInfo.SteClientT4Name, out   SettingsInfo.SteClientT4Item))
            {
                initialized = false;
            }

            if (!VerifyPhysicalFile(SettingsInfo.ModelProject, ref SettingsInfo.SteT4Name, out SettingsInfo.SteT4Item))
            {
                initialized = false;
            }

            if (!VerifyPhysicalFile(SettingsInfo.ModelProject, ref SettingsInfo.SteContextT4Name, out SettingsInfo.SteContextT4Item))
            {
                initialized = false;
            }

            // validation files folder
            if (SettingsInfo.ValidationFilesFolderEnabled &&
                !VerifyPhysicalFolder(SettingsInfo.ModelProject, ref SettingsInfo.ValidationFilesFolderName, out SettingsInfo.ValidationFilesFolderItem))
            {
                // Reached only when the folder option is enabled and the lookup failed. A disabled
                // folder option never affects Initialized.
                initialized = false;
            }

            // resource files folder
            if (SettingsInfo.ResourceFilesFolderEnabled &&
                !VerifyPhysicalFolder(SettingsInfo.ModelProject, ref SettingsInfo.ResourceFilesFolderName, out SettingsInfo.ResourceFilesFolderItem))
            {
                initialized = false;
            }

            // The WPF checks run for the WPF and Both options, and the Silverlight block below
            // runs for Silverlight and Both. If EditorOption is neither, only the model-project
            // checks count.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // wpf project
                if (!VerifyProject(dte, ref SettingsInfo.ProjectNameWPF, out SettingsInfo.ProjectWPF))
                {
                    initialized = false;
                }

                // wpf model class files folder
                if (!VerifyPhysicalFolder(SettingsInfo.ProjectWPF, ref SettingsInfo.ModelClassFolderNameWPF, out SettingsInfo.ModelClassFolderItemWPF))
                {
                    // If the project lookup above failed, ProjectWPF is null. VerifyPhysicalFolder
                    // then returns false and blanks this folder name as well.
                    initialized = false;
                }

                // validation files folder
                if (SettingsInfo.ValidationFilesFolderEnabled &&
                    !VerifyPhysicalFolder(SettingsInfo.ProjectWPF, ref SettingsInfo.ValidationFilesFolderNameWPF, out SettingsInfo.ValidationFilesFolderItemWPF))
                {
                    initialized = false;
                }

                // resource files folder
                if (SettingsInfo.ResourceFilesFolderEnabled &&
                    !VerifyPhysicalFolder(SettingsInfo.ProjectWPF, ref SettingsInfo.ResourceFilesFolderNameWPF, out SettingsInfo.ResourceFilesFolderItemWPF))
                {
                    initialized = false;
                }
            }

            // Same sequence as the WPF block, against the Silverlight project fields.
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // silverlight project
                if (!VerifyProject(dte, ref SettingsInfo.ProjectNameSL, out SettingsInfo.ProjectSL))
                {
                    initialized = false;
                }

                // silverlight model class files folder
                if (!VerifyPhysicalFolder(SettingsInfo.ProjectSL, ref SettingsInfo.ModelClassFolderNameSL, out SettingsInfo.ModelClassFolderItemSL))
                {
                    initialized = false;
                }

                // validation files folder
                if (SettingsInfo.ValidationFilesFolderEnabled &&
                    !VerifyPhysicalFolder(SettingsInfo.ProjectSL, ref SettingsInfo.ValidationFilesFolderNameSL, out SettingsInfo.ValidationFilesFolderItemSL))
                {
                    initialized = false;
                }

                // resource files folder
                if (SettingsInfo.ResourceFilesFolderEnabled &&
                    !VerifyPhysicalFolder(SettingsInfo.ProjectSL, ref SettingsInfo.ResourceFilesFolderNameSL, out SettingsInfo.ResourceFilesFolderItemSL))
                {
                    initialized = false;
                }
            }

            #endregion

            // True only if every check that ran succeeded. For example, if the Context template is
            // missing, only SteContextT4Name is blanked and Initialized becomes false.
            SettingsInfo.Initialized = initialized;
        }

        /// <summary>
        /// Rebuilds the choice lists from the current solution. The folder lists are built from the
        /// projects currently selected in SettingsInfo, not from the freshly built project lists.
        /// </summary>
        public static void UpdateSettingsInfo(DTE dte)
        {
            // model

            // Note: UpdateXXX methods will initialize the lists.

            // validation files folder
            UpdatePhysicalFolderList(SettingsInfo.ModelProject, out SettingsInfo.ValidationFilesFolderList);

            // resource files folder
            UpdatePhysicalFolderList(SettingsInfo.ModelProject, out SettingsInfo.ResourceFilesFolderList);

            // wpf

            // wpf project
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                // This rebuilds ProjectListWPF, but the three folder lists below still come from
                // ProjectWPF. If ProjectWPF is null, those lists come back empty.
                UpdateProjectListWPF(dte);

                // wpf model class files folder
                UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ModelClassFolderListWPF);
                
                // validation files folder
                UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ValidationFilesFolderListWPF);
                
                // resource files folder
                UpdatePhysicalFolderList(SettingsInfo.ProjectWPF, out SettingsInfo.ResourceFilesFolderListWPF);
            }

            // silverlight

            // silverlight project
            if (SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight || SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
            {
                UpdateProjectListSL(dte);

                // silverlight model class files folder
                UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ModelClassFolderListSL);
                
                // validation files folder
                UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ValidationFilesFolderListSL);
                
                // resource files folder
                UpdatePhysicalFolderList(SettingsInfo.ProjectSL, out SettingsInfo.ResourceFilesFolderListSL);
            }
        }

        /// <summary>
        /// Always hands back a new list, which is empty when the project is null. Entries are added
        /// in depth-first pre-order, so a parent folder comes before its subfolders.
        /// </summary>
        public static void UpdatePhysicalFolderList(Project project, out List<ProjectItemInfo> folderList)
        {
            folderList = new List<ProjectItemInfo>();

            if (project != null)
            {
                // The folder of the project file is the base for the relative names. The same base
                // is used in VerifyPhysicalFolder, so a name picked from this list is found again
                // there.
                string absolutePath = Path.GetDirectoryName(project.FullName);
                foreach (ProjectItem pItem in project.ProjectItems)
                {
                    UpdatePhysicalFolderList(pItem, ref folderList, absolutePath);
                }
            }
        }

        /// <summary>
        /// Verify a physical folder.
        /// </summary>
        /// <param name="project">the project contains the proper physical folder</param>
        /// <param name="folderName">folder name</param>
        /// <param name="folderItem">folder item</param>
        public static bool VerifyPhysicalFolder(Project project, ref string folderName, out ProjectItem folderItem)
        {
            if (project != null)
            {
                // folderName is expected in the relative form that CommonHelper.RelativePath
                // produces from this base.
                string absolutePath = Path.GetDirectoryName(project.FullName);

                foreach (ProjectItem pItem in project.ProjectItems)
                {
                    if (VerifyPhysicalFolder(pItem, folderName, out folderItem, absolutePath))
                    {
                        return true;
                    }
                }
            }

            // On a miss the caller's stored name is also cleared, so a stale folder choice does
            // not survive verification.
            folderName = string.Empty;
            folderItem = null;
            return false;
        }

        /// <summary>
        /// The option picks one fixed set of references from Constants. An option string outside
        /// the four cases adds nothing and still returns an empty string.
        /// </summary>
        public static string AddReferences(Project project, string option)
        {
            string error = string.Empty;

            try
            {
                // The as-cast yields null for a project whose automation object is not a
                // VSProject. That case is reported as an error message rather than an exception.
                VSProject vsProject = project.Object as VSProject;
                if (vsProject != null)
                {
                    switch (option) // "WPF4","WPF4.5","Silverlight4","Silverlight5"
                    {
                        case "WPF4":
                            vsProject.References.Add(Constants.Wpf4System);
                            vsProject.References.Add(Constants.Wpf4DataAnnotations);
                            vsProject.References.Add(Constants.Wpf4Serialization);
                            vsProject.References.Add(Constants.Wpf4ServiceModel);
                            vsProject.References.Add(Constants.Wpf4Xml);
                            vsProject.References.Add(Constants.Wpf4Linq);
                            break;
                        case "WPF4.5":
                            vsProject.References.Add(Constants.Wpf45System);
                            vsProject.References.Add(Constants.Wpf45DataAnnotations);
                            vsProject.References.Add(Constants.Wpf45DataEntity);
                            vsProject.References.Add(Constants.Wpf45Serialization);
                            vsProject.References.Add(Constants.Wpf45ServiceModel);
                            vsProject.References.Add(Constants.Wpf45Xml);
                            vsProject.References.Add(Constants.Wpf45Linq);
                            break;
                        case "Silverlight5":
                            vsProject.References.Add(Constants.Silverlight5mscorlib);
                            vsProject.References.Add(Constants.Silverlight5System);
                            vsProject.References.Add(Constants.Silverlight5DataAnnotations);
                            vsProject.References.Add(Constants.Silverlight5Serialization);
                            vsProject.References.Add(Constants.Silverlight5Windows);
                            vsProject.References.Add(Constants.Silverlight5Xml);
                            vsProject.References.Add(Constants.Silverlight5Linq);
                            break;
                        case "Silverlight4":
                            vsProject.References.Add(Constants.Silverlight4mscorlib);
                            vsProject.References.Add(Constants.Silverlight4System);
                            vsProject.References.Add(Constants.Silverlight4DataAnnotations);
                            vsProject.References.Add(Constants.Silverlight4Serialization);
                            vsProject.References.Add(Constants.Silverlight4Windows);
                            vsProject.References.Add(Constants.Silverlight4Xml);
                            vsProject.References.Add(Constants.Silverlight4Linq);
                            break;
                    }
                }
                else
                {
                    error = "VSProject is null.";
                }
            }
            catch (Exception ex)
            {
                // COM and automation errors often wrap the real cause, so the loop unwinds to the
                // innermost exception and reports its message.
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// projectItem stays null when AddFolder throws. Callers should check the returned string
        /// before they use it.
        /// </summary>
        public static string CreateFolder(Project project, string folderName, out ProjectItem projectItem)
        {
            string error = string.Empty;

            projectItem = null;
            try
            {
                // Only one trailing backslash is removed: "Validation\\" becomes "Validation". A
                // name ending in two backslashes keeps one.
                if (folderName.EndsWith("\\"))
                {
                    folderName = folderName.Remove(folderName.Length - 1);
                }
                // This is the same item-kind GUID that VerifyPhysicalFolder and
                // UpdatePhysicalFolderList compare against to recognise folders.
                projectItem = project.ProjectItems.AddFolder(folderName, "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}");
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Looks only at direct children of the folder. An item whose IsLink property reads "True"
        /// is removed from the project when its target file no longer exists on disk.
        /// </summary>
        public static string DeleteInvalidFileLinks(ProjectItem targetFolder)
        {
            string error = string.Empty;

            try
            {
                // IsLink == True & FullPath not exists
                foreach (ProjectItem item in Enumerable.Cast<ProjectItem>(targetFolder.ProjectItems)
                                                       .Where(item => item.Properties.Item("IsLink").Value.ToString() == "True"))
                {
                    string fileFullPath = item.Properties.Item("FullPath").Value.ToString();
                    // Items that are not links are never touched, even if their file is missing.
                    if (!File.Exists(fileFullPath))
                    {
                        item.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Links the source template file into the target folder, then links its .cs children under
        /// the new item. Both steps use the source's full path, so the target gets links rather
        /// than copies.
        /// </summary>
        public static string AddT4TemplateFileLinks(ProjectItem targetFolder, ProjectItem sourceT4TemplateFile)
        {
            string error = string.Empty;

            try
            {
                // add t4 file
                string targetT4TemplateFullPath = sourceT4TemplateFile.Properties.Item("FullPath").Value.ToString();

                // An existing link to the same path is deleted and added again, so the link is
                // rebuilt fresh on every call.
                ProjectItem targetT4TemplateFile = Enumerable.Cast<ProjectItem>(targetFolder.ProjectItems)
                                                             .FirstOrDefault(item => item.Properties.Item("FullPath").Value.ToString() == targetT4TemplateFullPath);
                if (targetT4TemplateFile != null)
                {
                    targetT4TemplateFile.Delete();
                }

                targetT4TemplateFile = targetFolder.ProjectItems.AddFromFile(targetT4TemplateFullPath);

                // add t4 file code files (partial class)
                foreach (string fileFullPath in Enumerable.Cast<ProjectItem>(sourceT4TemplateFile.ProjectItems).Where(item => item.Name.ToUpper().EndsWith(".CS"))
                                                          .Select(projectItem => projectItem.Properties.Item("FullPath").Value.ToString()))
                {
                    // A .cs file is added only if no child of the new template item already points
                    // at that path, so repeated calls add no duplicate nested links.
                    var fileFullPathMissing = Enumerable.Cast<ProjectItem>(targetT4TemplateFile.ProjectItems)
                                                        .All(item => item.Properties.Item("FullPath").Value.ToString() != fileFullPath);
                    if (fileFullPathMissing)
                    {
                        targetT4TemplateFile.ProjectItems.AddFromFile(fileFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Removes only the template link in the target folder that has the same full path as the
        /// source. Nested .cs links go with it as its children.
        /// </summary>
        public static string DeleteT4TemplateFileLinks(ProjectItem targetFolder, ProjectItem sourceT4TemplateFile)
        {
            string error = string.Empty;

            try
            {
                // delete t4 file
                string sourceT4TemplateFullPath = sourceT4TemplateFile.Properties.Item("FullPath").Value.ToString();

                ProjectItem targetT4TemplateFile = Enumerable.Cast<ProjectItem>(targetFolder.ProjectItems)
                                                             .FirstOrDefault(item => item.Properties.Item("FullPath").Value.ToString() == sourceT4TemplateFullPath);
                if (targetT4TemplateFile != null)
                {
                    targetT4TemplateFile.Delete();
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Only direct .cs children of the source folder are considered, matched case-insensitively
        /// through ToUpper. Subfolders are not walked.
        /// </summary>
        public static string AddValidationFileLinks(ProjectItem targetFolder, ProjectItem sourceFolder)
        {
            string error = string.Empty;

            try
            {
                foreach (ProjectItem item in Enumerable.Cast<ProjectItem>(sourceFolder.ProjectItems).Where(item => item.Name.ToUpper().EndsWith(".CS")))
                {
                    string fileFullPath = item.Properties.Item("FullPath").Value.ToString();

                    // All is true on an empty target folder, so every source file gets linked the
                    // first time.
                    var fileFullPathMissing = Enumerable.Cast<ProjectItem>(targetFolder.ProjectItems)
                                                        .All(item1 => item1.Properties.Item("FullPath").Value.ToString() != fileFullPath);
                    if (fileFullPathMissing)
                    {
                        targetFolder.ProjectItems.AddFromFile(fileFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Removes each target item whose full path equals a .cs file in the source folder. Target
        /// files with no counterpart in the source are left in place.
        /// </summary>
        public static string DeleteValidationFileLinks(ProjectItem targetFolder, ProjectItem sourceFolder)
        {
            string error = string.Empty;

            try
            {
                foreach (ProjectItem item in Enumerable.Cast<ProjectItem>(sourceFolder.ProjectItems).Where(item => item.Name.ToUpper().EndsWith(".CS")))
                {
                    string fileFullPath = item.Properties.Item("FullPath").Value.ToString();

                    ProjectItem targetItem = Enumerable.Cast<ProjectItem>(targetFolder.ProjectItems)
                                                       .FirstOrDefault(n => n.Properties.Item("FullPath").Value.ToString() == fileFullPath);
                    if (targetItem != null)
                    {
                        targetItem.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        // Add project items in addition to run the custom tool.
        public static string AddResourceFileLinks(ProjectItem targetFolder, ProjectItem sourceFolder, string resourceNamespace)
        {
            // Links each .resx file from the source folder into the target folder, reusing an
            // existing link with the same path. It then sets up code generation with the given
            // namespace on both items.
            string error = string.Empty;

            try
            {
                foreach (ProjectItem item in Enumerable.Cast<ProjectItem>(sourceFolder.ProjectItems).Where(item => item.Name.ToUpper().EndsWith(".RESX")))
                {
                    string fileFullPath = item.Properties.Item("FullPath").Value.ToString();

                    // The null-coalescing operator adds the link only when no target item already
                    // has that full path, so targetItem is never null below.
                    ProjectItem targetItem = Enumerable.Cast<ProjectItem>(targetFolder.ProjectItems)
                                                       .FirstOrDefault(item1 => item1.Properties.Item("FullPath").Value.ToString() == fileFullPath)
                                             ?? targetFolder.ProjectItems.AddFromFile(fileFullPath);

                    // process only when 'resx' file is a linked file (not target reference file)
                    // (sourceFolder.ProjectItems contains automatically-generated one.)
                    if (item.ProjectItems.Count == 1)
                    {
                        // source
                        item.Properties.Item("CustomToolNamespace").Value = resourceNamespace;
                        // Both the source item and the linked item get the same generator and
                        // namespace, so the code generated on each side uses matching type names.
                        item.Properties.Item("CustomTool").Value = "PublicResXFileCodeGenerator";
                        // RunCustomTool reports failure through its return value rather than by
                        // throwing. The break stops the remaining .resx files and returns that
                        // message.
                        error = RunCustomTool(item);
                        if (!string.IsNullOrWhiteSpace(error))  // break if error
                        {
                            break;
                        }

                        // target
                        targetItem.Properties.Item("CustomToolNamespace").Value = resourceNamespace;
                        targetItem.Properties.Item("CustomTool").Value = "PublicResXFileCodeGenerator";
                        error = RunCustomTool(targetItem);
                        if (!string.IsNullOrWhiteSpace(error))  // break if error
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Mirrors AddResourceFileLinks for removal. It deletes the target items that point at each
        /// source .resx path and changes nothing on the source items.
        /// </summary>
        public static string DeleteResourceFileLinks(ProjectItem targetFolder, ProjectItem sourceFolder, string resourceNamespace)
        {
            string error = string.Empty;

            try
            {
                foreach (ProjectItem item in Enumerable.Cast<ProjectItem>(sourceFolder.ProjectItems).Where(item => item.Name.ToUpper().EndsWith(".RESX")))
                {
                    string fileFullPath = item.Properties.Item("FullPath").Value.ToString();

                    ProjectItem targetItem = Enumerable.Cast<ProjectItem>(targetFolder.ProjectItems)
                                                       .FirstOrDefault(item1 => item1.Properties.Item("FullPath").Value.ToString() == fileFullPath);
                    if (targetItem != null)
                    {
                        targetItem.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Walks every build configuration of the project, so Debug and Release, for example, each
        /// get the WPF symbol.
        /// </summary>
        public static string DefineWPFConstant(Project project)
        {
            string error = string.Empty;

            try
            {
                foreach (Configuration config in project.ConfigurationManager)
                {
                    // An empty or whitespace value is replaced outright, giving "WPF" with no
                    // leading separator.
                    if (string.IsNullOrWhiteSpace(config.Properties.Item("DefineConstants").Value.ToString()))
                    {
                        config.Properties.Item("DefineConstants").Value = "WPF";
                    }
                    else
                    {
                        // A plain substring test: "DEBUG;TRACE" becomes "DEBUG;TRACE;WPF", but a
                        // value that already contains a longer symbol such as "WPF45" is left
                        // unchanged.
                        if (!config.Properties.Item("DefineConstants").Value.ToString().Contains("WPF"))
                        {
                            Property property = config.Properties.Item("DefineConstants");
                            property.Value = property.Value + ";WPF";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// Runs the item's custom tool through its VSProjectItem automation object. An item that
        /// does not expose one gets an error string instead of an exception.
        /// </summary>
        public static string RunCustomTool(ProjectItem item)
        {
            string error = string.Empty;

            try
            {
                VSProjectItem vsProjectItem = item.Object as VSProjectItem;
                if (vsProjectItem != null)
                {
                    vsProjectItem.RunCustomTool();
                }
                else
                {
                    error = "VSProjectItem is null.";
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) { ex = ex.InnerException; }
                error = ex.Message;
            }

            return error;
        }

        #region private methods

        /// <summary>
        /// Depth-first search for a template whose name ends in ".STECLIENT.TT", compared
        /// case-insensitively, and that lies in the same directory as the active EDMX file. On a
        /// match it parses the template's settings into SettingsInfo and returns true.
        /// </summary>
        private static bool FindSteClient(ProjectItem item, string path, string projectName, string defaultNamespace, string edmxFileName)
        {
            // path ends with a directory separator, so "C:\M\" plus "Model.SteClient.tt" must
            // equal the item's FullPath exactly. A template in another folder fails this test.
            if (item.Name.ToUpper().EndsWith(".STECLIENT.TT") &&
                item.Properties.Item("FullPath").Value.ToString() == path + item.Properties.Item("FileName").Value)
            {
                using (FileStream fs = File.OpenRead(item.Properties.Item("FullPath").Value.ToString()))
                {
                    // The template has to name this EDMX file in its inputFile assignment.
                    // Otherwise a template for another model in the same folder would be taken.
                    if (CommonHelper.Seek(fs, "string inputFile = @\"" + edmxFileName + "\"") != -1)
                    {
                        // Every search starts by rewinding, so the outcome of each test does not
                        // depend on where the previous search left the stream.
                        fs.Seek(0, SeekOrigin.Begin);
                        bool isNoneWPF = CommonHelper.Seek(fs, "string codeForWPF = @\"None\"") != -1;
                        fs.Seek(0, SeekOrigin.Begin);
                        bool isWPF4 = CommonHelper.Seek(fs, "string codeForWPF = @\"WPF4\"") != -1;
                        fs.Seek(0, SeekOrigin.Begin);
                        bool isWPF45 = CommonHelper.Seek(fs, "string codeForWPF = @\"WPF4.5\"") != -1;
                        fs.Seek(0, SeekOrigin.Begin);
                        bool isNoneSL = CommonHelper.Seek(fs, "string codeForSilverlight = @\"None\"") != -1;
                        fs.Seek(0, SeekOrigin.Begin);
                        bool isSL4 = CommonHelper.Seek(fs, "string codeForSilverlight = @\"Silverlight4\"") != -1;
                        fs.Seek(0, SeekOrigin.Begin);
                        bool isSL5 = CommonHelper.Seek(fs, "string codeForSilverlight = @\"Silverlight5\"") != -1;

                        // Created here only on the first match. Later matches overwrite the fields
                        // of the same instance.
                        if (SettingsInfo == null)
                        {
                            SettingsInfo = new SettingsInfo();
                        }

                        // When both options read "None", none of these three branches runs and
                        // EditorOption keeps whatever value it held before.
                        if (!isNoneWPF && !isNoneSL)
                        {
                            SettingsInfo.EditorOption = SteSettingsEditorEnum.Both;
                        }
                        if (!isNoneWPF && isNoneSL)
                        {
                            SettingsInfo.EditorOption = SteSettingsEditorEnum.WPF;
                        }
                        if (isNoneWPF && !isNoneSL)
                        {
                            SettingsInfo.EditorOption = SteSettingsEditorEnum.Silverlight;
                        }

                        // WPF4 is tested before WPF4.5. A version that matches neither is stored
                        // as an empty string, and the Silverlight version is handled the same way.
                        if (isWPF4)
                        {
                            SettingsInfo.WPFVersion = "WPF4";
                        }
                        else if (isWPF45)
                        {
                            SettingsInfo.WPFVersion = "WPF4.5";
                        }
                        else
                        {
                            SettingsInfo.WPFVersion = string.Empty;
                        }

                        if (isSL4)
                        {
                            SettingsInfo.SilverlightVersion = "Silverlight4";
                        }
                        else if (isSL5)
                        {
                            SettingsInfo.SilverlightVersion = "Silverlight5";
                        }
                        else
                        {
                            SettingsInfo.SilverlightVersion = string.Empty;
                        }

                        SettingsInfo.ModelProjectName = projectName;
                        SettingsInfo.ModelProject = item.ContainingProject;
                        SettingsInfo.DefaultNamespace = defaultNamespace;
                        SettingsInfo.SteClientT4Name = item.Properties.Item("FullPath").Value.ToString();
                        // Both sibling template names come from a case-sensitive Replace on the
                        // full path. "C:\M\Model.SteClient.tt" gives "C:\M\Model.tt" and
                        // "C:\M\Model.Context.tt".
                        SettingsInfo.SteT4Name = item.Properties.Item("FullPath").Value.ToString().Replace("SteClient.tt", "tt");
                        SettingsInfo.SteContextT4Name = item.Properties.Item("FullPath").Value.ToString().Replace("SteClient.tt", "Context.tt");
                        return true;
                    }
                }
            }

            // No match at this item, so the search goes on into its children. An item with no
            // children returns false because Any on an empty sequence is false.
            return item.ProjectItems.Cast<ProjectItem>()
                                    .Any(pItem => FindSteClient(pItem, path, projectName, defaultNamespace, edmxFileName));
        }

        /// <summary>
        /// Looks up a project by name across the solution. Top-level entries of the container kind
        /// tested below are searched through their items; any other entry is matched directly by
        /// name.
        /// </summary>
        private static bool VerifyProject(DTE dte, ref string projectName, out Project project)
        {
            if (dte != null)
            {
                foreach (Project pj in dte.Solution.Projects)
                {
                    // Entries of this kind hold projects as child items rather than being
                    // matchable projects themselves, so they are searched recursively.
                    if (pj.Kind.Equals("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (ProjectItem pItem in pj.ProjectItems)
                        {
                            if (VerifyProject(pItem, projectName, out project))
                            {
                                return true;
                            }
                        }
                    }
                    else if (pj.Name == projectName)
                    {
                        // The first name match wins. Project names are compared with
                        // case-sensitive ordinal equality.
                        project = pj;
                        return true;
                    }
                }
            }

            // On a miss the stored project name is cleared, in the same way as the file and folder
            // checks.
            projectName = string.Empty;
            project = null;
            return false;
        }

        /// <summary>
        /// Nested counterpart of the lookup above. Inside a container, a project shows up as a
        /// ProjectItem whose Object is the Project.
        /// </summary>
        private static bool VerifyProject(ProjectItem projectItem, string projectName, out Project project)
        {
            if (projectItem.Kind.Equals("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}", StringComparison.OrdinalIgnoreCase))
            {
                foreach (ProjectItem pItem in projectItem.ProjectItems)
                {
                    if (VerifyProject(pItem, projectName, out project))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // The type test on Object keeps ordinary items that merely share the project's
                // name from matching.
                if (projectItem.Object is Project && projectItem.Name == projectName)
                {
                    project = (Project)(projectItem.Object);
                    return true;
                }
            }

            project = null;
            return false;
        }

        /// <summary>
        /// Searches the project's whole item tree for a file whose FullPath equals fileName. The
        /// name therefore has to be a full path, as FindSteClient stores it.
        /// </summary>
        private static bool VerifyPhysicalFile(Project project, ref string fileName, out ProjectItem fileItem)
        {
            if (project != null)
            {
                foreach (ProjectItem pItem in project.ProjectItems)
                {
                    if (VerifyPhysicalFile(pItem, fileName, out fileItem))
                    {
                        return true;
                    }
                }
            }

            fileName = string.Empty;
            fileItem = null;
            return false;
        }

        private static bool VerifyPhysicalFile(ProjectItem item, string fileName, out ProjectItem fileItem)
        {
            // Both the full path and the file item kind must match. This keeps a folder whose
            // FullPath equals the name from being returned.
            if (item.Properties.Item("FullPath").Value.ToString() == fileName && item.Kind == "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}")
            {
                fileItem = item;
                return true;
            }
            else
            {
                foreach (ProjectItem pItem in item.ProjectItems)
                {
                    if (VerifyPhysicalFile(pItem, fileName, out fileItem))
                    {
                        return true;
                    }
                }

                fileItem = null;
                return false;
            }
        }

        /// <summary>
        /// Matches by path relative to the project folder, computed the same way as the Name values
        /// in UpdatePhysicalFolderList. A folder's children are searched only when the folder
        /// itself does not match.
        /// </summary>
        private static bool VerifyPhysicalFolder(ProjectItem item, string folderName, out ProjectItem folderItem, string absolutePath)
        {
            if (CommonHelper.RelativePath(absolutePath, item.get_FileNames(0)) == folderName && item.Kind == "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}")
            {
                folderItem = item;
                return true;
            }
            else
            {
                foreach (ProjectItem pItem in item.ProjectItems)
                {
                    if (VerifyPhysicalFolder(pItem, folderName, out folderItem, absolutePath))
                    {
                        return true;
                    }
                }

                folderItem = null;
                return false;
            }
        }

        /// <summary>
        /// Update SettingsInfo.ProjectListWPF.
        /// </summary>
        /// <param name="dte">dte</param>
        private static void UpdateProjectListWPF(DTE dte)
        {
            // The list is replaced before the walk, so projects from earlier calls do not remain.
            // A null dte leaves the list empty.
            SettingsInfo.ProjectListWPF = new List<ProjectInfo>();

            if (dte != null)
            {
                foreach (Project pj in dte.Solution.Projects)
                {
                    // Projects inside containers are collected through the nested overload. Only
                    // top-level projects that pass IsCSharpWPFProject are added directly.
                    if (pj.Kind.Equals("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (ProjectItem pItem in pj.ProjectItems)
                        {
                            UpdateProjectListWPF(pItem);
                        }
                    }
                    else if (IsCSharpWPFProject(pj))
                    {
                        ProjectInfo item = new ProjectInfo { Name = pj.Name, Project = pj };
                        SettingsInfo.ProjectListWPF.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Update SettingsInfo.ProjectListWPF.
        /// </summary>
        /// <param name="projectItem">projectItem</param>
        private static void UpdateProjectListWPF(ProjectItem projectItem)
        {
            // Recurses through nested containers to any depth, so projects in sub-containers are
            // listed too.
            if (projectItem.Kind.Equals("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}", StringComparison.OrdinalIgnoreCase))
            {
                foreach (ProjectItem pItem in projectItem.ProjectItems)
                {
                    UpdateProjectListWPF(pItem);
                }
            }
            else if (projectItem.Object is Project)
            {
                Project pj = (Project)(projectItem.Object);
                ProjectInfo item = new ProjectInfo { Name = pj.Name, Project = pj };
                // The model project itself is never listed, because IsCSharpWPFProject excludes it.
                if (IsCSharpWPFProject(pj))
                {
                    SettingsInfo.ProjectListWPF.Add(item);
                }
            }
        }

        /// <summary>
        /// Update SettingsInfo.ProjectListSL.
        /// </summary>
        /// <param name="dte">dte</param>
        private static void UpdateProjectListSL(DTE dte)
        {
            // Same walk as UpdateProjectListWPF, filling ProjectListSL with projects that pass
            // IsCSharpSilverlightProject.
            SettingsInfo.ProjectListSL = new List<ProjectInfo>();

            if (dte != null)
            {
                foreach (Project pj in dte.Solution.Projects)
                {
                    if (pj.Kind.Equals("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (ProjectItem pItem in pj.ProjectItems)
                        {
                            UpdateProjectListSL(pItem);
                        }
                    }
                    else if (IsCSharpSilverlightProject(pj))
                    {
                        ProjectInfo item = new ProjectInfo { Name = pj.Name, Project = pj };
                        SettingsInfo.ProjectListSL.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Update SettingsInfo.ProjectListSl.
        /// </summary>
        /// <param name="projectItem">projectItenm</param>
        private static void UpdateProjectListSL(ProjectItem projectItem)
        {
            // Nested counterpart for Silverlight. Items whose Object is not a Project are skipped.
            if (projectItem.Kind.Equals("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}", StringComparison.OrdinalIgnoreCase))
            {
                foreach (ProjectItem pItem in projectItem.ProjectItems)
                {
                    UpdateProjectListSL(pItem);
                }
            }
            else if (projectItem.Object is Project)
            {
                Project project = (Project)(projectItem.Object);
                ProjectInfo info = new ProjectInfo() { Name = project.Name, Project = project };
                if (IsCSharpSilverlightProject(project))
                {
                    SettingsInfo.ProjectListSL.Add(info);
                }
            }
        }

        /// <summary>
        /// Recurses into every child, files included, because items can be nested under files. Only
        /// items of the folder kind are recorded.
        /// </summary>
        private static void UpdatePhysicalFolderList(ProjectItem item, ref List<ProjectItemInfo> folderList, string absolutePath)
        {
            // The public overload already supplies a list, so this only matters when a caller
            // passes null.
            if (folderList == null)
            {
                folderList = new List<ProjectItemInfo>();
            }

            if (item.Kind == "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}")
            {
                // The name is the folder path relative to the project directory, which is the form
                // VerifyPhysicalFolder compares against.
                string name = CommonHelper.RelativePath(absolutePath, item.get_FileNames(0));
                ProjectItemInfo info = new ProjectItemInfo() { Name = name, ProjectItem = item };
                folderList.Add(info);
            }
            foreach (ProjectItem pItem in item.ProjectItems)
            {
                UpdatePhysicalFolderList(pItem, ref folderList, absolutePath);
            }
        }

        private static bool IsCSharpWPFProject(Project project)
        {
            // The model project is left out by reference equality against
            // SettingsInfo.ModelProject, so that field has to be set before the lists are built.
            if (project == SettingsInfo.ModelProject)
            {
                return false;         // exclude ModelProject
            }

            string projectTypeGuids = GetProjectTypeGuid(project);
            // Counts the semicolon-separated type GUIDs. An empty string still splits into one
            // element, but it contains neither constant, so it yields false.
            int counter = projectTypeGuids.Split(';').Count();

            // f# wpf project should be excluded
            return (counter == 1 && projectTypeGuids.IndexOf(Constants.VsWindowsCSharp, StringComparison.OrdinalIgnoreCase) >= 0) ||   // regular wpf project
                   (counter == 2 && projectTypeGuids.IndexOf(Constants.VsWindowsCSharp, StringComparison.OrdinalIgnoreCase) >= 0 && projectTypeGuids.IndexOf(Constants.VsWpf, StringComparison.OrdinalIgnoreCase) >= 0);           // portable wpf project
        }

        private static bool IsCSharpSilverlightProject(Project project)
        {
            if (project == SettingsInfo.ModelProject)
            {
                return false;
            }

            string projectTypeGuids = GetProjectTypeGuid(project);
            int counter = projectTypeGuids.Split(';').Count();

            // Only a project with exactly two type GUIDs, the C# one plus the Silverlight one,
            // qualifies. Any extra flavour GUID makes the count three and excludes the project.
            return (counter == 2 && projectTypeGuids.IndexOf(Constants.VsWindowsCSharp, StringComparison.OrdinalIgnoreCase) >= 0 && projectTypeGuids.IndexOf(Constants.VsSilverlight, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Return combination of project type guids. e.g. {A1591282-1198-4647-A2B1-27E5FF5F6F3B};{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}
        /// </summary>
        /// <param name="project">project</param>
        /// <returns>combination of project type guids</returns>
        private static string GetProjectTypeGuid(Project project)
        {
            // Returns an empty string when the project is null, when the hierarchy lookup fails,
            // or when the fallback path throws.
            string projectTypeGuids = string.Empty;

            if (project != null)
            {
                IVsHierarchy hierarchy;
                // The solution service is obtained from the DTE object through its COM service
                // provider, using GetService below.
                IVsSolution service = (IVsSolution)GetService(project.DTE, typeof(IVsSolution));
                int hr = service.GetProjectOfUniqueName(project.UniqueName, out hierarchy);
                // An HRESULT of zero is S_OK. Any other result leaves the string empty.
                if (hr == 0)
                {
                    // Projects that aggregate flavours report all their type GUIDs as one
                    // semicolon-separated string, as in the example in the summary.
                    IVsAggregatableProject aggregatableProject = hierarchy as IVsAggregatableProject;
                    if (aggregatableProject != null)
                    {
                        aggregatableProject.GetAggregateProjectTypeGuids(out projectTypeGuids);
                    }
                    else
                    {
                        try
                        {
                            Guid tempGuid;
                            // The fallback builds the project file path by joining the FullPath
                            // and FileName properties, and then reads the file directly.
                            string pFileFullPath = project.Properties.Item("FullPath").Value
                                                 + project.Properties.Item("FileName").Value.ToString();
                            hr = service.GetProjectTypeGuid(0, pFileFullPath, out tempGuid);
                            if (hr == 0)
                            {
                                // Guid.ToString gives the hyphenated form without braces, and it
                                // is upper-cased here. The file text is then searched for the
                                // Silverlight and WPF GUIDs in both letter cases.
                                projectTypeGuids = tempGuid.ToString().ToUpperInvariant();
                                using (System.IO.FileStream fs = System.IO.File.OpenRead(pFileFullPath))
                                {
                                    // Seek puts the stream back after a miss, so each later
                                    // search starts from the beginning of the file again.
                                    if (CommonHelper.Seek(fs, Constants.VsSilverlight.ToUpperInvariant()) != -1 || CommonHelper.Seek(fs, Constants.VsSilverlight.ToLowerInvariant()) != -1)
                                    {
                                        // The found flavour GUID is placed in front, separated by
                                        // a semicolon. The result then has the two-entry shape
                                        // that the Is...Project checks count.
                                        projectTypeGuids = Constants.VsSilverlight.ToUpperInvariant() + ";" + projectTypeGuids;
                                    }
                                    else if (CommonHelper.Seek(fs, Constants.VsWpf.ToUpperInvariant()) != -1 || CommonHelper.Seek(fs, Constants.VsWpf.ToLowerInvariant()) != -1)
                                    {
                                        projectTypeGuids = Constants.VsWpf.ToUpperInvariant() + ";" + projectTypeGuids;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // Any failure in the fallback, such as an unreadable project file, is
                            // swallowed and reported only as an empty result.
                            projectTypeGuids = string.Empty;
                        }
                    }
                }
            }

            return projectTypeGuids;
        }

        /// <summary>
        /// Return the requested service by calling the QueryService method of the SID_SVsServiceProvider service. 
        /// </summary>
        private static object GetService(object serviceProvider, Type type)
        {
            // Uses the interface type's GUID both as the service id and as the requested interface
            // id.
            return GetService(serviceProvider, type.GUID);
        }

        /// <summary>
        /// Return the requested service by calling the QueryService method of the SID_SVsServiceProvider service. 
        /// </summary>
        private static object GetService(object serviceProviderObject, Guid guid)
        {
            object result = null;
            IntPtr pointer;
            Guid SIDSVsServiceProvider = guid;
            Guid riid = SIDSVsServiceProvider;
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = ((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)serviceProviderObject);
            // QueryService returns a raw interface pointer that carries its own COM reference.
            int hr = serviceProvider.QueryService(ref SIDSVsServiceProvider, ref riid, out pointer);
            if (hr != 0)
            {
                // A failing HRESULT is turned into the matching .NET exception, so callers get an
                // exception rather than a null.
                Marshal.ThrowExceptionForHR(hr);
            }
            else if (!pointer.Equals(IntPtr.Zero))
            {
                // GetObjectForIUnknown wraps the pointer in a runtime-callable wrapper that holds
                // its own reference. Releasing the pointer then drops the extra reference from
                // QueryService.
                result = Marshal.GetObjectForIUnknown(pointer);
                Marshal.Release(pointer);
            }

            return result;
        }

        #endregion
    }
}
