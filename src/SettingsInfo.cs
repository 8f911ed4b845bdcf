/*
 * Carries the working state for the settings dialog as public fields with no logic of their own.
 * For each folder or project setting it keeps the stored name, an EnvDTE object and a list of
 * candidates side by side. SteSettingsEditor.EditValue fills only the names, the two enabled flags
 * and ResourceNamespace. After OK it reads them back along with EditorOption. Any field not
 * assigned keeps its default: null, false or the enum's zero value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SelfTrackingEntityGenerator.EFExtension
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class SettingsInfo
    {
        public SettingsInfo()
        {
        }

        public bool Initialized;

        /// <summary>
        /// EditValue uses this to decide which platform blocks are copied back into the returned
        /// settings: WPF, Silverlight or both.
        /// </summary>
        public SteSettingsEditorEnum EditorOption;

        public string WPFVersion;
        public string SilverlightVersion;

        public string ModelProjectName;
        public global::EnvDTE.Project ModelProject;

        public string DefaultNamespace;
        public string ResourceNamespace;

        public string SteClientT4Name;
        public global::EnvDTE.ProjectItem SteClientT4Item;

        public string SteT4Name;
        public global::EnvDTE.ProjectItem SteT4Item;

        public string SteContextT4Name;
        public global::EnvDTE.ProjectItem SteContextT4Item;

        /// <summary>
        /// Set from the stored text: true unless that text is exactly "False".
        /// </summary>
        public bool ValidationFilesFolderEnabled;
        public string ValidationFilesFolderName;
        public global::EnvDTE.ProjectItem ValidationFilesFolderItem;
        public List<ProjectItemInfo> ValidationFilesFolderList;

        public bool ResourceFilesFolderEnabled;
        public string ResourceFilesFolderName;
        public global::EnvDTE.ProjectItem ResourceFilesFolderItem;
        public List<ProjectItemInfo> ResourceFilesFolderList;

        /// <summary>
        /// Each name, EnvDTE object and candidate list forms one group, repeated for the project
        /// and each folder on both platforms.
        /// </summary>
        public string ProjectNameWPF;
        public global::EnvDTE.Project ProjectWPF;
        public List<ProjectInfo> ProjectListWPF;

        public string ModelClassFolderNameWPF;
        public global::EnvDTE.ProjectItem ModelClassFolderItemWPF;
        public List<ProjectItemInfo> ModelClassFolderListWPF;

        public string ValidationFilesFolderNameWPF;
        public global::EnvDTE.ProjectItem ValidationFilesFolderItemWPF;
        public List<ProjectItemInfo> ValidationFilesFolderListWPF;

        public string ResourceFilesFolderNameWPF;
        public global::EnvDTE.ProjectItem ResourceFilesFolderItemWPF;
        public List<ProjectItemInfo> ResourceFilesFolderListWPF;

        public string ProjectNameSL;
        public global::EnvDTE.Project ProjectSL;
        public List<ProjectInfo> ProjectListSL;

        public string ModelClassFolderNameSL;
        public global::EnvDTE.ProjectItem ModelClassFolderItemSL;
        public List<ProjectItemInfo> ModelClassFolderListSL;

        public string ValidationFilesFolderNameSL;
        public global::EnvDTE.ProjectItem ValidationFilesFolderItemSL;
        public List<ProjectItemInfo> ValidationFilesFolderListSL;

        public string ResourceFilesFolderNameSL;
        public global::EnvDTE.ProjectItem ResourceFilesFolderItemSL;
        public List<ProjectItemInfo> ResourceFilesFolderListSL;
    }
}
