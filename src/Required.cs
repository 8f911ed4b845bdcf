/*
 * Represents a required-field validation that has no settings of its own. Every method passes
 * straight through to the ValidationsBase helpers for the shared members, and the element name
 * alone marks the kind in both XML forms.
 */
using System;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class Required : ValidationsBase
    {
        public override string GetDescription()
        {
            return "Required Validation: this property required";
        }

        public override XElement ToXElement()
        {
            // The element has no attributes of its own; anything else is added by
            // ApplyBaseXElements.
            var result = new XElement(Constants.SteRequired);
            ApplyBaseXElements(result);
            return result;
        }

        public override ValidationsBase Clone()
        {
            var result = new Required();
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // Nothing type-specific to copy, so any source only contributes its shared members.
            UpdateValidationsBase(validationsBase);
        }

        public static Required ParseXElement(XElement element)
        {
            // Null for a different element name; otherwise only the shared members are read.
            if (element.Name != Constants.SteRequired) return null;
            var result = new Required();
            ParseXElement(element, result);
            return result;
        }

        public static Required ParsePemXElement(XElement element)
        {
            if (element.Name != Constants.PemRequired) return null;
            var result = new Required();
            ParsePemXElement(element, result);
            return result;
        }

        public override string ToString()
        {

            // With message "Bad" and no resource values this prints "Required [Bad,,]".
            return String.Format("Required [{0},{1},{2}]", ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
