/*
 * Holds an integer minimum and maximum for a range validation and moves them between the object, a
 * property grid and two XML forms. Each property setter reports its change through
 * OnPropertyChanged. ToXElement writes the Ste form. ParseXElement reads the Ste form and
 * ParsePemXElement reads the Pem form; each sets both bounds before passing the element and result
 * to the two-argument parser. Clone and Update copy the bounds field by field and then hand the
 * shared members to the base helpers.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class RangeInt32 : ValidationsBase
    {
        /// <summary>
        /// DefaultValue 10 must match the field initializer below. The grid compares the current
        /// value with it to decide whether to show the value as changed and what Reset restores.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Maximum Value"),
         DefaultValue(10), NotifyParentProperty(true), Description("Maximum value for the item being validated")]
        public int MaximumValue
        {
            get { return _maximumValue; }
            set
            {
                _maximumValue = value;
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Minimum Value"),
         DefaultValue(0), NotifyParentProperty(true), Description("Minimum value for the item being validated")]
        public int MinimumValue
        {
            get { return _minimumValue; }
            set
            {
                _minimumValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new instance covers 0 to 10. A parsed element that lacks either attribute keeps the
        /// matching default.
        /// </summary>
        private int _maximumValue = 10;
        private int _minimumValue;

        public override string GetDescription()
        {
            return "Range Validation: Validates a number between selected minimum and maximum value";
        }

        public override XElement ToXElement()
        {
            var result = new XElement(Constants.SteRange, new XAttribute(Constants.SteMinimumValue, MinimumValue),
                                      new XAttribute(Constants.SteMaximumValue, MaximumValue));
            ApplyBaseXElements(result);
            return result;
        }

        public override ValidationsBase Clone()
        {
            // The object initializer writes the fields, not the properties, so building the copy
            // raises no change notification.
            var result = new RangeInt32
            {
                _maximumValue = MaximumValue,
                _minimumValue = MinimumValue
            };
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // When the source is another kind of validation, the bounds stay as they are and only
            // the shared members are copied.
            var item = validationsBase as RangeInt32;
            if (item != null)
            {
                _maximumValue = item.MaximumValue;
                _minimumValue = item.MinimumValue;
            }
            UpdateValidationsBase(validationsBase);
        }

        public static RangeInt32 ParseXElement(XElement element)
        {
            // A different element name returns null rather than throwing, so the caller can test
            // the element kind by the return value.
            if (element.Name != Constants.SteRange) return null;
            var result = new RangeInt32();
            int temp;
            XAttribute att = element.Attribute(Constants.SteMinimumValue);
            if (att != null)
            {
                // int.TryParse uses the current culture here. A missing attribute leaves the
                // default, but text that does not parse sets the bound to 0. For example, minimum
                // "5" and maximum "ten" give 5 to 0, not 5 to 10.
                if (int.TryParse(att.Value, out temp))
                {
                    result._minimumValue = temp;
                }
                else
                {
                    result._minimumValue = 0;
                }
            }
            att = element.Attribute(Constants.SteMaximumValue);
            if (att != null)
            {
                if (int.TryParse(att.Value, out temp))
                {
                    result._maximumValue = temp;
                }
                else
                {
                    result._maximumValue = 0;
                }
            }
            // This two-argument call resolves to another overload, not back to this method, and it
            // runs only after both bounds are set.
            ParseXElement(element, result);
            return result;
        }

        public static RangeInt32 ParsePemXElement(XElement element)
        {
            // Follows the same steps as ParseXElement, matched against the Pem element and
            // attribute names instead of the Ste ones.
            if (element.Name != Constants.PemRange) return null;
            var result = new RangeInt32();
            int temp;
            XAttribute att = element.Attribute(Constants.PemMinimumValue);
            if (att != null)
            {
                if (int.TryParse(att.Value, out temp))
                {
                    result._minimumValue = temp;
                }
                else
                {
                    result._minimumValue = 0;
                }
            }
            att = element.Attribute(Constants.PemMaximumValue);
            if (att != null)
            {
                if (int.TryParse(att.Value, out temp))
                {
                    result._maximumValue = temp;
                }
                else
                {
                    result._maximumValue = 0;
                }
            }
            ParsePemXElement(element, result);
            return result;
        }

        public override string ToString()
        {
            // Default bounds with error message "Bad" and empty resource fields format as
            // "Range(0,10) - [Bad,,]".
            return String.Format("Range({0},{1}) - [{2},{3},{4}]", MinimumValue, MaximumValue,
                ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
