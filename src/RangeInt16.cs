/*
 * Represents a 16-bit integer range rule, defaulting to 0 through 10, and converts it to and from
 * the designer's XML. ParseXElement handles the current-format element and ParsePemXElement the
 * older one. Both read the bounds with short.TryParse, then pass the element and the new object to
 * the two-argument base-class overload. ToXElement always writes the current format, so old-format
 * rules are saved in the new one. Clone and Update copy the bounds through the fields and leave
 * the rest to base-class helpers.
 */
namespace SelfTrackingEntityGenerator.EFExtension
{
    using System;
    using System.Xml.Linq;

    /// <summary>
    /// The RangeInt16 class.
    /// </summary>
    public class RangeInt16 : ValidationsBase
    {
        #region Fields
        /// <summary>
        /// Starts at 10, matching DefaultValue((short)10), so a property grid treats 10 as
        /// unchanged.
        /// </summary>
        private short _maximumValue = 10;

        /// <summary>
        /// Starts at 0, the field default, as the DefaultValue on MinimumValue states.
        /// </summary>
        private short _minimumValue;


        #endregion

        #region Properties

        /// <summary>
        /// The MaximumValue property.
        /// Get/Set the MaximumValue.
        /// </summary>
        /// <value>The Maximum value.</value>
        [System.ComponentModel.DefaultValue((short)10)]
        [System.ComponentModel.DisplayName("Maximum Value")]
        [System.ComponentModel.Description("Maximum value for the item being validated")]
        [System.ComponentModel.Category("Self Tracking Entity")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.ReadOnly(false)]
        public short MaximumValue
        {
            get
            {
                return _maximumValue;
            }
            set
            {
                // Each edit goes through OnPropertyChanged; NotifyParentProperty(true) has a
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
        [System.ComponentModel.DefaultValue((short)0)]
        [System.ComponentModel.DisplayName("Minimum Value")]
        [System.ComponentModel.Category("Self Tracking Entity")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.Description("Minimum value for the item being validated")]
        public short MinimumValue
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
            // LINQ to XML writes each short as plain digits, e.g. -5 as "-5", which short.TryParse
            // reads back.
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
            // Fills the backing fields, so the copy is built without OnPropertyChanged calls.
            var clone = new RangeInt16()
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
            // Bounds come only from another RangeInt16; other rule types leave them as they are,
            // though UpdateValidationsBase still runs.
            var obj = validationsBase as RangeInt16;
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
        /// <returns>The <see cref="RangeInt16"/>.</returns>
        public static RangeInt16 ParseXElement(XElement element)
        {
            // Null for any other element name; Parse checks the name first, so its range path
            // never receives null.
            if (element.Name != Constants.SteRange) return null;
            var range = new RangeInt16();
            short value;
            var attribute = element.Attribute(Constants.SteMinimumValue);
            if (attribute != null)
            {
                // Parsed in the current culture with integer rules only, so "1,000" and "1.5" both
                // fail.
                if (short.TryParse(attribute.Value, out value))
                {
                    range._minimumValue = value;
                }
                else
                {
                    // Failure sets 0, the same value a missing attribute leaves.
                    range._minimumValue = 0;
                }
            }
            attribute = element.Attribute(Constants.SteMaximumValue);

            if (attribute != null)
            {
                // Text outside -32768 to 32767 also fails, e.g. "40000" for the maximum.
                if (short.TryParse(attribute.Value, out value))
                {
                    range._maximumValue = value;
                }
                else
                {
                    // A failed maximum becomes 0, not the default 10, so "40000" with the default
                    // minimum gives the range 0 to 0.
                    range._maximumValue = 0;
                }
            }
            // Runs after both bounds are set on the new object.
            ParseXElement(element, range);
            return range;
        }

        /// <summary>
        /// Parses PEM Validation XElement and returns RangeInt16 object
        /// </summary>
        /// <param name="element">PEM Validation Element</param>
        /// <returns>RangeInt16 object</returns>
        public static RangeInt16 ParsePemXElement(XElement element)
        {
            // Mirror of ParseXElement for the old-format names, with the same parsing and
            // fallbacks.
            if (element.Name != Constants.PemRange) return null;
            var range = new RangeInt16();
            short value;
            var attribute = element.Attribute(Constants.PemMinimumValue);
            if (attribute != null)
            {
                if (short.TryParse(attribute.Value, out value))
                {
                    range._minimumValue = value;
                }
                else
                {
                    range._minimumValue = 0;
                }
            }
            attribute = element.Attribute(Constants.PemMaximumValue);

            if (attribute != null)
            {
                if (short.TryParse(attribute.Value, out value))
                {
                    range._maximumValue = value;
                }
                else
                {
                    range._maximumValue = 0;
                }
            }
            // The base-class old-format overload receives the same element and object.
            ParsePemXElement(element, range);
            return range;
        }
        public override string ToString()
        {
            // Lists the bounds, then the three base-class error-message values.
            return String.Format("Range({0},{1}) - [{2},{3},{4}]", MinimumValue, MaximumValue, ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
        #endregion
    }
}
