using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// The validation rules of one conceptual property. Adding or removing a rule, or editing one,
    /// is reported to the owning extension, which writes the rules back to the model.
    /// </summary>
    [Editor(typeof(ValidationsCollectionEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ValidationsCollectionConverter))]
    public class ValidationsCollection : Collection<ValidationsBase>
    {
        private readonly IExtensionBase _parent;

        /// <summary>
        /// Lowercased, trimmed Type of the property, such as "int32" or "string"; it decides which
        /// rules fit.
        /// </summary>
        public readonly string AttributeType;

        /// <summary>
        /// Set while Replace runs, so that its clear and adds report one change, not one each.
        /// </summary>
        private bool _replacing;

        public ValidationsCollection(IExtensionBase parent, string attributeType)
        {
            _parent = parent;
            AttributeType = attributeType;
        }

        public void OnPropertyChanged()
        {
            if (_parent != null && !_replacing)
            {
                _parent.HandlePropertyChanged();
            }
        }

        /// <summary>
        /// Puts the given rules in place of the current ones and reports it once.
        /// </summary>
        public void Replace(IEnumerable<ValidationsBase> validations)
        {
            _replacing = true;
            try
            {
                Clear();
                foreach (var validationsBase in validations)
                {
                    Add(validationsBase);
                }
            }
            finally
            {
                _replacing = false;
            }
            OnPropertyChanged();
        }

        /// <summary>
        /// The rule types that fit the property's type, in the mapping that PropertyExtension.Parse
        /// uses; Required and CustomValidation fit every type.
        /// </summary>
        public Type[] GetValidationTypes()
        {
            var types = new List<Type>();
            switch (AttributeType)
            {
                case "int16":
                    types.Add(typeof(RangeInt16));
                    break;
                case "int32":
                    types.Add(typeof(RangeInt32));
                    break;
                case "int64":
                    types.Add(typeof(RangeInt64));
                    break;
                case "single":
                    types.Add(typeof(RangeSingle));
                    break;
                case "double":
                    types.Add(typeof(RangeDouble));
                    break;
                case "decimal":
                    types.Add(typeof(RangeDecimal));
                    break;
                case "datetime":
                    types.Add(typeof(RangeDateTime));
                    break;
                case "datetimeoffset":
                    types.Add(typeof(RangeDateTimeOffset));
                    break;
                case "time":
                    types.Add(typeof(RangeTimeSpan));
                    break;
                case "string":
                    types.Add(typeof(RegularExpression));
                    types.Add(typeof(StringLength));
                    break;
            }
            types.Add(typeof(Required));
            types.Add(typeof(CustomValidation));
            return types.ToArray();
        }

        protected override void InsertItem(int index, ValidationsBase item)
        {
            item.Collection = this;
            base.InsertItem(index, item);
            OnPropertyChanged();
        }

        protected override void SetItem(int index, ValidationsBase item)
        {
            this[index].Collection = null;
            item.Collection = this;
            base.SetItem(index, item);
            OnPropertyChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Collection = null;
            base.RemoveItem(index);
            OnPropertyChanged();
        }

        protected override void ClearItems()
        {
            foreach (var validationsBase in this)
            {
                validationsBase.Collection = null;
            }
            base.ClearItems();
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Shows the collection, with an empty summary line like the display group, as one expandable
    /// row per rule: the rule's text as its value, its description as the row's description.
    /// </summary>
    public class ValidationsCollectionConverter : SteDisplayConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var properties = new PropertyDescriptorCollection(null);
            var collection = value as ValidationsCollection;
            if (collection != null)
            {
                for (int index = 0; index < collection.Count; index++)
                {
                    properties.Add(new ValidationPropertyDescriptor(collection[index], index));
                }
            }
            return properties;
        }

        /// <summary>
        /// One rule of the collection as a grid row.
        /// </summary>
        private class ValidationPropertyDescriptor : PropertyDescriptor
        {
            private readonly ValidationsBase _validation;

            public ValidationPropertyDescriptor(ValidationsBase validation, int index)
                : base("Validation" + index, null)
            {
                _validation = validation;
            }

            public override string DisplayName
            {
                get { return _validation.GetType().Name; }
            }

            public override string Description
            {
                get { return _validation.GetDescription(); }
            }

            public override string Category
            {
                get { return Constants.Category; }
            }

            public override Type ComponentType
            {
                get { return typeof(ValidationsCollection); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return _validation.GetType(); }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                return _validation;
            }

            /// <summary>
            /// The rule is edited through its own fields, which report their changes themselves.
            /// </summary>
            public override void SetValue(object component, object value)
            {
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Edits the rules in a collection editor whose new items are the rules that fit the property's
    /// type. The editor works on copies: Cancel leaves the rules as they were, and OK carries the
    /// edits back into them.
    /// </summary>
    public class ValidationsCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// The collection being edited. It is static because CollectionEditor may ask for the
        /// new-item types from its own constructor, before a field of this class could be set.
        /// </summary>
        private static ValidationsCollection _editing;

        /// <summary>
        /// False on the instance that the grid shares between properties; true on the one made for
        /// each edit.
        /// </summary>
        private readonly bool _ownEdit;

        /// <summary>
        /// Maps each copy handed to the editor back to the rule it was made from.
        /// </summary>
        private readonly Dictionary<ValidationsBase, ValidationsBase> _originals = new Dictionary<ValidationsBase, ValidationsBase>();

        /// <summary>
        /// The rules as they were when the editor opened, each with a copy of its fields, for Cancel.
        /// </summary>
        private readonly List<KeyValuePair<ValidationsBase, ValidationsBase>> _saved = new List<KeyValuePair<ValidationsBase, ValidationsBase>>();

        private ValidationsCollection _collection;

        public ValidationsCollectionEditor(Type type)
            : base(type)
        {
        }

        private ValidationsCollectionEditor(Type type, bool ownEdit)
            : base(type)
        {
            _ownEdit = ownEdit;
        }

        /// <summary>
        /// CollectionEditor keeps its new-item types once made, so each edit gets an editor of its
        /// own for the collection being edited.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var collection = value as ValidationsCollection;
            if (!_ownEdit && collection != null)
            {
                _editing = collection;
                try
                {
                    return new ValidationsCollectionEditor(CollectionType, true).EditValue(context, provider, value);
                }
                finally
                {
                    _editing = null;
                }
            }
            return base.EditValue(context, provider, value);
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(ValidationsBase);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return _editing != null ? _editing.GetValidationTypes() : base.CreateNewItemTypes();
        }

        protected override string GetDisplayText(object value)
        {
            return value.GetType().Name;
        }

        protected override object[] GetItems(object editValue)
        {
            var collection = editValue as ValidationsCollection;
            if (collection == null)
            {
                return base.GetItems(editValue);
            }
            _collection = collection;
            _originals.Clear();
            _saved.Clear();
            var items = new object[collection.Count];
            for (int index = 0; index < collection.Count; index++)
            {
                ValidationsBase copy = collection[index].Clone();
                _originals[copy] = collection[index];
                _saved.Add(new KeyValuePair<ValidationsBase, ValidationsBase>(collection[index], collection[index].Clone()));
                items[index] = copy;
            }
            return items;
        }

        /// <summary>
        /// Puts the rules back as they were; some collection forms (Mono's) carry each edit back as
        /// it is made, before OK or Cancel.
        /// </summary>
        protected override void CancelChanges()
        {
            if (_collection != null)
            {
                foreach (var pair in _saved)
                {
                    pair.Key.Update(pair.Value);
                }
                _collection.Replace(_saved.Select(n => n.Key));
            }
        }

        protected override object SetItems(object editValue, object[] value)
        {
            var collection = editValue as ValidationsCollection;
            if (collection == null)
            {
                return base.SetItems(editValue, value);
            }
            var validations = new List<ValidationsBase>();
            foreach (ValidationsBase item in value)
            {
                ValidationsBase original;
                if (_originals.TryGetValue(item, out original))
                {
                    original.Update(item);
                    validations.Add(original);
                }
                else
                {
                    validations.Add(item);
                }
            }
            collection.Replace(validations);
            return collection;
        }
    }
}
