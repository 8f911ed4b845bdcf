// Stand-in for Visual Studio's EF designer: opens an .edmx in the Visual Studio stand-in, loads the
// designer extensions through MEF and hands them the selected element with a designer context.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EnvDTE;
using Microsoft.Data.Entity.Design.Extensibility;

namespace EntityDesignerHost
{
    public class EntityDesigner
    {
        public readonly VsDte Dte;
        public readonly VsProject Project;
        public readonly string ModelPath;
        public readonly XDocument Model;
        public readonly PropertyExtensionContext Context;
        private readonly List<Lazy<IEntityDesignerExtendedProperty, IDictionary<string, object>>> _extensions;

        /// <summary>
        /// Opens the .edmx in the solution of the nearest folder above it that holds a .sln.
        /// </summary>
        public EntityDesigner(string modelPath)
        {
            ModelPath = Path.GetFullPath(modelPath);
            string folder = Path.GetDirectoryName(ModelPath);
            // Visual Studio works in the solution that is already open. This stub instead takes
            // the first .sln in the nearest folder above the model, and throws if it reaches the
            // root without finding one.
            while (!Directory.GetFiles(folder, "*.sln").Any())
            {
                folder = Path.GetDirectoryName(folder);
                if (folder == null)
                {
                    throw new FileNotFoundException("No solution file in a folder above " + ModelPath);
                }
            }
            Dte = new VsDte(Directory.GetFiles(folder, "*.sln").First());
            foreach (VsProject project in Dte.SolutionModel.ProjectList)
            {
                VsProjectItem item = FindItem(project.Items, Dte.SolutionModel.FormatPath(ModelPath));
                if (item != null)
                {
                    Project = project;
                    Dte.Document = new VsDocument(item);
                }
            }
            if (Project == null)
            {
                throw new ArgumentException(ModelPath + " is in no project of the solution.");
            }
            Model = XDocument.Load(ModelPath);
            Context = new DesignerContext(this);

            // Extensions are looked for only in this one assembly beside the executable, unlike
            // Visual Studio, which loads every installed designer extension.
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "SelfTrackingEntityGenerator.EFExtension.dll");
            _extensions = new CompositionContainer(catalog).GetExports<IEntityDesignerExtendedProperty, IDictionary<string, object>>().ToList();
        }

        /// <summary>
        /// The conceptual model's Schema element.
        /// </summary>
        public XElement ConceptualSchema
        {
            get { return Model.Descendants().First(n => n.Name.LocalName == "ConceptualModels").Elements().First(); }
        }

        public IEnumerable<XElement> ConceptualProperties
        {
            get { return ConceptualSchema.Elements(ConceptualSchema.Name.Namespace + "EntityType").Elements(ConceptualSchema.Name.Namespace + "Property"); }
        }

        /// <summary>
        /// What the extensions for the selection show for the element.
        /// </summary>
        public object[] CreateProperties(EntityDesignerSelection selection, XElement element)
        {
            return _extensions.Where(n => selection.Equals(n.Metadata["EntityDesignerSelection"]))
                              .Select(n => n.Value.CreateProperty(element, Context)).ToArray();
        }

        private static VsProjectItem FindItem(VsProjectItems items, string fullPath)
        {
            foreach (VsProjectItem item in items.List)
            {
                VsProjectItem found = item.FullPath == fullPath ? item : FindItem(item.Children, fullPath);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private class DesignerContext : PropertyExtensionContext
        {
            private readonly EntityDesigner _designer;

            public DesignerContext(EntityDesigner designer)
            {
                _designer = designer;
            }

            public override EnvDTE.Project Project
            {
                get { return _designer.Project.As<EnvDTE.Project>(); }
            }

            /// <summary>
            /// The undo text is ignored here, whereas Visual Studio shows it as the name of the
            /// step in its undo list.
            /// </summary>
            public override EntityDesignerChangeScope CreateChangeScope(string undoText)
            {
                return new ChangeScope(_designer);
            }
        }

        /// <summary>
        /// Records the changes made to the model while it is open; Complete saves the .edmx, and
        /// disposing undoes what was changed since.
        /// </summary>
        private class ChangeScope : EntityDesignerChangeScope
        {
            private readonly EntityDesigner _designer;
            private readonly List<Action> _undo = new List<Action>();

            public ChangeScope(EntityDesigner designer)
            {
                _designer = designer;
                _designer.Model.Changing += OnChanging;
                _designer.Model.Changed += OnChanged;
            }

            public override void Complete()
            {
                _designer.Model.Save(_designer.ModelPath);
                _undo.Clear();
            }

            public override void Dispose()
            {
                _designer.Model.Changing -= OnChanging;
                _designer.Model.Changed -= OnChanged;
                for (int index = _undo.Count - 1; index >= 0; index--)
                {
                    _undo[index]();
                }
                _undo.Clear();
            }

            private void OnChanging(object sender, XObjectChangeEventArgs e)
            {
                var attribute = sender as XAttribute;
                var node = sender as XNode;
                XElement parent = ((XObject)sender).Parent;
                if (e.ObjectChange == XObjectChange.Remove && attribute != null)
                {
                    _undo.Add(() => parent.Add(attribute));
                }
                else if (e.ObjectChange == XObjectChange.Remove && node != null)
                {
                    XNode previous = node.PreviousNode;
                    _undo.Add(() =>
                    {
                        if (previous != null) previous.AddAfterSelf(node);
                        else parent.AddFirst(node);
                    });
                }
                else if (e.ObjectChange == XObjectChange.Value && attribute != null)
                {
                    string value = attribute.Value;
                    _undo.Add(() => attribute.Value = value);
                }
            }

            private void OnChanged(object sender, XObjectChangeEventArgs e)
            {
                if (e.ObjectChange == XObjectChange.Add)
                {
                    var attribute = sender as XAttribute;
                    _undo.Add(() =>
                    {
                        if (attribute != null) attribute.Remove();
                        else ((XNode)sender).Remove();
                    });
                }
            }
        }
    }
}
