/*
 * Holds the pattern text for a regular-expression validation, editable in a property grid with
 * OnPropertyChanged on each set. ToXElement writes it to the Ste XML form, and the two parsers
 * read it back from the Ste and Pem forms. Clone and Update copy the pattern and then delegate the
 * shared members to the base class.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class RegularExpression : ValidationsBase
    {
        /// <summary>
        /// DefaultValue("") matches the field's empty initial value, so a fresh instance shows as
        /// unchanged in the grid.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Pattern"),
         DefaultValue(""), NotifyParentProperty(true), Description("Regular expression to determine validity")]
        public string Pattern
        {
            get { return _pattern; }
            set
            {
                _pattern = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts empty, not null. A parsed element without the attribute keeps the empty string.
        /// </summary>
        private string _pattern = String.Empty;

        public override string GetDescription()
        {
            return "Regular Expression: Validates a string with given regular expression pattern";
        }

        public override XElement ToXElement()
        {
            var result = new XElement(Constants.SteRegularExpression, new XAttribute(Constants.StePattern, Pattern));
            ApplyBaseXElements(result);
            return result;
        }

        public override ValidationsBase Clone()
        {
            // The field is set directly, so no change notification fires during cloning.
            var result = new RegularExpression
            {
                _pattern = Pattern
            };
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // Only another RegularExpression supplies a pattern; the shared members are copied
            // regardless.
            var item = validationsBase as RegularExpression;
            if (item != null)
            {
                _pattern = item.Pattern;
            }
            UpdateValidationsBase(validationsBase);
        }

        public static RegularExpression ParseXElement(XElement element)
        {
            // Returns null for any other element name.
            if (element.Name != Constants.SteRegularExpression) return null;
            var result = new RegularExpression();
            XAttribute att = element.Attribute(Constants.StePattern);
            if (att != null)
            {
                // The text is stored verbatim. It is not compiled or checked here, so any string,
                // valid expression or not, is accepted.
                result._pattern = att.Value;
            }
            ParseXElement(element, result);
            return result;
        }

        public static RegularExpression ParsePemXElement(XElement element)
        {
            // Same steps as ParseXElement, using the Pem element and attribute names.
            if (element.Name != Constants.PemRegularExpression) return null;
            var result = new RegularExpression();
            XAttribute att = element.Attribute(Constants.PemPattern);
            if (att != null)
            {
                result._pattern = att.Value;
            }
            ParsePemXElement(element, result);
            return result;
        }

        public override string ToString()
        {

            // Pattern "^a+$" with message "Bad" prints "RegularExpression(^a+$) - [Bad,,]".
            return String.Format("RegularExpression({0}) - [{1},{2},{3}]", Pattern, ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
