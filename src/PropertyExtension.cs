/*
 * Attaches self-tracking-entity display and validation settings to one conceptual-model property
 * in the Entity Designer, and keeps them in step with that property's XML element. The constructor
 * builds an SteDisplay and, when the element has a Type attribute, a ValidationsCollection keyed
 * by the lowercased type. Parse then fills both from child elements, preferring the current Ste
 * format and falling back to the older Pem format. Later changes go through HandlePropertyChanged,
 * which rewrites the Ste elements inside a designer change scope under a per-instance mutex. The
 * _loading flag blocks that write-back while Parse is still reading.
 */
namespace SelfTrackingEntityGenerator.EFExtension
{
    using System;
    using System.Threading;
    using System.Xml.Linq;

    using Microsoft.Data.Entity.Design.Extensibility;

    /// <summary>
    /// Self STE Display and Validation Property Extension
    /// </summary>
    public class PropertyExtension : IExtensionBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Designer context passed in by the factory; when it is null, HandlePropertyChanged never
        /// writes to the model.
        /// </summary>
        private readonly PropertyExtensionContext _context;

        /// <summary>
        /// The property's own element in the model: Parse reads its children and
        /// HandlePropertyChanged edits them in place.
        /// </summary>
        private readonly XElement _modelElement;

        /// <summary>
        /// Display settings, created in the constructor and filled by Parse.
        /// </summary>
        private SteDisplay _steDisplay;

        /// <summary>
        /// Rules for this property; stays null when the element has no Type attribute.
        /// </summary>
        private ValidationsCollection _validations;

        /// <summary>
        /// True only while Parse runs, so any HandlePropertyChanged call made during loading writes
        /// nothing back.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Unnamed, so it serializes write-backs of this instance only; a Mutex is re-entrant for
        /// the thread that holds it, so a nested HandlePropertyChanged on the same thread does not
        /// block.
        /// </summary>
        private readonly Mutex _mutex;
        #endregion

        #region Constructors & Destructors
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="element">Designer element</param>
        /// <param name="context">Designer Context</param>
        public PropertyExtension(XElement element, PropertyExtensionContext context)
        {
            _modelElement = element;
            _context = context;
            // Must exist before Parse, which fills it from the element.
            _steDisplay = new SteDisplay(this);
            XAttribute xAttribute = element.Attribute(XName.Get("Type"));
            // The type name is lowercased and trimmed to match the switch labels in Parse, e.g.
            // "Int32" becomes "int32".
            if (xAttribute != null) _validations = new ValidationsCollection(this, xAttribute.Value.ToLower().Trim());
            // Created before Parse because Parse can end by calling HandlePropertyChanged, which
            // waits on this mutex.
            _mutex = new Mutex();
            Parse();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The <see cref="SteDisplay" />
        /// </summary>
        [System.ComponentModel.DisplayName("STE Display")]
        [System.ComponentModel.Description("Provides a general-purpose attribute that lets you specify localizable strings for types and members of entity partial classes")]
        [System.ComponentModel.Category("Self Tracking Entity")]
        public SteDisplay Display
        {
            get
            {
                return _steDisplay;
            }
            set
            {
                // Assigning a new display object writes it into the model element at once.
                _steDisplay = value;
                HandlePropertyChanged();
            }
        }

        /// <summary>
        /// The <see cref="ValidationsCollection" />
        /// </summary>
        [System.ComponentModel.Description("Constraint or a test that states certain restrictions or criteria on a data field for the purpose of (but not limited to) maintaining the integrity and correctness of data")]
        [System.ComponentModel.DisplayName("STE Validations")]
        [System.ComponentModel.Category("Self Tracking Entity")]
        public ValidationsCollection Validations
        {
            get
            {
                return _validations;
            }
            set
            {
                _validations = value;
                // Assigning a new collection rebuilds the stored validations element from it at
                // once.
                HandlePropertyChanged();
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Parses
        /// 1. Data Annotations
        /// 2. Custom Annotations defined for Entity Framework Entity Designer
        /// 3. Self Tracking Entity Generator Custom Annotations
        /// </summary>
        protected void Parse()
        {
            // Set when old-format display text or validations are read, so that they are converted
            // and stored in the current format.
            bool scan = false;
            // Suppresses write-back until both display and validations have been read.
            _loading = true;

            // Current-format display elements win, and the older format is read only when none
            // exists. HandlePropertyChanged adds current-format elements without removing old
            // ones, so after a conversion this order makes later loads ignore the old data.
            if (_modelElement.Element(Constants.SteDisplay) != null)
            {
                foreach (var element in _modelElement.Elements(Constants.SteDisplay))
                {
                    _steDisplay.ParseXElement(element);
                }
            }
            else if (_modelElement.Element(Constants.PemDisplay) != null)
            {
                foreach (var element in _modelElement.Elements(Constants.PemDisplay))
                {
                    _steDisplay.ParsePemXElement(element);
                    scan = true;
                }
            }

            if (_modelElement.Element(Constants.SteValidations) != null)
            {
                foreach (var element in _modelElement.Elements(Constants.SteValidations))
                {
                    // Each child of each current-format validations element is read; a child whose
                    // name matches none of the branches below is skipped.
                    foreach (var childElement in element.Elements())
                    {
                        if(childElement.Name == Constants.SteRange)
                        {
                            // Range rules are chosen by the lowercased property type, e.g. "int32"
                            // gives RangeInt32; a type with no case here, such as "string", adds
                            // nothing for the range child.
                            switch (_validations.AttributeType)
                            {
                                case "int16":
                                    _validations.Add(RangeInt16.ParseXElement(childElement));
                                    break;
                                case "int32":
                                    _validations.Add(RangeInt32.ParseXElement(childElement));
                                    break;
                                case "int64":
                                    _validations.Add(RangeInt64.ParseXElement(childElement));
                                    break;
                                case "single":
                                    _validations.Add(RangeSingle.ParseXElement(childElement));
                                    break;
                                case "double":
                                    _validations.Add(RangeDouble.ParseXElement(childElement));
                                    break;
                                case "decimal":
                                    _validations.Add(RangeDecimal.ParseXElement(childElement));
                                    break;
                                case "datetime":
                                    _validations.Add(RangeDateTime.ParseXElement(childElement));
                                    break;
                                case "datetimeoffset":
                                    _validations.Add(RangeDateTimeOffset.ParseXElement(childElement));
                                    break;
                                case "time":
                                    _validations.Add(RangeTimeSpan.ParseXElement(childElement));
                                    break;
                            }
                        }
                        else if (childElement.Name == Constants.SteRequired)
                        {
                            _validations.Add(Required.ParseXElement(childElement));
                        }
                        else if (childElement.Name == Constants.SteRegularExpression)
                        {
                            _validations.Add(RegularExpression.ParseXElement(childElement));
                        }
                        else if (childElement.Name == Constants.SteStringLength)
                        {
                            _validations.Add(StringLength.ParseXElement(childElement));
                        }
                        else if (childElement.Name == Constants.SteCustomValidation)
                        {
                            _validations.Add(CustomValidation.ParseXElement(childElement));
                        }
                    }
                }
            }
            else if (_modelElement.Element(Constants.PemValidations) != null)
            {
                foreach (var element in _modelElement.Elements(Constants.PemValidations))
                {
                    // Any old-format validations element, even an empty one, marks the property
                    // for conversion.
                    scan = true;
                    foreach (var childElement in element.Elements())
                    {
                        // Same dispatch as the current-format branch but through the old-format
                        // parsers; only range, required, regular-expression and string-length
                        // children are recognized here.
                        if (childElement.Name == Constants.PemRange)
                        {
                            switch (_validations.AttributeType)
                            {
                                case "int16":
                                    _validations.Add(RangeInt16.ParsePemXElement(childElement));
                                    break;
                                case "int32":
                                    _validations.Add(RangeInt32.ParsePemXElement(childElement));
                                    break;
                                case "int64":
                                    _validations.Add(RangeInt64.ParsePemXElement(childElement));
                                    break;
                                case "single":
                                    _validations.Add(RangeSingle.ParsePemXElement(childElement));
                                    break;
                                case "double":
                                    _validations.Add(RangeDouble.ParsePemXElement(childElement));
                                    break;
                                case "decimal":
                                    _validations.Add(RangeDecimal.ParsePemXElement(childElement));
                                    break;
                                case "datetime":
                                    _validations.Add(RangeDateTime.ParsePemXElement(childElement));
                                    break;
                                case "datetimeoffset":
                                    _validations.Add(RangeDateTimeOffset.ParsePemXElement(childElement));
                                    break;
                                case "time":
                                    _validations.Add(RangeTimeSpan.ParsePemXElement(childElement));
                                    break;
                            }
                        }
                        else if (childElement.Name == Constants.PemRequired)
                        {
                            _validations.Add(Required.ParsePemXElement(childElement));
                        }
                        else if (childElement.Name == Constants.PemRegularExpression)
                        {
                            _validations.Add(RegularExpression.ParsePemXElement(childElement));
                        }
                        else if (childElement.Name == Constants.PemStringLength)
                        {
                            _validations.Add(StringLength.ParsePemXElement(childElement));
                        }
                    }
                }
            }

            // Reset before the write-back below, which would otherwise be skipped.
            _loading = false;
            // Old-format data is saved once, after loading, in the current format.
            if (scan) HandlePropertyChanged();
        }
        #endregion

        #region Events


        #region HandlePropertyChanged
        /// <summary>
        /// Handles property changed event
        /// </summary>
        public void HandlePropertyChanged()
        {
            // Held across the whole write-back and released in finally, even when the scope or
            // serialization throws.
            _mutex.WaitOne();
            try
            {
                // With no context, or while loading, nothing is written, though the mutex is still
                // taken and released.
                if (_context != null && !_loading)
                {
                    // All edits share one designer change scope, which is completed only after
                    // every element has been written.
                    using (EntityDesignerChangeScope scope = _context.CreateChangeScope("STE Property Validation Event"))
                    {
                        XElement element;
                        // Only the first display element is looked up; it is updated in place,
                        // otherwise a new one is appended.
                        if (_modelElement.Element(Constants.SteDisplay) != null)
                        {
                            element = _modelElement.Element(Constants.SteDisplay);
                            _steDisplay.UpdateXElement(element);
                        }
                        else
                        {
                            _modelElement.Add(_steDisplay.ToXElement());
                        }

                        // Validations are replaced, not merged. Element returns only the first
                        // match, so that one element is removed per call. A new element is then
                        // built from the collection in its order, e.g. Required followed by a
                        // range gives two children in that order.
                        if (_modelElement.Element(Constants.SteValidations) != null)
                        {
                            element = _modelElement.Element(Constants.SteValidations);
                            if (element != null) element.Remove();
                        }
                        element = new XElement(Constants.SteValidations);
                        _modelElement.Add(element);
                        foreach (var validationsBase in Validations)
                        {
                            element.Add(validationsBase.ToXElement());
                        }

                        scope.Complete();
                    }
                }
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }
        #endregion
        #endregion

        #region Dispose
        /// <summary>
        /// Makes repeated Dispose calls no-ops, so the mutex is closed once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Disposes this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes this instance
        /// </summary>
        /// <param name="disposing">Disposing flag</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only the explicit Dispose path closes the mutex; the model element and context
                // are left untouched.
                if (disposing)
                {
                    _mutex.Dispose();
                }

                _disposed = true;
            }
        }

        #endregion
    }

}
