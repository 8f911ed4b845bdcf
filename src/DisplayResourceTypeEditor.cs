using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// Drop-down of the resource classes in the model project. The list is looked up again each
    /// time it opens, so new resource files show at once.
    /// </summary>
    public class DisplayResourceTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Returns the class picked, or empty when the empty first entry is picked.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null || EnvDteCache.Dte == null)
            {
                return base.EditValue(context, provider, value);
            }

            Resource.ResourceInfo = new ResourceInfo();
            Resource.PopulateResourceFileList(EnvDteCache.Dte);

            var listBox = new ListBox { BorderStyle = BorderStyle.None };
            listBox.Items.Add(string.Empty);
            foreach (var resourceFile in Resource.ResourceInfo.ResourceFileList)
            {
                listBox.Items.Add(resourceFile.ResourceClassName);
            }
            listBox.SelectedItem = value as string ?? string.Empty;
            listBox.Click += (sender, e) => edSvc.CloseDropDown();
            edSvc.DropDownControl(listBox);

            return listBox.SelectedItem as string ?? string.Empty;
        }
    }
}
