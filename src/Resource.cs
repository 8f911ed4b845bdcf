/*
 * Collects the resource files of the active document's project. Every project item is walked depth
 * first, children before the item itself. For each .resx item whose single child is a generated
 * designer file, the file's project-relative path, the first class in that designer's code model
 * and the names of its string properties are recorded and appended to the static ResourceInfo
 * list.
 */
using System;
using System.Linq;
using EnvDTE;
using System.IO;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class Resource
    {
        /// <summary>
        /// Shared static list; it must be assigned before PopulateResourceFileList runs, since
        /// FindResx adds to it.
        /// </summary>
        public static ResourceInfo ResourceInfo;

        public static void PopulateResourceFileList(EnvDTE.DTE dte)
        {
            Project project = dte.ActiveDocument.ProjectItem.ContainingProject;
            string projectPath = Path.GetDirectoryName(project.FullName);
            foreach (ProjectItem item in project.ProjectItems)
                FindResx(item, projectPath);
        }

        private static void FindResx(ProjectItem item, string absolutePath)
        {
            foreach (ProjectItem children in item.ProjectItems)
                FindResx(children, absolutePath);

            // ToUpper makes the extension check case-insensitive; a .resx item with no generated
            // file, or with more than one child item, is skipped.
            if (item.Name.ToUpper().EndsWith(".RESX") && item.ProjectItems.Count == 1)
                foreach (ProjectItem designer in item.ProjectItems)
                    if (designer.Name.Contains(".Designer.") && designer.FileCodeModel != null && designer.FileCodeModel.CodeElements.Count > 0)
                    {
                        ResourceFileInfo resourceFile = new ResourceFileInfo();
                        // For a project at C:\P and a file at C:\P\Res\Strings.resx the shared
                        // root ends at P, so no ..\ is added and the result is Res\Strings.resx;
                        // RelativePath throws if the two paths share no first segment.
                        resourceFile.ResourceFileName = CommonHelper.RelativePath(absolutePath, item.get_FileNames(0));
                        CodeElement classElement = FindElementClass(designer.FileCodeModel.CodeElements);
                        if (classElement != null)
                        {
                            resourceFile.ResourceClassName = classElement.FullName;
                            foreach (CodeElement element in classElement.Children)
                                if (element.Kind == vsCMElement.vsCMElementProperty)
                                {
                                    CodeProperty property = element as CodeProperty;
                                    if (property != null && property.Type.AsString == "string")
                                    {
                                        resourceFile.ResourceNameList.Add(element.Name);
                                    }
                                }
                            ResourceInfo.ResourceFileList.Add(resourceFile);

                        }
                    }
        }

        /// <summary>
        /// Searches depth first and returns the first class it meets, so a class declared inside a
        /// namespace is reached through that namespace's children; if there are several classes,
        /// only the first is used.
        /// </summary>
        private static CodeElement FindElementClass(CodeElements codeElements)
        {
            if (codeElements == null)
                return null;
            foreach (CodeElement element in codeElements)
                if (element.Kind == vsCMElement.vsCMElementClass)
                {
                    return element;
                }
                else
                {
                    CodeElement result = FindElementClass(element.Children);
                    if (result != null)
                        return result;
                }
            return null;
        }
    }


}
