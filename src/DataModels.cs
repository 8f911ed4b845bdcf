namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// Pairs a display name with the EnvDTE project it stands for.
    /// </summary>
    public class ProjectInfo
    {
        public string Name;
        public EnvDTE.Project Project;
       
    }
    /// <summary>
    /// Pairs a display name with an EnvDTE project item.
    /// </summary>
    public class ProjectItemInfo
    {
        public string Name;
        public EnvDTE.ProjectItem ProjectItem;
    }
    /// <summary>
    /// The resource files found in the model project.
    /// </summary>
    public class ResourceInfo
    {
        public System.Collections.Generic.List<ResourceFileInfo> ResourceFileList = new System.Collections.Generic.List<ResourceFileInfo>();
    }
    /// <summary>
    /// A resource file, the class generated for it and its string resource names.
    /// </summary>
    public class ResourceFileInfo
    {
        public string ResourceFileName;
        public string ResourceClassName;
        public System.Collections.Generic.List<string> ResourceNameList = new System.Collections.Generic.List<string>();
    }
}
