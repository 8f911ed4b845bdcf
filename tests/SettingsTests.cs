/*
 * Tests of the STE settings of a model: read from the SteSettings element of the .edmx and written
 * back, edited through the settings dialog reached by the Settings property's UITypeEditor, and
 * applied by the dialog's Update and Reset buttons, which change the Wpf and Silverlight client
 * projects. They also check the error messages of Update and the ResourceType drop-down. Edit
 * drives the dialog as the Properties window would: the act runs once the form is shown, and Edit
 * stores the returned value only when it is a different object. Fill enters the folder and project
 * values that the later assertions expect.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace SelfTrackingEntityGenerator.EFExtension.Tests
{
    public class SettingsTests
    {
        private static readonly XNamespace Ste = "http://selftrackingentity.codeplex.com/EFExtension/2012/05";
        /// <summary>
        /// .csproj elements live in this namespace, so every Descendants lookup on a project needs
        /// it.
        /// </summary>
        private static readonly XNamespace Msbuild = "http://schemas.microsoft.com/developer/msbuild/2003";

        [Fact]
        public void SettingsAreReadFromTheModelAndWrittenBack()
        {
            Sample sample = new Sample();
            // This puts an SteSettings element that sets only ProjectWPF inside the conceptual
            // schema, before the model is opened.
            sample.Replace(@"Model/Model.edmx", "<Schema Namespace=\"SampleModel\" Alias=\"Self\" xmlns=\"http://schemas.microsoft.com/ado/2008/09/edm\">",
                           "<Schema Namespace=\"SampleModel\" Alias=\"Self\" xmlns=\"http://schemas.microsoft.com/ado/2008/09/edm\"><SteSettings xmlns=\"" + Ste + "\" ProjectWPF=\"Wpf\" />");
            DesignerSurfaceExtension surface = sample.Open().Surface();
            Assert.Equal("Wpf", surface.Settings.ProjectWPF);

            // Changing one setting rewrites the whole element, and the assertions check that the
            // ProjectWPF value read earlier survives.
            surface.Settings.ProjectSL = "Silverlight";

            XElement saved = XDocument.Load(sample.ModelPath).Descendants(Ste + "SteSettings").Single();
            Assert.Equal("Wpf", (string)saved.Attribute("ProjectWPF"));
            Assert.Equal("Silverlight", (string)saved.Attribute("ProjectSL"));
        }

        [Fact]
        public void DialogListsTheClientProjectsOfEachTarget()
        {
            Sample sample = new Sample().Open();
            string[] wpf = null, silverlight = null;
            // The act only reads the lists; EditorService.Show then closes the form because no
            // DialogResult was set.
            Edit(sample, form =>
            {
                wpf = EditorService.Find<ComboBox>(form, "comboBoxWPFProject").Items.Cast<string>().ToArray();
                silverlight = EditorService.Find<ComboBox>(form, "comboBoxSLProject").Items.Cast<string>().ToArray();
            });
            Assert.Equal(new[] { "Wpf" }, wpf);
            Assert.Equal(new[] { "Silverlight" }, silverlight);
        }

        [Fact]
        public void WithoutSteClientTemplateTheNoticeComesInstead()
        {
            Sample sample = new Sample();
            // With the template pointing at another model, this model has no SteClient template,
            // and the notice form is shown instead of the settings dialog.
            sample.Replace(@"Model/Model.SteClient.tt", "Model.edmx", "Other.edmx");
            Form shown = null;
            Edit(sample.Open(), form => shown = form);
            Assert.IsType<NoModelClassForm>(shown);
        }

        [Fact]
        public void UpdateLinksTheModelIntoTheClientProjectsAndResetTakesTheLinksOut()
        {
            Sample sample = new Sample().Open();
            string message = null;
            Edit(sample, form =>
            {
                Fill(form);
                // Update runs while the dialog is still open, and its outcome is read from the
                // message box, which ends with "DONE." on success.
                EditorService.Find<Button>(form, "buttonUpdate").PerformClick();
                message = EditorService.Find<TextBox>(form, "textBoxMessage").Text;
                EditorService.Find<Button>(form, "buttonOK").PerformClick();
            });
            Assert.EndsWith("DONE.", message);

            XElement wpf = sample.Project("Wpf");
            Assert.Contains(wpf.Descendants(Msbuild + "Reference"), n => n.Attribute("Include").Value.StartsWith("System.ComponentModel.DataAnnotations, Version=4.0.0.0"));
            Assert.All(wpf.Descendants(Msbuild + "DefineConstants"), n => Assert.EndsWith(";WPF", n.Value));
            // Folders are added with a trailing backslash even though Fill entered them without
            // one, in the order model classes, validation, resources.
            Assert.Equal(new[] { @"Entities\", @"Validation\", @"Resources\" }, wpf.Descendants(Msbuild + "Folder").Select(n => n.Attribute("Include").Value));
            Assert.True(Directory.Exists(Path.Combine(sample.Folder, "Wpf", "Entities")));
            // Six links go in: the two generated .cs files and the two templates in the model
            // class folder, the validation file and the resource file, in this order.
            Assert.Equal(new[] { @"Entities\Model.SteClient.cs", @"Entities\Model.cs", @"Validation\CustomerValidation.cs", @"Entities\Model.SteClient.tt", @"Entities\Model.tt", @"Resources\Messages.resx" },
                         wpf.Descendants(Msbuild + "Link").Select(n => n.Value));
            XElement silverlight = sample.Project("Silverlight");
            Assert.Contains(silverlight.Descendants(Msbuild + "Reference"), n => n.Attribute("Include").Value.StartsWith("System.Windows, Version=5.0.5.0"));
            Assert.Equal(6, silverlight.Descendants(Msbuild + "Link").Count());

            Edit(sample, form =>
            {
                // Fill is not called again, so Reset works from the settings that the first
                // dialog's OK stored.
                EditorService.Find<Button>(form, "buttonReset").PerformClick();
                message = EditorService.Find<TextBox>(form, "textBoxMessage").Text;
            });
            // Reset may report other text, but success here only requires that no error was
            // reported.
            Assert.DoesNotContain("Error", message);
            Assert.Empty(sample.Project("Wpf").Descendants(Msbuild + "Link"));
            Assert.Empty(sample.Project("Silverlight").Descendants(Msbuild + "Link"));
        }

        [Fact]
        public void UpdateStopsOnSameFoldersAndOnABadResourceNamespace()
        {
            Sample sample = new Sample().Open();
            string sameFolder = null, badNamespace = null;
            Edit(sample, form =>
            {
                Fill(form);
                // The same folder for WPF model classes and validation files must be refused.
                EditorService.Find<ComboBox>(form, "comboBoxWPFValidationFilesFolder").Text = "Entities";
                EditorService.Find<Button>(form, "buttonUpdate").PerformClick();
                sameFolder = EditorService.Find<TextBox>(form, "textBoxMessage").Text;

                // The folder is set back first, so that only the empty segment in "My..Res" can
                // cause the second error.
                EditorService.Find<ComboBox>(form, "comboBoxWPFValidationFilesFolder").Text = "Validation";
                EditorService.Find<TextBox>(form, "textBoxResourceNamespace").Text = "My..Res";
                EditorService.Find<Button>(form, "buttonUpdate").PerformClick();
                badNamespace = EditorService.Find<TextBox>(form, "textBoxMessage").Text;
            });
            Assert.Equal("Error: WPF model class folder and validation files folder cannot be the same.", sameFolder);
            Assert.Equal("Error: resource namespace is invalid.", badNamespace);
            // Neither failed Update added a Folder, so both checks run before any project is
            // changed.
            Assert.Empty(sample.Project("Wpf").Descendants(Msbuild + "Folder"));
        }

        [Fact]
        public void OkWritesTheNewSettingsIntoTheModel()
        {
            Sample sample = new Sample().Open();
            Edit(sample, form =>
            {
                Fill(form);
                EditorService.Find<Button>(form, "buttonOK").PerformClick();
            });

            XElement saved = XDocument.Load(sample.ModelPath).Descendants(Ste + "SteSettings").Single();
            Assert.Equal("Wpf", (string)saved.Attribute("ProjectWPF"));
            // The saved folders end with a backslash whether or not one was typed, and
            // ResourceNamespace, which Fill never sets, still gets "Sample.Model".
            Assert.Equal(@"Entities\", (string)saved.Attribute("ModelClassFolderWPF"));
            Assert.Equal(@"Validation\", (string)saved.Attribute("ValidationFilesFolder"));
            Assert.Equal("Silverlight", (string)saved.Attribute("ProjectSL"));
            Assert.Equal("Sample.Model", (string)saved.Attribute("ResourceNamespace"));
        }

        [Fact]
        public void ResourceTypeListHoldsTheModelsResourceClasses()
        {
            Sample sample = new Sample().Open();
            PropertyExtension extension = sample.Property("Customer", "Email");
            var editor = (UITypeEditor)TypeDescriptor.GetProperties(extension.Display)["ResourceType"].GetEditor(typeof(UITypeEditor));
            string[] listed = null;
            var service = new EditorService();
            // The drop-down handler records what is offered and selects an entry, as a user's
            // click would.
            service.DropDown = control =>
            {
                var list = (ListBox)control;
                listed = list.Items.Cast<string>().ToArray();
                list.SelectedItem = "Sample.Model.Resources.Messages";
            };

            extension.Display.ResourceType = (string)editor.EditValue(new EditorContext(extension.Display, "ResourceType"), service, extension.Display.ResourceType);

            // The empty first entry lets the user clear the resource type.
            Assert.Equal(new[] { "", "Sample.Model.Resources.Messages" }, listed);
            // The editor fills the static Resource.ResourceInfo with the model's only .resx file
            // and its resource names.
            ResourceFileInfo resource = Resource.ResourceInfo.ResourceFileList.Single();
            Assert.Equal(@"Resources\Messages.resx", resource.ResourceFileName);
            Assert.Equal(new[] { "NameRequired", "QuantityRequired" }, resource.ResourceNameList);
            Assert.Equal("Sample.Model.Resources.Messages", (string)sample.Saved("Customer", "Email").Element(Ste + "SteDisplay").Attribute("ResourceType"));
        }

        /// <summary>
        /// Opens the STE Settings dialog from the designer surface as the Properties window does,
        /// and stores what it returns.
        /// </summary>
        private static void Edit(Sample sample, System.Action<Form> act)
        {
            DesignerSurfaceExtension surface = sample.Surface();
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(surface)["Settings"];
            var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
            var service = new EditorService { Dialog = form => EditorService.Show(form, act) };
            object value = editor.EditValue(new EditorContext(surface, "Settings"), service, surface.Settings);
            // The editor can return the same object; only a different one is passed to the
            // descriptor, whose setter stores it in the model.
            if (value != surface.Settings)
            {
                descriptor.SetValue(surface, value);
            }
        }

        private static void Fill(Form form)
        {
            // The shared folders are entered with a trailing backslash and the per-project folders
            // without one, so the saved values show how each kind is normalized.
            EditorService.Find<ComboBox>(form, "comboBoxValidationFilesFolder").Text = @"Validation\";
            EditorService.Find<ComboBox>(form, "comboBoxResourceFilesFolder").Text = @"Resources\";
            // The project boxes are set through SelectedItem, so the names must be among the items
            // the dialog listed.
            EditorService.Find<ComboBox>(form, "comboBoxWPFProject").SelectedItem = "Wpf";
            EditorService.Find<ComboBox>(form, "comboBoxWPFModelClassFolder").Text = "Entities";
            EditorService.Find<ComboBox>(form, "comboBoxWPFValidationFilesFolder").Text = "Validation";
            EditorService.Find<ComboBox>(form, "comboBoxWPFResourceFilesFolder").Text = "Resources";
            EditorService.Find<ComboBox>(form, "comboBoxSLProject").SelectedItem = "Silverlight";
            EditorService.Find<ComboBox>(form, "comboBoxSLModelClassFolder").Text = "Entities";
            EditorService.Find<ComboBox>(form, "comboBoxSLValidationFilesFolder").Text = "Validation";
            EditorService.Find<ComboBox>(form, "comboBoxSLResourceFilesFolder").Text = "Resources";
        }
    }
}
