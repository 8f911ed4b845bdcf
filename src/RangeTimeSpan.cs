/*
 * Holds a TimeSpan minimum and maximum for a range validation, shown in a property grid, where
 * each set is reported through OnPropertyChanged. ToXElement writes the bounds as ISO 8601
 * durations, and ParseXElement reads them back through TryParseDuration. ParsePemXElement reads
 * the Pem form with TimeSpan.TryParse instead. Both parsers fill the bounds before calling the
 * two-argument parser. Clone and Update copy the bounds directly and pass the shared members to
 * the base helpers.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class RangeTimeSpan : ValidationsBase
    {
        /// <summary>
        /// Unlike the numeric ranges, there is no DefaultValue attribute here, so the grid has no
        /// default to compare against or reset to.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Maximum Value"),
         NotifyParentProperty(true), Description("Maximum value for the item being validated")]
        public TimeSpan MaximumValue
        {
            get { return _maximumValue; }
            set
            {
                _maximumValue = value;
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName("Minimum Value"),
         NotifyParentProperty(true), Description("Minimum value for the item being validated")]
        public TimeSpan MinimumValue
        {
            get { return _minimumValue; }
            set
            {
                _minimumValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The defaults span the whole TimeSpan range, so a new instance admits every value until
        /// it is narrowed.
        /// </summary>
        private TimeSpan _maximumValue = TimeSpan.MaxValue;
        private TimeSpan _minimumValue = TimeSpan.MinValue;

        public override string GetDescription()
        {
            return "Range Validation: Validates a number between selected minimum and maximum value";
        }

        /// <summary>
        /// TimeSpan values go out through XAttribute as ISO 8601 durations, such as "PT1H30M", and
        /// come back through TryParseDuration.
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
            // The fields are assigned directly, so building the copy raises no notification.
            var result = new RangeTimeSpan
            {
                _maximumValue = MaximumValue,
                _minimumValue = MinimumValue
            };
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // Non-matching kinds keep their bounds and only get the shared members copied.
            var item = validationsBase as RangeTimeSpan;
            if (item != null)
            {
                _maximumValue = item.MaximumValue;
                _minimumValue = item.MinimumValue;
            }
            UpdateValidationsBase(validationsBase);
        }

        public static RangeTimeSpan ParseXElement(XElement element)
        {
            // A different element name gives null.
            if (element.Name != Constants.SteRange) return null;
            var result = new RangeTimeSpan();
            TimeSpan temp;
            XAttribute att = element.Attribute(Constants.SteMinimumValue);
            if (att != null)
            {
                // "PT1H30M" gives one hour thirty minutes. Text such as "01:30:00" is not an ISO
                // duration, so it fails and the minimum falls back to MinValue, the same as the
                // default; the numeric ranges fall back to 0 instead.
                if (TryParseDuration(att.Value, out temp))
                {
                    result._minimumValue = temp;
                }
                else
                {
                    result._minimumValue = TimeSpan.MinValue;
                }
            }
            att = element.Attribute(Constants.SteMaximumValue);
            if (att != null)
            {
                if (TryParseDuration(att.Value, out temp))
                {
                    result._maximumValue = temp;
                }
                else
                {
                    // An unreadable maximum becomes MaxValue, which leaves that end of the range
                    // open.
                    result._maximumValue = TimeSpan.MaxValue;
                }
            }
            ParseXElement(element, result);
            return result;
        }

        public static RangeTimeSpan ParsePemXElement(XElement element)
        {
            // Null unless the element has the Pem range name.
            if (element.Name != Constants.PemRange) return null;
            var result = new RangeTimeSpan();
            TimeSpan temp;
            XAttribute att = element.Attribute(Constants.PemMinimumValue);
            if (att != null)
            {
                // The Pem form uses TimeSpan.TryParse in the current culture. For example,
                // "1.02:03:04" gives 1 day 2 hours 3 minutes 4 seconds, while an ISO duration such
                // as "PT1H" does not parse here.
                if (TimeSpan.TryParse(att.Value, out temp))
                {
                    result._minimumValue = temp;
                }
                else
                {
                    result._minimumValue = TimeSpan.MinValue;
                }
            }
            att = element.Attribute(Constants.PemMaximumValue);
            if (att != null)
            {
                if (TimeSpan.TryParse(att.Value, out temp))
                {
                    result._maximumValue = temp;
                }
                else
                {
                    result._maximumValue = TimeSpan.MaxValue;
                }
            }
            // This resolves to the two-argument overload, not this method.
            ParsePemXElement(element, result);
            return result;
        }

        /// <summary>
        /// Reads the ISO 8601 duration that ToXElement writes; unreadable text gives false.
        /// </summary>
        private static bool TryParseDuration(string text, out TimeSpan value)
        {
            try
            {
                // Bad format and overflow both throw exception types derived from SystemException,
                // so either lands in the catch. The out parameter is assigned on both paths, as
                // the language requires.
                value = XmlConvert.ToTimeSpan(text);
                return true;
            }
            catch (SystemException)
            {
                value = TimeSpan.Zero;
                return false;
            }
        }

        public override string ToString()
        {
            // TimeSpan formats in its constant form here, so 90 minutes appears as "01:30:00", not
            // as the ISO text stored in XML.
            return String.Format("Range({0},{1}) - [{2},{3},{4}]", MinimumValue, MaximumValue,
                ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
