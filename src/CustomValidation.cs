/*
 * Holds a custom rule's validator type and method name beside the shared error message members,
 * and moves them between the Properties grid, XML attributes and copies. Edits made through the
 * properties are reported through the collection that holds the rule. Clone, Update and parsing
 * set the fields directly, so they report nothing. ToXElement and ParseXElement use one attribute
 * layout: the custom attributes first, then the shared ones through the base.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// Custom rule: a validator type and the name of its method that validates the value. It has
    /// no Pem form.
    /// </summary>
    public class CustomValidation : ValidationsBase
    {
        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName(Constants.ValidatorType),
         DefaultValue(""), NotifyParentProperty(true), Description("The type that performs the custom validation")]
        public string ValidatorType
        {
            get { return _validatorType; }
            set
            {
                _validatorType = value;
                // Tells the collection the rule sits in, if there is one, so the owning extension
                // writes the edit back to the model.
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category("Self Tracking Entity"), DisplayName(Constants.Method),
         DefaultValue(""), NotifyParentProperty(true), Description("The method of the validator type that performs the custom validation")]
        public string Method
        {
            get { return _method; }
            set
            {
                _method = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both names start empty, so a new rule, or one parsed without these attributes, writes
        /// empty attributes rather than none.
        /// </summary>
        private string _validatorType = String.Empty;
        private string _method = String.Empty;

        public override string GetDescription()
        {
            return "Custom Validation: Validates with the given method of the given validator type";
        }

        public override XElement ToXElement()
        {
            var result = new XElement(Constants.SteCustomValidation, new XAttribute(Constants.SteValidatorType, ValidatorType),
                                      new XAttribute(Constants.SteMethod, Method));
            ApplyBaseXElements(result);
            return result;
        }

        public override ValidationsBase Clone()
        {
            // The initializer sets fields rather than properties, so making the copy notifies
            // nobody.
            var result = new CustomValidation
            {
                _validatorType = ValidatorType,
                _method = Method
            };
            ApplyValidationsBase(result);
            return result;
        }

        public override void Update(ValidationsBase validationsBase)
        {
            // A rule of another type leaves both names unchanged; only the shared error members
            // are taken from it.
            var item = validationsBase as CustomValidation;
            if (item != null)
            {
                _validatorType = item.ValidatorType;
                _method = item.Method;
            }
            UpdateValidationsBase(validationsBase);
        }

        /// <summary>
        /// Returns null for other element names. Missing attributes stay empty.
        /// </summary>
        public static CustomValidation ParseXElement(XElement element)
        {
            if (element.Name != Constants.SteCustomValidation) return null;
            var result = new CustomValidation();
            XAttribute att = element.Attribute(Constants.SteValidatorType);
            if (att != null)
            {
                result._validatorType = att.Value;
            }
            att = element.Attribute(Constants.SteMethod);
            if (att != null)
            {
                result._method = att.Value;
            }
            // The base's overload of the same name reads the shared error attributes into the new
            // rule.
            ParseXElement(element, result);
            return result;
        }

        public override string ToString()
        {
            return String.Format("CustomValidation({0},{1}) - [{2},{3},{4}]", ValidatorType, Method,
                ErrorMessage, ErrorMessageResourceName, ErrorMessageResourceType);
        }
    }
}
