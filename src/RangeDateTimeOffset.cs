/*
 * Represents a DateTimeOffset range rule and converts it to and from the designer's XML. A new
 * rule spans DateTimeOffset.MinValue to DateTimeOffset.MaxValue. ParseXElement reads the
 * current-format element and ParsePemXElement the older one; each fills the bounds from attributes
 * before passing the element and the new object to the two-argument base-class overload. Since
 * ToXElement always writes the current format, old-format rules are saved back in the new one.
 * Clone and Update copy the bounds directly and leave the remaining fields to base-class helpers.
 */
namespace SelfTrackingEntityGenerator.EFExtension
{
    using System;
    using System.Xml.Linq;


    /// <summary>
    /// The RangeDateTimeOffset class.
    /// </summary>
    public class RangeDateTimeOffset : ValidationsBase
    {
        #region Fields
        /// <summary>
        /// Defaults to the widest span; unlike a plain DateTime, each bound also carries its UTC
        /// offset.
        /// </summary>
        private DateTimeOffset _maximumValue = DateTimeOffset.MaxValue;

        private DateTimeOffset _minimumValue = DateTimeOffset.MinValue;


        #endregion

        #region Properties

        /// <summary>
        /// The MaximumValue property.
        /// Get/Set the MaximumValue.
        /// </summary>
        /// <value>The Maximum value.</value>
        [System.ComponentModel.DisplayName("Maximum Value")]
        [System.ComponentModel.Description("Maximum value for the item being validated")]
        [System.ComponentModel.Category("Self Tracking Entity")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.ReadOnly(false)]
        public DateTimeOffset MaximumValue
        {
            get
            {
                return _maximumValue;
            }
            set
            {
                // Every edit goes through OnPropertyChanged, and NotifyParentProperty(true) has a
                // property grid refresh the owning entry.
                _maximumValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The MinimumValue property.
        /// Get/Set the MinimumValue.
        /// </summary>
        /// <value>The Minimum value.</value>
        [System.ComponentModel.DisplayName("Minimum Value")]
        [System.ComponentModel.Category("Self Tracking Entity")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.Description("Minimum value for the item being validated")]
        public DateTimeOffset MinimumValue
        {
            get
            {
                return _minimumValue;
            }
            set
            {
                _minimumValue = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Gets validation description
        /// </summary>
        /// <returns></returns>
        public override string GetDescription()
        {
            return "Range Validation: Validates a number between selected minimum and maximum value";
        }

        /// <summary>
        /// The To xml element.
        /// </summary>
        /// <returns>The <see cref="XElement"/>.</returns>
        public override XElement ToXElement()
        {
            // LINQ to XML writes each bound as ISO 8601 text with its offset, so a bound at +02:00
            // keeps that offset in the attribute.
            var element = new XElement(
                 Constants.SteRange,
                 new XAttribute(Constants.SteMinimumValue, MinimumValue),
                 new XAttribute(Constants.SteMaximumValue, MaximumValue));
            // The base class then adds its own part to this element.
            ApplyBaseXElements(element);
            return element;
        }

        /// <summary>
        /// Clone object.
        /// </summary>
        /// <returns>The <see cref="ValidationsBase"/>.</returns>
        public override ValidationsBase Clone()
        {
            // Fills the backing fields directly, so no OnPropertyChanged call fires while the copy
            // is built.
            var clone = new RangeDateTimeOffset()
            {
                _maximumValue = MaximumValue,
                _minimumValue = MinimumValue
            };
            ApplyValidationsBase(clone);
            return clone;
        }

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="validationsBase">The validation.</param>
        public override void Update(ValidationsBase validationsBase)
        {
            // Only another RangeDateTimeOffset supplies bounds; other rule types leave them
            // unchanged, though UpdateValidationsBase still runs.
            var obj = validationsBase as RangeDateTimeOffset;
            if (obj != null)
            {
                _maximumValue = obj.MaximumValue;
                _minimumValue = obj.MinimumValue;
            }
            UpdateValidationsBase(validationsBase);
        }

        /// <summary>
        /// The from xml element.
        /// </summary>
        /// <param name="element">The element<see cref="XElement"/>.</param>
        /// <returns>The <see cref="RangeDateTimeOffset"/>.</returns>
        public static RangeDateTimeOffset ParseXElement(XElement element)
        {
            // Null for any other name; Parse checks the name first, so its range path never
            // receives null.
            if (element.Name != Constants.SteRange) return null;
            var range = new RangeDateTimeOffset();
            DateTimeOffset value;
            var attribute = element.Attribute(Constants.SteMinimumValue);
            if (attribute != null)
            {
                // Text without an offset is read with the local time zone's offset. Text that
                // fails to parse gives MinValue, the same as a missing attribute.
                if (DateTimeOffset.TryParse(attribute.Value, out value))
                {
                    range._minimumValue = value;
                }
                else
                {
                    range._minimumValue = DateTimeOffset.MinValue;
                }
            }
            attribute = element.Attribute(Constants.SteMaximumValue);

            if (attribute != null)
            {
                if (DateTimeOffset.TryParse(attribute.Value, out value))
                {
                    range._maximumValue = value;
                }
                else
                {
                    // E.g. a maximum of "soon" fails and becomes DateTimeOffset.MaxValue.
                    range._maximumValue = DateTimeOffset.MaxValue;
                }
            }
            // Runs after both bounds are set on the new object.
            ParseXElement(element, range);
            return range;
        }
        /// <summary>
        /// Parses PEM Validation XElement and returns RangeDateTimeOffset object
        /// </summary>
        /// <param name="element">PEM Validation Element</param>
        /// <returns>RangeDateTimeOffset object</returns>
        public static RangeDateTimeOffset ParsePemXElement(XElement element)
        {
            // Mirror of ParseXElement for the old-format names, with the same fallbacks and
            // local-offset rule.
            if (element.Name != Constants.PemRange) return null;
            var range = new RangeDateTimeOffset();
            DateTimeOffset value;
            var attribute = element.Attribute(Constants.PemMinimumValue);
            if (attribute != null)
            {
                if (DateTimeOffset.TryParse(attribute.Value, out value))
                {
                    range._minimumValue = value;
                }
                else
                {
                    range._minimumValue = DateTimeOffset.MinValue;
                }
            }
            attribute = element.Attribute(Constants.PemMaximumValue);

            if (attribute != null)
            {
                if (DateTimeOffset.TryParse(attribute.Value, out value))
                {
                    range._maximumValue = value;
                }
                else
                {
                    range._maximumValue = DateTimeOffset.MaxValue;
                }
            }
            // The base-class old-format overload receives the same element and object.
            ParsePemXElement(element, range);
            return range;
        }
        public override string ToString()
        {
            // Lists the bounds in the current culture, then the three base-class error-message
            // values.
            return String.Format("Range({0},{1}) - [{2},{3},{4}]", MinimumValue, MaximumValue, ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
        #endregion
    }
}
