// Stand-in for Visual Studio: a C# project (EnvDTE.Project, VSLangProj.VSProject) over an old-style
// .csproj. Every change is written back to the .csproj at once, as Visual Studio does on save.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EnvDTE;
using VSLangProj;

namespace EntityDesignerHost
{
    public class VsProject : Automation
    {
        public const string CSharpKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        private static readonly string[] ItemTypes = { "Compile", "None", "Content", "EmbeddedResource", "EntityDeploy", "Folder" };

        public readonly VsSolution Solution;
        public readonly string Name;
        public readonly string UniqueName;
        /// <summary>
        /// The project's folder, native, without a trailing separator.
        /// </summary>
        public readonly string Folder;
        public readonly string FileName;
        public readonly XDocument Xml;
        public readonly XNamespace Ns;
        public readonly VsProjectItems Items;

        public VsProject(VsSolution solution, string name, string solutionFolder, string uniqueName)
        {
            Solution = solution;
            Name = name;
            UniqueName = uniqueName;
            string path = VsSolution.ToNative(solutionFolder + "/" + uniqueName);
            Folder = System.IO.Path.GetDirectoryName(path);
            FileName = System.IO.Path.GetFileName(path);
            Xml = XDocument.Load(path);
            Ns = Xml.Root.Name.Namespace;
            Items = new VsProjectItems(this, null);

            List<XElement> elements = Xml.Root.Elements(Ns + "ItemGroup").Elements()
                                         .Where(n => ItemTypes.Contains(n.Name.LocalName) && n.Attribute("Include") != null).ToList();
            // Files others depend on come first, so their dependents find them.
            foreach (XElement element in elements.Where(n => n.Element(Ns + "DependentUpon") == null)
                                                 .Concat(elements.Where(n => n.Element(Ns + "DependentUpon") != null)))
            {
                string include = element.Attribute("Include").Value;
                string link = (string)element.Element(Ns + "Link");
                string[] segments = (link ?? include).TrimEnd('\\').Split('\\');
                VsProjectItems folder = Items.GetFolder(segments.Take(segments.Length - 1));
                string dependentUpon = (string)element.Element(Ns + "DependentUpon");
                if (element.Name.LocalName == "Folder")
                {
                    Items.GetFolder(segments).Owner.Element = element;
                }
                else if (dependentUpon != null)
                {
                    VsProjectItems dependents = folder.Find(dependentUpon).Children;
                    dependents.Attach(new VsProjectItem(dependents, segments.Last(), false, element));
                }
                else
                {
                    folder.Attach(new VsProjectItem(folder, segments.Last(), false, element));
                }
            }
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(Project), typeof(VSProject) }; }
        }

        public string FullName
        {
            get { return Folder + "\\" + FileName; }
        }

        public string Kind
        {
            get { return CSharpKind; }
        }

        public DTE DTE
        {
            get { return Solution.Dte.As<DTE>(); }
        }

        public object Object
        {
            get { return As<VSProject>(); }
        }

        public ProjectItems ProjectItems
        {
            get { return Items.As<ProjectItems>(); }
        }

        public Properties Properties
        {
            get
            {
                return new VsProperties().Add("DefaultNamespace", () => GetProperty("RootNamespace"), null)
                                         .Add("FullPath", () => Folder + "\\", null)
                                         .Add("FileName", () => FileName, null)
                                         .As<Properties>();
            }
        }

        /// <summary>
        /// One configuration for each PropertyGroup with a condition.
        /// </summary>
        public ConfigurationManager ConfigurationManager
        {
            get
            {
                return new VsList(Xml.Root.Elements(Ns + "PropertyGroup").Where(n => n.Attribute("Condition") != null)
                                     .Select(n => (object)new VsConfiguration(this, n).As<Configuration>()),
                                  typeof(ConfigurationManager)).As<ConfigurationManager>();
            }
        }

        public References References
        {
            get { return new VsReferences(this).As<References>(); }
        }

        public string GetProperty(string name)
        {
            return Xml.Root.Elements(Ns + "PropertyGroup").Elements(Ns + name).Select(n => n.Value).FirstOrDefault();
        }

        /// <summary>
        /// Adds an item element to the first ItemGroup that holds items of the same type, or to a new one.
        /// </summary>
        public void AddElement(XElement element)
        {
            XElement group = Xml.Root.Elements(Ns + "ItemGroup").FirstOrDefault(n => n.Elements(element.Name).Any());
            if (group == null)
            {
                group = new XElement(Ns + "ItemGroup");
                Xml.Root.Add(group);
            }
            group.Add(element);
        }

        public void Save()
        {
            Xml.Save(Folder + "/" + FileName);
        }
    }

    /// <summary>
    /// A folder's contents (or the project's top level), or the files that depend on a file.
    /// </summary>
    public class VsProjectItems : Automation
    {
        public readonly VsProject Project;
        /// <summary>
        /// The folder or file that holds these items; null for the project's top level.
        /// </summary>
        public readonly VsProjectItem Owner;
        public readonly List<VsProjectItem> List = new List<VsProjectItem>();

        public VsProjectItems(VsProject project, VsProjectItem owner)
        {
            Project = project;
            Owner = owner;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(ProjectItems) }; }
        }

        /// <summary>
        /// The path of the folder that these items sit in, relative to the project, with a trailing
        /// backslash ("" at the top level).
        /// </summary>
        public string FolderPath
        {
            get { return Owner == null ? string.Empty : Owner.IsFolder ? Owner.Path + "\\" : Owner.Collection.FolderPath; }
        }

        public string FolderFullPath
        {
            get { return Project.Folder + "\\" + FolderPath; }
        }

        public int Count
        {
            get { return List.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return List.Select(n => n.As<ProjectItem>()).ToList().GetEnumerator();
        }

        public VsProjectItem Find(string name)
        {
            return List.FirstOrDefault(n => n.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public VsProjectItem Attach(VsProjectItem item)
        {
            List.Add(item);
            return item;
        }

        /// <summary>
        /// The folder below this one with the given path, made in the tree (not on disk) if missing.
        /// </summary>
        public VsProjectItems GetFolder(IEnumerable<string> segments)
        {
            VsProjectItems folder = this;
            foreach (string segment in segments)
            {
                folder = (folder.Find(segment) ?? folder.Attach(new VsProjectItem(folder, segment, true, null))).Children;
            }
            return folder;
        }

        public ProjectItem AddFolder(string Name, string Kind)
        {
            Directory.CreateDirectory(VsSolution.ToNative(FolderFullPath + Name));
            VsProjectItem folder = GetFolder(Name.Split('\\')).Owner;
            if (folder.Element == null)
            {
                folder.Element = new XElement(Project.Ns + "Folder", new XAttribute("Include", FolderPath + Name + "\\"));
                Project.AddElement(folder.Element);
                Project.Save();
            }
            return folder.As<ProjectItem>();
        }

        /// <summary>
        /// Adds a file; one outside the project's folder comes in as a link. Added to a file's
        /// items, it becomes a file that depends on that file.
        /// </summary>
        public ProjectItem AddFromFile(string FileName)
        {
            string native = VsSolution.ToNative(FileName);
            string name = System.IO.Path.GetFileName(native);
            string extension = System.IO.Path.GetExtension(name).ToLowerInvariant();
            var element = new XElement(Project.Ns + (extension == ".cs" ? "Compile" : extension == ".resx" ? "EmbeddedResource" : "None"));
            if (native.StartsWith(Project.Folder + "/"))
            {
                element.Add(new XAttribute("Include", native.Substring(Project.Folder.Length + 1).Replace('/', '\\')));
            }
            else
            {
                element.Add(new XAttribute("Include", RelativePath(Project.Folder, native)),
                            new XElement(Project.Ns + "Link", FolderPath + name));
            }
            if (Owner != null && !Owner.IsFolder)
            {
                element.Add(new XElement(Project.Ns + "DependentUpon", Owner.Name));
            }
            Project.AddElement(element);
            Project.Save();
            return Attach(new VsProjectItem(this, name, false, element)).As<ProjectItem>();
        }

        private static string RelativePath(string folder, string path)
        {
            string[] from = folder.Split('/');
            string[] to = path.Split('/');
            int common = 0;
            while (common < from.Length && common < to.Length && from[common] == to[common])
            {
                common++;
            }
            return string.Concat(Enumerable.Repeat("..\\", from.Length - common)) + string.Join("\\", to.Skip(common));
        }
    }

    public class VsProjectItem : Automation
    {
        public const string FileKind = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";
        public const string FolderKind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}";

        public readonly VsProjectItems Collection;
        public readonly VsProjectItems Children;
        public readonly bool IsFolder;
        public readonly string Name;
        /// <summary>
        /// The item's element in the .csproj; null for a folder that only its files imply.
        /// </summary>
        public XElement Element;

        public VsProjectItem(VsProjectItems collection, string name, bool isFolder, XElement element)
        {
            Collection = collection;
            Name = name;
            IsFolder = isFolder;
            Element = element;
            Children = new VsProjectItems(collection.Project, this);
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(ProjectItem), typeof(VSProjectItem) }; }
        }

        /// <summary>
        /// The path relative to the project, as the project shows it.
        /// </summary>
        public string Path
        {
            get { return Collection.FolderPath + Name; }
        }

        public bool IsLink
        {
            get { return Element != null && Element.Element(Collection.Project.Ns + "Link") != null; }
        }

        /// <summary>
        /// A folder's path ends with a backslash; a link gives the full path of the file it links.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (IsFolder)
                {
                    return Collection.FolderFullPath + Name + "\\";
                }
                if (IsLink)
                {
                    VsProject project = Collection.Project;
                    return project.Solution.FormatPath(VsSolution.ToNative(project.Folder + "/" + Element.Attribute("Include").Value));
                }
                return Collection.FolderFullPath + Name;
            }
        }

        public string Kind
        {
            get { return IsFolder ? FolderKind : FileKind; }
        }

        /// <summary>
        /// On Windows every path shares its drive with the project's folder. Here a linked file
        /// outside that folder would share nothing with it, so a link gives its place in the
        /// project instead.
        /// </summary>
        public string get_FileNames(short index)
        {
            return IsLink ? Collection.FolderFullPath + Name : FullPath;
        }

        public ProjectItems ProjectItems
        {
            get { return Children.As<ProjectItems>(); }
        }

        public Project ContainingProject
        {
            get { return Collection.Project.As<Project>(); }
        }

        public object Object
        {
            get { return As<VSProjectItem>(); }
        }

        public Properties Properties
        {
            get
            {
                return new VsProperties().Add("FullPath", () => FullPath, null)
                                         .Add("FileName", () => Name, null)
                                         .Add("IsLink", () => IsLink ? "True" : "False", null)
                                         .Add("CustomTool", () => GetMetadata("Generator"), value => SetMetadata("Generator", value))
                                         .Add("CustomToolNamespace", () => GetMetadata("CustomToolNamespace"), value => SetMetadata("CustomToolNamespace", value))
                                         .As<Properties>();
            }
        }

        /// <summary>
        /// The code model of a C# file, read from the file as it is.
        /// </summary>
        public FileCodeModel FileCodeModel
        {
            get { return Name.EndsWith(".cs", StringComparison.OrdinalIgnoreCase) ? new VsFileCodeModel(VsSolution.ToNative(FullPath)).As<FileCodeModel>() : null; }
        }

        /// <summary>
        /// Takes the item, and what depends on it or sits in it, out of the project.
        /// </summary>
        public void Delete()
        {
            RemoveElements();
            Collection.List.Remove(this);
            Collection.Project.Save();
        }

        /// <summary>
        /// The custom tools (T4, the ResX generator) are Visual Studio's; the files stay as they are.
        /// </summary>
        public void RunCustomTool()
        {
        }

        private void RemoveElements()
        {
            if (Element != null)
            {
                Element.Remove();
            }
            foreach (VsProjectItem child in Children.List)
            {
                child.RemoveElements();
            }
        }

        private string GetMetadata(string name)
        {
            return Element == null ? string.Empty : (string)Element.Element(Collection.Project.Ns + name) ?? string.Empty;
        }

        private void SetMetadata(string name, object value)
        {
            XElement metadata = Element.Element(Collection.Project.Ns + name);
            if (metadata == null)
            {
                Element.Add(new XElement(Collection.Project.Ns + name, value));
            }
            else
            {
                metadata.Value = value.ToString();
            }
            Collection.Project.Save();
        }
    }

    public class VsReferences : Automation
    {
        private readonly VsProject _project;

        public VsReferences(VsProject project)
        {
            _project = project;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(References) }; }
        }

        public Reference Add(string bstrPath)
        {
            if (!_project.Xml.Root.Elements(_project.Ns + "ItemGroup").Elements(_project.Ns + "Reference")
                         .Any(n => (string)n.Attribute("Include") == bstrPath))
            {
                _project.AddElement(new XElement(_project.Ns + "Reference", new XAttribute("Include", bstrPath)));
                _project.Save();
            }
            return null;
        }
    }

    /// <summary>
    /// A configuration's PropertyGroup; only DefineConstants is read and written.
    /// </summary>
    public class VsConfiguration : Automation
    {
        private readonly VsProject _project;
        private readonly XElement _group;

        public VsConfiguration(VsProject project, XElement group)
        {
            _project = project;
            _group = group;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(Configuration) }; }
        }

        public Properties Properties
        {
            get { return new VsProperties().Add("DefineConstants", GetDefineConstants, SetDefineConstants).As<Properties>(); }
        }

        private object GetDefineConstants()
        {
            return (string)_group.Element(_project.Ns + "DefineConstants") ?? string.Empty;
        }

        private void SetDefineConstants(object value)
        {
            _group.SetElementValue(_project.Ns + "DefineConstants", value);
            _project.Save();
        }
    }
}
