using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// Base of every validation rule: the error message members that all rules share, and the
    /// link to the collection that reports a rule's edits to the owning extension.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class ValidationsBase
    {
        [ReadOnly(false), Category(Constants.Category), DisplayName(Constants.ErrorMessage),
         DefaultValue(""), NotifyParentProperty(true), Description("Error message shown when the validation fails")]
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category(Constants.Category), DisplayName(Constants.ErrorMessageResourceName),
         DefaultValue(""), NotifyParentProperty(true), Description("Name of the resource that holds the error message")]
        public string ErrorMessageResourceName
        {
            get { return _errorMessageResourceName; }
            set
            {
                _errorMessageResourceName = value;
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category(Constants.Category), DisplayName(Constants.ErrorMessageResourceType),
         DefaultValue(""), NotifyParentProperty(true), Description("Type of the resource that holds the error message")]
        public string ErrorMessageResourceType
        {
            get { return _errorMessageResourceType; }
            set
            {
                _errorMessageResourceType = value;
                OnPropertyChanged();
            }
        }

        private string _errorMessage = String.Empty;
        private string _errorMessageResourceName = String.Empty;
        private string _errorMessageResourceType = String.Empty;

        /// <summary>
        /// Set by the collection while the rule sits in it; a copy in no collection notifies nobody.
        /// </summary>
        internal ValidationsCollection Collection;

        public void OnPropertyChanged()
        {
            if (Collection != null)
            {
                Collection.OnPropertyChanged();
            }
        }

        public abstract string GetDescription();

        public abstract XElement ToXElement();

        public abstract ValidationsBase Clone();

        public abstract void Update(ValidationsBase validationsBase);

        protected void ApplyBaseXElements(XElement element)
        {
            element.Add(new XAttribute(Constants.SteErrorMessage, ErrorMessage),
                        new XAttribute(Constants.SteErrorMessageResourceName, ErrorMessageResourceName),
                        new XAttribute(Constants.SteErrorMessageResourceType, ErrorMessageResourceType));
        }

        /// <summary>
        /// Copies the shared members into a clone; fields are set directly, so nothing is notified.
        /// </summary>
        protected void ApplyValidationsBase(ValidationsBase validationsBase)
        {
            validationsBase._errorMessage = ErrorMessage;
            validationsBase._errorMessageResourceName = ErrorMessageResourceName;
            validationsBase._errorMessageResourceType = ErrorMessageResourceType;
        }

        protected void UpdateValidationsBase(ValidationsBase validationsBase)
        {
            _errorMessage = validationsBase.ErrorMessage;
            _errorMessageResourceName = validationsBase.ErrorMessageResourceName;
            _errorMessageResourceType = validationsBase.ErrorMessageResourceType;
        }

        /// <summary>
        /// Reads the shared members; absent attributes keep their current values.
        /// </summary>
        protected static void ParseXElement(XElement element, ValidationsBase validationsBase)
        {
            XAttribute att = element.Attribute(Constants.SteErrorMessage);
            if (att != null) validationsBase._errorMessage = att.Value;
            att = element.Attribute(Constants.SteErrorMessageResourceName);
            if (att != null) validationsBase._errorMessageResourceName = att.Value;
            att = element.Attribute(Constants.SteErrorMessageResourceType);
            if (att != null) validationsBase._errorMessageResourceType = att.Value;
        }

        /// <summary>
        /// Pem variant; the Pem format has an error message only.
        /// </summary>
        protected static void ParsePemXElement(XElement element, ValidationsBase validationsBase)
        {
            XAttribute att = element.Attribute(Constants.PemErrorMessage);
            if (att != null) validationsBase._errorMessage = att.Value;
        }
    }
}
