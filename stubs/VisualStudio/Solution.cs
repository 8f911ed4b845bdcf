// Stand-in for Visual Studio: the DTE, the solution (also the IVsSolution service) and the active
// document, over a .sln file on disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;

namespace EntityDesignerHost
{
    public class VsDte : Automation
    {
        public readonly VsSolution SolutionModel;
        public VsDocument Document;

        public VsDte(string solutionPath)
        {
            SolutionModel = new VsSolution(this, solutionPath);
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(DTE), typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider) }; }
        }

        public Document ActiveDocument
        {
            get { return Document == null ? null : Document.As<Document>(); }
        }

        public Solution Solution
        {
            get { return SolutionModel.As<Solution>(); }
        }

        /// <summary>
        /// Hands out the IVsSolution service as an IUnknown pointer, as Visual Studio does.
        /// </summary>
        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            // This stub serves only IVsSolution and returns a failure code for any other service,
            // whereas Visual Studio hands out many services through this provider.
            if (guidService == typeof(IVsSolution).GUID)
            {
                ppvObject = Marshal.GetIUnknownForObject(SolutionModel.As<IVsSolution>());
                return 0;
            }
            ppvObject = IntPtr.Zero;
            return unchecked((int)0x80004002);
        }
    }

    public class VsSolution : Automation
    {
        public readonly VsDte Dte;
        public readonly List<VsProject> ProjectList = new List<VsProject>();

        /// <summary>
        /// Reads the projects that the .sln names in its Project(...) lines.
        /// </summary>
        public VsSolution(VsDte dte, string solutionPath)
        {
            Dte = dte;
            string folder = Path.GetDirectoryName(Path.GetFullPath(solutionPath));
            // Only project lines whose path ends in .csproj are read, so other project kinds that
            // Visual Studio would load from the .sln are not in ProjectList.
            var projectLine = new Regex("^Project\\(\"[^\"]*\"\\)\\s*=\\s*\"([^\"]*)\",\\s*\"([^\"]*\\.csproj)\"");
            foreach (string line in File.ReadAllLines(solutionPath))
            {
                Match match = projectLine.Match(line);
                if (match.Success)
                {
                    ProjectList.Add(new VsProject(this, match.Groups[1].Value, folder, match.Groups[2].Value));
                }
            }
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(Solution), typeof(IVsSolution) }; }
        }

        public Projects Projects
        {
            get { return new VsList(ProjectList.Select(n => (object)n.As<Project>()), typeof(Projects)).As<Projects>(); }
        }

        public int GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy)
        {
            VsProject project = ProjectList.FirstOrDefault(n => n.UniqueName == pszUniqueName);
            ppHierarchy = project == null ? null : new VsHierarchy(project).As<IVsHierarchy>();
            return project == null ? unchecked((int)0x80004005) : 0;
        }

        /// <summary>
        /// Writes a native path in the form Visual Studio gives: a project's own folder as it is,
        /// everything below it joined with backslashes.
        /// </summary>
        public string FormatPath(string nativePath)
        {
            foreach (VsProject project in ProjectList)
            {
                if (nativePath.StartsWith(project.Folder + "/"))
                {
                    return project.Folder + "\\" + nativePath.Substring(project.Folder.Length + 1).Replace('/', '\\');
                }
            }
            return nativePath;
        }

        public static string ToNative(string path)
        {
            return Path.GetFullPath(path.Replace('\\', '/'));
        }
    }

    public class VsDocument : Automation
    {
        private readonly VsProjectItem _item;

        public VsDocument(VsProjectItem item)
        {
            _item = item;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(Document) }; }
        }

        public string Name
        {
            get { return _item.Name; }
        }

        /// <summary>
        /// The document's folder, ending with a backslash.
        /// </summary>
        public string Path
        {
            get { return _item.Collection.FolderFullPath; }
        }

        public ProjectItem ProjectItem
        {
            get { return _item.As<ProjectItem>(); }
        }
    }

    /// <summary>
    /// The project type GUIDs of a project, for Settings.GetProjectTypeGuid.
    /// </summary>
    public class VsHierarchy : Automation
    {
        private readonly VsProject _project;

        public VsHierarchy(VsProject project)
        {
            _project = project;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(IVsHierarchy), typeof(IVsAggregatableProject) }; }
        }

        public int GetAggregateProjectTypeGuids(out string pbstrProjTypeGuids)
        {
            string guids = _project.GetProperty("ProjectTypeGuids");
            pbstrProjTypeGuids = string.IsNullOrEmpty(guids) ? VsProject.CSharpKind : guids;
            return 0;
        }
    }

    /// <summary>
    /// A read-only list behind an enumerable automation interface (Projects, CodeElements,
    /// ConfigurationManager).
    /// </summary>
    public class VsList : Automation
    {
        private readonly List<object> _items;
        private readonly Type _interface;

        public VsList(IEnumerable<object> items, Type type)
        {
            _items = items.ToList();
            _interface = type;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { _interface }; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>
    /// Named properties (Properties.Item(name).Value), each read and written through delegates.
    /// </summary>
    public class VsProperties : Automation
    {
        private readonly Dictionary<string, VsProperty> _properties = new Dictionary<string, VsProperty>();

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(Properties) }; }
        }

        public VsProperties Add(string name, Func<object> get, Action<object> set)
        {
            _properties[name] = new VsProperty(get, set);
            return this;
        }

        public Property Item(object index)
        {
            VsProperty property;
            if (!_properties.TryGetValue(index.ToString(), out property))
            {
                throw new ArgumentException("Invalid property: " + index);
            }
            return property.As<Property>();
        }
    }

    public class VsProperty : Automation
    {
        private readonly Func<object> _get;
        private readonly Action<object> _set;

        public VsProperty(Func<object> get, Action<object> set)
        {
            _get = get;
            _set = set;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(Property) }; }
        }

        public object Value
        {
            get { return _get(); }
            set
            {
                if (_set == null)
                {
                    throw new InvalidOperationException("The property is read-only.");
                }
                _set(value);
            }
        }
    }
}
