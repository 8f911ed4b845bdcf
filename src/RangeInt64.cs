/*
 * Holds a 64-bit minimum and maximum for a range validation, editable in a property grid, where
 * each change is reported through OnPropertyChanged. ToXElement writes the Ste XML form.
 * ParseXElement reads the Ste form and ParsePemXElement reads the Pem form; both fill the two
 * bounds first and then pass the element to the two-argument parser. Clone and Update copy the
 * bounds directly and leave the shared members to the base helpers.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class RangeInt64 : ValidationsBase
    {
        /// <summary>
        /// The default is written as 10L because the grid compares it with the boxed property value
        /// by Equals. A boxed int 10 does not equal a boxed long 10, so an int literal would make
        /// every value look changed.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Maximum Value"),
         DefaultValue(10L), NotifyParentProperty(true), Description("Maximum value for the item being validated")]
        public long MaximumValue
        {
            get { return _maximumValue; }
            set
            {
                _maximumValue = value;
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Minimum Value"),
         DefaultValue(0L), NotifyParentProperty(true), Description("Minimum value for the item being validated")]
        public long MinimumValue
        {
            get { return _minimumValue; }
            set
            {
                _minimumValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new instance covers 0 to 10. These values also survive parsing when the attribute is
        /// absent.
        /// </summary>
        private long _maximumValue = 10;
        private long _minimumValue;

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
            // The copy's fields are set directly, so creating it triggers no OnPropertyChanged.
            var result = new RangeInt64
            {
                _maximumValue = MaximumValue,
                _minimumValue = MinimumValue
            };
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // Only another RangeInt64 supplies new bounds. Any other kind still passes its shared
            // members through UpdateValidationsBase.
            var item = validationsBase as RangeInt64;
            if (item != null)
            {
                _maximumValue = item.MaximumValue;
                _minimumValue = item.MinimumValue;
            }
            UpdateValidationsBase(validationsBase);
        }

        public static RangeInt64 ParseXElement(XElement element)
        {
            // A mismatched element name gives null, not an exception.
            if (element.Name != Constants.SteRange) return null;
            var result = new RangeInt64();
            long temp;
            XAttribute att = element.Attribute(Constants.SteMinimumValue);
            if (att != null)
            {
                // Values beyond the int range, such as "5000000000", parse here, whereas
                // RangeInt32 would fail on them and store 0. Unparseable text gives 0, and a
                // missing attribute keeps the default.
                if (long.TryParse(att.Value, out temp))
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
                if (long.TryParse(att.Value, out temp))
                {
                    result._maximumValue = temp;
                }
                else
                {
                    result._maximumValue = 0;
                }
            }
            // This resolves to the two-argument overload rather than recursing. It is called after
            // both bounds are in place.
            ParseXElement(element, result);
            return result;
        }

        public static RangeInt64 ParsePemXElement(XElement element)
        {
            // Mirrors ParseXElement but uses the Pem element and attribute names.
            if (element.Name != Constants.PemRange) return null;
            var result = new RangeInt64();
            long temp;
            XAttribute att = element.Attribute(Constants.PemMinimumValue);
            if (att != null)
            {
                if (long.TryParse(att.Value, out temp))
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
                if (long.TryParse(att.Value, out temp))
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
            // Min 0, max 10, message "Bad", no resource values prints "Range(0,10) - [Bad,,]".
            return String.Format("Range({0},{1}) - [{2},{3},{4}]", MinimumValue, MaximumValue,
                ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
