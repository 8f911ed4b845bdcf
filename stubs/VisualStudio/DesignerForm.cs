// Stand-in for Visual Studio's EF designer window: the designer surface and the conceptual
// properties of the model on the left, the Properties window (a PropertyGrid) on the right.
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Data.Entity.Design.Extensibility;

namespace EntityDesignerHost
{
    /// <summary>
    /// Visual Studio's designer draws the model and lets entity types, associations and other
    /// elements be selected. This form lists only the designer surface and the properties of entity
    /// types.
    /// </summary>
    public class DesignerForm : Form
    {
        private readonly EntityDesigner _designer;
        private readonly ListBox _selection = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly PropertyGrid _properties = new PropertyGrid { Dock = DockStyle.Fill };
        private object[] _shown = new object[0];

        public DesignerForm(EntityDesigner designer)
        {
            _designer = designer;
            Text = "Entity Designer - " + System.IO.Path.GetFileName(designer.ModelPath);
            Width = 900;
            Height = 600;
            var split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(_selection);
            split.Panel2.Controls.Add(_properties);
            Controls.Add(split);
            split.SplitterDistance = 260;

            _selection.Items.Add("Designer surface");
            foreach (XElement property in designer.ConceptualProperties)
            {
                _selection.Items.Add(property.Parent.Attribute("Name").Value + "." + property.Attribute("Name").Value);
            }
            _selection.SelectedIndexChanged += OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            foreach (IDisposable disposable in _shown.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
            _shown = _selection.SelectedIndex == 0
                         ? _designer.CreateProperties(EntityDesignerSelection.DesignerSurface, _designer.ConceptualSchema)
                         : _designer.CreateProperties(EntityDesignerSelection.ConceptualModelProperty, _designer.ConceptualProperties.ElementAt(_selection.SelectedIndex - 1));
            _properties.SelectedObjects = _shown;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: EntityDesignerHost.exe <path to an .edmx>");
                Environment.Exit(2);
            }
            Application.EnableVisualStyles();
            Application.Run(new DesignerForm(new EntityDesigner(args[0])));
        }
    }
}
