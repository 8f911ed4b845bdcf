/*
 * Holds the minimum and maximum string length for a length validation, edited through
 * property-grid-annotated properties that report each change through OnPropertyChanged. ToXElement
 * writes both lengths to the Ste XML form. ParseXElement reads the Ste form and ParsePemXElement
 * reads the Pem form; each sets the two lengths before calling the two-argument parser. Clone and
 * Update copy the lengths field by field and leave the shared members to the base helpers.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class StringLength : ValidationsBase
    {
        /// <summary>
        /// DefaultValue 10 must stay in step with the field initializer so the grid marks and
        /// resets the value correctly.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Maximum Length"),
         DefaultValue(10), NotifyParentProperty(true), Description("Maximum length for the string being validated")]
        public int MaximumLength
        {
            get { return _maximumLength; }
            set
            {
                _maximumLength = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// DefaultValue 0 matches the field's implicit zero.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Minimum Length"),
         DefaultValue(0), NotifyParentProperty(true), Description("Minimum length for the string being validated")]
        public int MinimumLength
        {
            get { return _minimumLength; }
            set
            {
                _minimumLength = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new instance allows lengths 0 to 10, and these values remain when a parsed element
        /// omits an attribute.
        /// </summary>
        private int _maximumLength = 10;
        private int _minimumLength;

        public override string GetDescription()
        {
            return "StringLength Validation: Validates string length between selected minimum and maximum value";
        }

        public override XElement ToXElement()
        {
            var result = new XElement(Constants.SteStringLength, new XAttribute(Constants.SteMinimumLength, MinimumLength),
                                      new XAttribute(Constants.SteMaximumLength, MaximumLength));
            ApplyBaseXElements(result);
            return result;
        }

        public override ValidationsBase Clone()
        {
            // The fields are set directly, so no notification is raised while copying.
            var result = new StringLength
            {
                _maximumLength = MaximumLength,
                _minimumLength = MinimumLength
            };
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // Lengths come only from another StringLength; the shared members are updated for any
            // source.
            var item = validationsBase as StringLength;
            if (item != null)
            {
                _maximumLength = item.MaximumLength;
                _minimumLength = item.MinimumLength;
            }
            UpdateValidationsBase(validationsBase);
        }

        public static StringLength ParseXElement(XElement element)
        {
            // Null for any other element name.
            if (element.Name != Constants.SteStringLength) return null;
            var result = new StringLength();
            int temp;
            XAttribute att = element.Attribute(Constants.SteMinimumLength);
            if (att != null)
            {
                // The parsed value is stored as given: "-3" becomes a minimum of -3, and a minimum
                // above the maximum is kept as written. Unreadable text gives 0, and a missing
                // attribute keeps the default.
                if (int.TryParse(att.Value, out temp))
                {
                    result._minimumLength = temp;
                }
                else
                {
                    result._minimumLength = 0;
                }
            }
            att = element.Attribute(Constants.SteMaximumLength);
            if (att != null)
            {
                // Text that fails to parse, such as "ten", sets the maximum to 0, not 10.
                if (int.TryParse(att.Value, out temp))
                {
                    result._maximumLength = temp;
                }
                else
                {
                    result._maximumLength = 0;
                }
            }
            // Two arguments select the other overload; it runs after both lengths are set.
            ParseXElement(element, result);
            return result;
        }

        public static StringLength ParsePemXElement(XElement element)
        {
            // Mirrors ParseXElement with the Pem element and attribute names.
            if (element.Name != Constants.PemStringLength) return null;
            var result = new StringLength();
            int temp;
            XAttribute att = element.Attribute(Constants.PemMinimumLength);
            if (att != null)
            {
                if (int.TryParse(att.Value, out temp))
                {
                    result._minimumLength = temp;
                }
                else
                {
                    result._minimumLength = 0;
                }
            }
            att = element.Attribute(Constants.PemMaximumLength);
            if (att != null)
            {
                if (int.TryParse(att.Value, out temp))
                {
                    result._maximumLength = temp;
                }
                else
                {
                    result._maximumLength = 0;
                }
            }
            ParsePemXElement(element, result);
            return result;
        }

        public override string ToString()
        {
            // Lengths 2 and 50 with message "Bad" print "StringLength(2,50) - [Bad,,]".
            return String.Format("StringLength({0},{1}) - [{2},{3},{4}]", MinimumLength, MaximumLength,
                ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
