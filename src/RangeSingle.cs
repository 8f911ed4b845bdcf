/*
 * Holds a single-precision minimum and maximum for a range validation, shown in a property grid
 * and reported through OnPropertyChanged on each set. ToXElement writes the Ste XML form.
 * ParseXElement reads the Ste form and ParsePemXElement reads the Pem form, both reading numbers
 * in the invariant culture, and they set the bounds before the two-argument parser runs. Clone and
 * Update copy both bounds without raising change notifications and then delegate the shared
 * members to the base class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class RangeSingle : ValidationsBase
    {
        /// <summary>
        /// 10f rather than 10 keeps the attribute's boxed type equal to the float property, so the
        /// grid's Equals comparison can recognise the default.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Maximum Value"),
         DefaultValue(10f), NotifyParentProperty(true), Description("Maximum value for the item being validated")]
        public float MaximumValue
        {
            get { return _maximumValue; }
            set
            {
                _maximumValue = value;
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Minimum Value"),
         DefaultValue(0f), NotifyParentProperty(true), Description("Minimum value for the item being validated")]
        public float MinimumValue
        {
            get { return _minimumValue; }
            set
            {
                _minimumValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new instance covers 0 to 10, and a missing attribute leaves that value in place.
        /// </summary>
        private float _maximumValue = 10;
        private float _minimumValue;

        public override string GetDescription()
        {
            return "Range Validation: Validates a number between selected minimum and maximum value";
        }

        /// <summary>
        /// The floats are written through XAttribute in the invariant culture, which is also the
        /// culture they are read back in.
        /// </summary>
        public override XElement ToXElement()
        {
            var result = new XElement(Constants.SteRange, new XAttribute(Constants.SteMinimumValue, MinimumValue),
                                      new XAttribute(Constants.SteMaximumValue, MaximumValue));
            ApplyBaseXElements(result);
            return result;
        }

        public override ValidationsBase Clone()
        {
            // Writing the fields in the initializer skips OnPropertyChanged while the copy is
            // built.
            var result = new RangeSingle
            {
                _maximumValue = MaximumValue,
                _minimumValue = MinimumValue
            };
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // Bounds are copied only from another RangeSingle; the shared members are updated in
            // every case.
            var item = validationsBase as RangeSingle;
            if (item != null)
            {
                _maximumValue = item.MaximumValue;
                _minimumValue = item.MinimumValue;
            }
            UpdateValidationsBase(validationsBase);
        }

        public static RangeSingle ParseXElement(XElement element)
        {
            // Null for any element other than the Ste range element.
            if (element.Name != Constants.SteRange) return null;
            var result = new RangeSingle();
            float temp;
            XAttribute att = element.Attribute(Constants.SteMinimumValue);
            if (att != null)
            {
                // Float together with AllowThousands in the invariant culture means "1,000.5"
                // reads as 1000.5 on any machine. Text that still fails, such as "1.0.0", sets the
                // bound to 0.
                if (float.TryParse(att.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp))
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
                if (float.TryParse(att.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp))
                {
                    result._maximumValue = temp;
                }
                else
                {
                    result._maximumValue = 0;
                }
            }
            // Two arguments select the other overload, which runs after the bounds are set.
            ParseXElement(element, result);
            return result;
        }

        public static RangeSingle ParsePemXElement(XElement element)
        {
            // The Pem form is parsed in the invariant culture as well, so the same text gives the
            // same number in both forms.
            if (element.Name != Constants.PemRange) return null;
            var result = new RangeSingle();
            float temp;
            XAttribute att = element.Attribute(Constants.PemMinimumValue);
            if (att != null)
            {
                // A missing Pem minimum keeps 0; an unreadable one also becomes 0.
                if (float.TryParse(att.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp))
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
                // An unreadable maximum becomes 0 rather than the default 10.
                if (float.TryParse(att.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp))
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
            // String.Format uses the current culture here, so a maximum of 2.5 can print as "2,5"
            // on cultures with a comma decimal separator. By contrast, the XML is always written
            // invariant.
            return String.Format("Range({0},{1}) - [{2},{3},{4}]", MinimumValue, MaximumValue,
                ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
