/*
 * Holds a display name, description and resource type and shows them in a property grid as one
 * expandable item through SteDisplayConverter. Each setter forwards the change to the parent.
 * Setting a resource type makes Name and Description read-only. Values come from either the Ste or
 * the Pem XML form. They are written either as a new Ste element or into an existing element in
 * place. The converter refreshes the read-only state each time the grid lists the properties and
 * fixes their order.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    [TypeConverter(typeof(SteDisplayConverter))]
    public class SteDisplay
    {
        /// <summary>
        /// May be null, in which case changes notify nobody.
        /// </summary>
        private readonly IExtensionBase _parent;

        public SteDisplay(IExtensionBase parent)
        {
            _parent = parent;
        }

        [ReadOnly(false), Category("Self Tracking Entity"),
         DefaultValue(""), NotifyParentProperty(true), Description("A value that is used for display in the UI")]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        [ReadOnly(false), Category("Self Tracking Entity"),
         DefaultValue(""), NotifyParentProperty(true), Description("A value that is used to display a description in the UI")]
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after a change. That pass
        /// goes through SteDisplayConverter.GetProperties again and picks up the new read-only
        /// state of Name and Description.
        /// </summary>
        [ReadOnly(false), Category("Self Tracking Entity"),
         DefaultValue(""), NotifyParentProperty(true), Description("The type of the resource that contains the Name and Description properties"),
         TypeConverter(typeof(ExclusiveListConverter)),
         Editor(typeof(DisplayResourceTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
         RefreshProperties(RefreshProperties.All)]
        public string ResourceType
        {
            get { return _resourceType; }
            set
            {
                _resourceType = value;
                // The read-only state is updated before the parent is notified, so anything
                // reacting to the notification sees Name and Description already locked or
                // unlocked.
                UpdateReadOnlyAttribute();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Empty strings match the DefaultValue("") attributes, so a new instance shows as
        /// unchanged.
        /// </summary>
        private string _name = string.Empty;
        private string _description = string.Empty;
        private string _resourceType = string.Empty;

        public void OnPropertyChanged()
        {
            if (_parent != null)
            {
                _parent.HandlePropertyChanged();
            }
        }

        public void ParseXElement(XElement element)
        {
            // Any other element name leaves the object untouched without an error. The fields are
            // set directly, so loading does not notify the parent.
            if (element.Name == Constants.SteDisplay)
            {
                XAttribute att = element.Attribute(Constants.SteDisplayName);
                if (att != null) _name = att.Value;
                att = element.Attribute(Constants.SteDisplayDescription);
                if (att != null) _description = att.Value;
                att = element.Attribute(Constants.SteDisplayResourceType);
                if (att != null)
                {
                    _resourceType = att.Value;
                    // The read-only state is refreshed only when the resource type attribute is
                    // present; otherwise it keeps whatever state it had.
                    UpdateReadOnlyAttribute();
                }
            }
        }

        public void ParsePemXElement(XElement element)
        {
            // The Pem form carries no resource type, so only Name and Description are read and the
            // read-only state is left alone.
            if (element.Name == Constants.PemDisplay)
            {
                XAttribute att = element.Attribute(Constants.PemDisplayName);
                if (att != null) _name = att.Value;
                att = element.Attribute(Constants.PemDisplayDescription);
                if (att != null) _description = att.Value;
            }
        }

        public XElement ToXElement()
        {
            // All three attributes are always written, empty ones included; with no resource type
            // the output carries an empty resource type attribute.
            return new XElement(Constants.SteDisplay, new XAttribute(Constants.SteDisplayName, Name),
                                new XAttribute(Constants.SteDisplayDescription, Description),
                                new XAttribute(Constants.SteDisplayResourceType, ResourceType));
        }

        public void UpdateXElement(XElement element)
        {
            // Edits the given element in place: existing attributes are overwritten and missing
            // ones added. The element name is not checked, and other attributes are kept.
            XAttribute att = element.Attribute(Constants.SteDisplayName);
            if (att != null) att.Value = Name;
            else element.Add(new XAttribute(Constants.SteDisplayName, Name));
            att = element.Attribute(Constants.SteDisplayDescription);
            if (att != null) att.Value = Description;
            else element.Add(new XAttribute(Constants.SteDisplayDescription, Description));
            att = element.Attribute(Constants.SteDisplayResourceType);
            if (att != null) att.Value = ResourceType;
            else element.Add(new XAttribute(Constants.SteDisplayResourceType, ResourceType));
        }

        /// <summary>
        /// Makes Name and Description read-only whenever a resource type is set, because the values
        /// then come from the resource. The private field of the ReadOnlyAttribute is changed by
        /// reflection, and since TypeDescriptor caches that attribute per type, SteDisplayConverter
        /// calls this again for each object it lists, so the grid shows that object's own state.
        /// </summary>
        internal void UpdateReadOnlyAttribute()
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(GetType())["Name"];
            var readOnlyAttribute = (ReadOnlyAttribute) descriptor.Attributes[typeof (ReadOnlyAttribute)];
            FieldInfo isReadOnly = readOnlyAttribute.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            // For example, a resource type of "Strings" locks both properties, and setting it back
            // to "" or null unlocks them. If the field is not found, nothing changes and both stay
            // editable.
            if (isReadOnly != null) isReadOnly.SetValue(readOnlyAttribute, !string.IsNullOrEmpty(_resourceType));


            descriptor = TypeDescriptor.GetProperties(GetType())["Description"];
            readOnlyAttribute = (ReadOnlyAttribute)descriptor.Attributes[typeof(ReadOnlyAttribute)];
            isReadOnly = readOnlyAttribute.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            if (isReadOnly != null) isReadOnly.SetValue(readOnlyAttribute, !string.IsNullOrEmpty(_resourceType));
        }
    }

    public class SteDisplayConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // An empty string leaves the collapsed row next to the expandable item blank instead
            // of showing the type name.
            if (destinationType == typeof(string))
            {
                return string.Empty;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning true lets the grid expand the item into its own properties.
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var display = value as SteDisplay;
            if (display != null) display.UpdateReadOnlyAttribute();
            // Sort fixes the order as ResourceType, Name, Description instead of alphabetical, and
            // the caller's attribute filter is passed on.
            return TypeDescriptor.GetProperties(typeof (SteDisplay), attributes).Sort(new[] {"ResourceType", "Name", "Description"});
        }
    }
}
