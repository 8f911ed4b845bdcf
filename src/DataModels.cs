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
}
