using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace SelfTrackingEntityGenerator.EFExtension.Tests
{
    public class PropertyExtensionTests
    {
        /// <summary>
        /// The assertions look up SteDisplay and SteValidations in this namespace, so it has to
        /// match the namespace the extension writes.
        /// </summary>
        private static readonly XNamespace Ste = "http://selftrackingentity.codeplex.com/EFExtension/2012/05";

        [Fact]
        public void ShowsDisplayAndRulesOfTheSelectedProperty()
        {
            // In the sample, Quantity carries a Range rule from 1 to 100 followed by a Required
            // rule that names a resource instead of a message, and the asserts depend on that
            // order.
            PropertyExtension extension = new Sample().Open().Property("Order", "Quantity");

            Assert.Equal("Quantity", extension.Display.Name);
            Assert.Equal("Number of items ordered", extension.Display.Description);
            var range = Assert.IsType<RangeInt32>(extension.Validations[0]);
            Assert.Equal(1, range.MinimumValue);
            Assert.Equal(100, range.MaximumValue);
            Assert.Equal("From 1 to 100", range.ErrorMessage);
            Assert.Equal("QuantityRequired", Assert.IsType<Required>(extension.Validations[1]).ErrorMessageResourceName);
        }

        [Fact]
        public void ConvertsPemAnnotationsToSteAnnotations()
        {
            Sample sample = new Sample().Open();
            // No edit is made: the test expects that creating the extension alone is enough for
            // the saved file to hold the STE form of the PEM annotations.
            sample.Property("Customer", "Name");

            XElement saved = sample.Saved("Customer", "Name");
            Assert.Equal("Customer name", (string)saved.Element(Ste + "SteDisplay").Attribute("Name"));
            XElement[] rules = saved.Element(Ste + "SteValidations").Elements().ToArray();
            Assert.Equal(new[] { Ste + "Required", Ste + "StringLength" }, rules.Select(n => n.Name));
            Assert.Equal("Name is required", (string)rules[0].Attribute("ErrorMessage"));
            Assert.Equal("50", (string)rules[1].Attribute("MaximumLength"));
        }

        [Fact]
        public void PemValidationsWithoutDisplayAreConverted()
        {
            Sample sample = new Sample();
            // Deleting the PEM Display element before opening leaves only the PEM validations,
            // which shows that they are converted even when there is no display to convert with
            // them.
            sample.Replace(@"Model\Model.edmx", "<Display xmlns=\"http://schemas.microsoft.com/PEM/2009/01\" Name=\"Customer name\" Description=\"Name of the customer\" />", "");
            sample.Open().Property("Customer", "Name");

            Assert.Equal(2, sample.Saved("Customer", "Name").Element(Ste + "SteValidations").Elements().Count());
        }

        [Fact]
        public void EditingDisplayNameWritesSteDisplay()
        {
            Sample sample = new Sample().Open();
            PropertyExtension extension = sample.Property("Customer", "Email");

            // No save call follows, so the assertion relies on the setter writing the .edmx at
            // once.
            extension.Display.Name = "E-mail";

            Assert.Equal("E-mail", (string)sample.Saved("Customer", "Email").Element(Ste + "SteDisplay").Attribute("Name"));
        }

        [Fact]
        public void AddingEditingAndRemovingRulesRebuildsSteValidations()
        {
            Sample sample = new Sample().Open();
            PropertyExtension extension = sample.Property("Customer", "Email");

            var rule = new RegularExpression { Pattern = ".+@.+" };
            extension.Validations.Add(rule);
            Assert.Equal(".+@.+", (string)sample.Saved("Customer", "Email").Element(Ste + "SteValidations").Element(Ste + "RegularExpression").Attribute("Pattern"));

            // This changes a rule object already in the collection, not the collection itself, and
            // the saved element must still follow the change.
            rule.ErrorMessage = "Not an e-mail address";
            Assert.Equal("Not an e-mail address", (string)sample.Saved("Customer", "Email").Element(Ste + "SteValidations").Element(Ste + "RegularExpression").Attribute("ErrorMessage"));

            extension.Validations.Remove(rule);
            // If the last rule left no SteValidations element at all, Element would return null
            // and the call to Elements would throw, so this also requires that the empty element
            // is kept.
            Assert.Empty(sample.Saved("Customer", "Email").Element(Ste + "SteValidations").Elements());
        }

        [Fact]
        public void CollectionEditorOffersTheRulesThatFitAndWorksOnCopies()
        {
            Sample sample = new Sample().Open();
            PropertyExtension quantity = sample.Property("Order", "Quantity");
            PropertyExtension email = sample.Property("Customer", "Email");
            // This is the editor the Properties window would use, taken from the descriptor of the
            // Validations property.
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(quantity)["Validations"];
            var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));

            var offered = new System.Collections.Generic.List<string>();
            var service = new EditorService();
            // First pass: only record the rule types each form offers, then cancel so that nothing
            // is changed.
            service.Dialog = form =>
            {
                offered.Add(string.Join(",", NewItemTypes(form).Select(n => n.Name)));
                return DialogResult.Cancel;
            };
            editor.EditValue(new EditorContext(quantity, "Validations"), service, quantity.Validations);
            editor.EditValue(new EditorContext(email, "Validations"), service, email.Validations);
            // The rules offered depend on the property: Quantity is offered RangeInt32 and Email
            // is offered RegularExpression and StringLength, while both get Required and
            // CustomValidation, in the order the form lists them.
            Assert.Equal(new[] { "RangeInt32,Required,CustomValidation", "RegularExpression,StringLength,Required,CustomValidation" }, offered);

            // Cancel leaves the rules as they were; OK carries the edits back.
            foreach (DialogResult result in new[] { DialogResult.Cancel, DialogResult.OK })
            {
                // The lambda below reads this value while the dialog is shown, inside
                // EditorService.Show.
                DialogResult pressed = result;
                service.Dialog = form => EditorService.Show(form, shown =>
                {
                    // The first rule is selected; its copy is what the form's own grid shows.
                    ((RangeInt32)AllControls(shown).OfType<PropertyGrid>().Single().SelectedObject).MaximumValue = 50;
                    Click(shown, pressed == DialogResult.OK ? "OK" : "Cancel");
                });
                editor.EditValue(new EditorContext(quantity, "Validations"), service, quantity.Validations);
                // The RangeInt32 rule is saved under the element name Range. Cancel runs first, so
                // it must leave the maximum at 100, and only the OK pass may turn it into 50; in
                // the reverse order the Cancel check would already see 50.
                string saved = (string)sample.Saved("Order", "Quantity").Element(Ste + "SteValidations").Element(Ste + "Range").Attribute("MaximumValue");
                Assert.Equal(pressed == DialogResult.OK ? "50" : "100", saved);
            }
        }

        private static System.Type[] NewItemTypes(Form form)
        {
            // NewItemTypes is a protected member of the collection editor's form class, so it is
            // read by reflection with NonPublic and Instance on the form's runtime type.
            return (System.Type[])form.GetType().GetProperty("NewItemTypes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form, null);
        }

        private static void Click(Form form, string text)
        {
            // Button captions may carry '&' mnemonic marks, so these are stripped before the
            // compare, and every button that matches is clicked.
            foreach (Button button in AllControls(form).OfType<Button>().Where(n => n.Text.Replace("&", "") == text))
            {
                button.PerformClick();
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control control)
        {
            // This walks the tree depth first: each child comes before its own descendants, and
            // nested panels are searched too.
            return control.Controls.Cast<Control>().SelectMany(n => new[] { n }.Concat(AllControls(n)));
        }
    }
}
