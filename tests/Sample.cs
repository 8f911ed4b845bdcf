using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Linq;
using EntityDesignerHost;
using Microsoft.Data.Entity.Design.Extensibility;
using SelfTrackingEntityGenerator.EFExtension;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelfTrackingEntityGenerator.EFExtension.Tests
{
    /// <summary>
    /// A fresh copy of stubs/Sample, opened in the designer stand-in.
    /// </summary>
    public class Sample
    {
        public readonly string Folder;
        public EntityDesigner Designer;

        public Sample()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "Sample")))
            {
                root = Path.GetDirectoryName(root);
            }
            Folder = Path.Combine(Path.GetTempPath(), "ste-sample-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(root, "stubs", "Sample"), "*", SearchOption.AllDirectories))
            {
                string target = Folder + file.Substring(Path.Combine(root, "stubs", "Sample").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public string ModelPath
        {
            get { return Path.Combine(Folder, "Model", "Model.edmx"); }
        }

        /// <summary>
        /// Opens the model; the factories keep the first DTE they see, so it is cleared first.
        /// </summary>
        public Sample Open()
        {
            EnvDteCache.Dte = null;
            Designer = new EntityDesigner(ModelPath);
            return this;
        }

        public void Replace(string file, string oldText, string newText)
        {
            string path = Path.Combine(Folder, file);
            File.WriteAllText(path, File.ReadAllText(path).Replace(oldText, newText));
        }

        public PropertyExtension Property(string entity, string property)
        {
            XElement element = Designer.ConceptualProperties.Single(n => n.Parent.Attribute("Name").Value == entity && n.Attribute("Name").Value == property);
            return (PropertyExtension)Designer.CreateProperties(EntityDesignerSelection.ConceptualModelProperty, element).Single();
        }

        public DesignerSurfaceExtension Surface()
        {
            return (DesignerSurfaceExtension)Designer.CreateProperties(EntityDesignerSelection.DesignerSurface, Designer.ConceptualSchema).Single();
        }

        /// <summary>
        /// The property's element as saved in the .edmx file.
        /// </summary>
        public XElement Saved(string entity, string property)
        {
            return XDocument.Load(ModelPath).Descendants().Single(n => n.Name.LocalName == "Property" && (string)n.Attribute("Name") == property
                                                                       && n.Parent.Attribute("Name").Value == entity);
        }

        public XElement Project(string name)
        {
            return XElement.Load(Path.Combine(Folder, name, name + ".csproj"));
        }
    }

    /// <summary>
    /// The editor service of the Properties window: shows a dialog and lets the test act on it as
    /// a user would, or hands it a drop-down control.
    /// </summary>
    public class EditorService : IServiceProvider, IWindowsFormsEditorService
    {
        public Func<Form, DialogResult> Dialog;
        public Action<Control> DropDown;

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return Dialog(dialog);
        }

        public void DropDownControl(Control control)
        {
            DropDown(control);
        }

        public void CloseDropDown()
        {
        }

        /// <summary>
        /// Shows the form for real and acts on it once it is shown.
        /// </summary>
        public static DialogResult Show(Form form, Action<Form> act)
        {
            form.Shown += delegate
            {
                act(form);
                if (form.DialogResult == DialogResult.None) form.Close();
            };
            return form.ShowDialog();
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }

    /// <summary>
    /// The grid's context for an editor: the object and the property being edited.
    /// </summary>
    public class EditorContext : System.ComponentModel.ITypeDescriptorContext
    {
        public EditorContext(object instance, string property)
        {
            Instance = instance;
            PropertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(instance)[property];
        }

        public System.ComponentModel.IContainer Container
        {
            get { return null; }
        }

        public object Instance { get; private set; }

        public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get; private set; }

        public bool OnComponentChanging()
        {
            return true;
        }

        public void OnComponentChanged()
        {
        }

        public object GetService(Type serviceType)
        {
            return null;
        }
    }
}
