/*
 * Represents a DateTime range rule and converts it to and from the designer's XML. A new rule
 * spans DateTime.MinValue to DateTime.MaxValue. ParseXElement reads the current-format element and
 * ParsePemXElement the older one; each fills the bounds from attributes before passing the element
 * and the new object to the two-argument base-class overload. ToXElement always writes the current
 * format, so a rule loaded from old XML is saved back in the new one. Clone and Update copy the
 * bounds through the fields and leave the rest to base-class helpers.
 */
namespace SelfTrackingEntityGenerator.EFExtension
{
    using System;
    using System.Xml.Linq;


    /// <summary>
    /// The RangeDateTime class.
    /// </summary>
    public class RangeDateTime : ValidationsBase
    {
        #region Fields
        /// <summary>
        /// Widest possible span by default, so a rule with no bounds read from XML keeps MinValue
        /// to MaxValue.
        /// </summary>
        private DateTime _maximumValue = DateTime.MaxValue;

        private DateTime _minimumValue = DateTime.MinValue;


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
        public DateTime MaximumValue
        {
            get
            {
                return _maximumValue;
            }
            set
            {
                // Each edit goes through OnPropertyChanged; NotifyParentProperty(true) makes a
                // property grid refresh the owning entry too.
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
        public DateTime MinimumValue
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
            // LINQ to XML stores each DateTime as ISO 8601 text through XmlConvert, and
            // DateTime.TryParse in ParseXElement accepts that form.
            var element = new XElement(
                 Constants.SteRange,
                 new XAttribute(Constants.SteMinimumValue, MinimumValue),
                 new XAttribute(Constants.SteMaximumValue, MaximumValue));
            // The base class then adds its own part to the same element.
            ApplyBaseXElements(element);
            return element;
        }

        /// <summary>
        /// Clone object.
        /// </summary>
        /// <returns>The <see cref="ValidationsBase"/>.</returns>
        public override ValidationsBase Clone()
        {
            // Sets the backing fields, not the properties, so building the clone makes no
            // OnPropertyChanged calls.
            var clone = new RangeDateTime()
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
            // Bounds are copied only from another RangeDateTime; any other ValidationsBase leaves
            // them unchanged but still reaches UpdateValidationsBase.
            var obj = validationsBase as RangeDateTime;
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
        /// <returns>The <see cref="RangeDateTime"/>.</returns>
        public static RangeDateTime ParseXElement(XElement element)
        {
            // Null for any other element name; Parse only calls this for range children, so that
            // caller never gets null.
            if (element.Name != Constants.SteRange) return null;
            var range = new RangeDateTime();
            DateTime value;
            var attribute = element.Attribute(Constants.SteMinimumValue);
            if (attribute != null)
            {
                // A missing attribute keeps the default, and text that fails to parse falls back
                // to the same value, so both give MinValue. TryParse here uses the current
                // culture.
                if (DateTime.TryParse(attribute.Value, out value))
                {
                    range._minimumValue = value;
                }
                else
                {
                    range._minimumValue = DateTime.MinValue;
                }
            }
            attribute = element.Attribute(Constants.SteMaximumValue);

            if (attribute != null)
            {
                if (DateTime.TryParse(attribute.Value, out value))
                {
                    range._maximumValue = value;
                }
                else
                {
                    // E.g. a maximum of "next week" fails to parse and becomes DateTime.MaxValue.
                    range._maximumValue = DateTime.MaxValue;
                }
            }
            // Called last, after both bounds are set on the new object.
            ParseXElement(element, range);
            return range;
        }
        /// <summary>
        /// Parses PEM Validation XElement and returns RangeDateTime object
        /// </summary>
        /// <param name="element">PEM Validation Element</param>
        /// <returns>RangeDateTime object</returns>
        public static RangeDateTime ParsePemXElement(XElement element)
        {
            // Mirror of ParseXElement for the old-format element and attribute names, with the
            // same fallbacks.
            if (element.Name != Constants.PemRange) return null;
            var range = new RangeDateTime();
            DateTime value;
            var attribute = element.Attribute(Constants.PemMinimumValue);
            if (attribute != null)
            {
                if (DateTime.TryParse(attribute.Value, out value))
                {
                    range._minimumValue = value;
                }
                else
                {
                    range._minimumValue = DateTime.MinValue;
                }
            }
            attribute = element.Attribute(Constants.PemMaximumValue);

            if (attribute != null)
            {
                if (DateTime.TryParse(attribute.Value, out value))
                {
                    range._maximumValue = value;
                }
                else
                {
                    range._maximumValue = DateTime.MaxValue;
                }
            }
            // The base-class old-format overload gets the same element and object.
            ParsePemXElement(element, range);
            return range;
        }
        public override string ToString()
        {
            // Shows the bounds, formatted in the current culture, followed by the three base-class
            // error-message values.
            return String.Format("Range({0},{1}) - [{2},{3},{4}]", MinimumValue, MaximumValue, ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
        #endregion
    }
}
