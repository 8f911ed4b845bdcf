/*
 * Holds a set of string settings, stores them as attributes of one XML element, and lets a
 * property grid edit them through a modal dialog. ParseXElement loads values from stored XML.
 * ToXElement builds a fresh element, and UpdateXElement writes into an existing one. Each property
 * setter reports the change to the parent. SteSettingsConverter blanks the grid text.
 * SteSettingsEditor copies the current values into the static Settings.SettingsInfo and shows a
 * dialog. On OK it returns a new SteSettings built from what the dialog left in that object.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// These attributes tie the type to the two classes below, so a property grid shows a blank
    /// value with a button that opens SteSettingsEditor.
    /// </summary>
    [Editor(typeof(SteSettingsEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(SteSettingsConverter))]
    public class SteSettings
    {
        /// <summary>
        /// Receives change notifications from OnPropertyChanged. EditValue passes it to the
        /// replacement instance, so that instance reports to the same parent. It may be null, in
        /// which case changes go unreported.
        /// </summary>
        internal readonly IExtensionBase Parent;

        /// <summary>
        /// Every field starts as an empty string rather than null, so a new instance can go
        /// straight to ToXElement. The two Enabled fields hold the text "True" or "False" as
        /// written by EditValue.
        /// </summary>
        private string _validationFilesFolderEnabled = string.Empty;
        private string _validationFilesFolder = string.Empty;
        private string _resourceFilesFolderEnabled = string.Empty;
        private string _resourceFilesFolder = string.Empty;
        private string _resourceNamespace = string.Empty;
        private string _projectWPF = string.Empty;
        private string _modelClassFolderWPF = string.Empty;
        private string _validationFilesFolderWPF = string.Empty;
        private string _resourceFilesFolderWPF = string.Empty;
        private string _projectSL = string.Empty;
        private string _modelClassFolderSL = string.Empty;
        private string _validationFilesFolderSL = string.Empty;
        private string _resourceFilesFolderSL = string.Empty;

        /// <summary>
        /// Parent may be null; see OnPropertyChanged.
        /// </summary>
        public SteSettings(IExtensionBase parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Kept as text, not bool. EditValue treats any value other than exactly "False" as
        /// enabled, so the empty default counts as enabled.
        /// </summary>
        public string ValidationFilesFolderEnabled
        {
            get
            {
                return _validationFilesFolderEnabled;
            }
            set
            {
                _validationFilesFolderEnabled = value;
                // Notifies on every assignment, even when the value is unchanged; the same holds
                // for every setter below.
                OnPropertyChanged();
            }
        }

        public string ValidationFilesFolder
        {
            get
            {
                return _validationFilesFolder;
            }
            set
            {
                _validationFilesFolder = value;
                OnPropertyChanged();
            }
        }

        public string ResourceFilesFolderEnabled
        {
            get
            {
                return _resourceFilesFolderEnabled;
            }
            set
            {
                _resourceFilesFolderEnabled = value;
                OnPropertyChanged();
            }
        }

        public string ResourceFilesFolder
        {
            get
            {
                return _resourceFilesFolder;
            }
            set
            {
                _resourceFilesFolder = value;
                OnPropertyChanged();
            }
        }

        public string ResourceNamespace
        {
            get
            {
                return _resourceNamespace;
            }
            set
            {
                _resourceNamespace = value;
                OnPropertyChanged();
            }
        }

        public string ProjectWPF
        {
            get
            {
                return _projectWPF;
            }
            set
            {
                _projectWPF = value;
                OnPropertyChanged();
            }
        }

        public string ModelClassFolderWPF
        {
            get
            {
                return _modelClassFolderWPF;
            }
            set
            {
                _modelClassFolderWPF = value;
                OnPropertyChanged();
            }
        }

        public string ValidationFilesFolderWPF
        {
            get
            {
                return _validationFilesFolderWPF;
            }
            set
            {
                _validationFilesFolderWPF = value;
                OnPropertyChanged();
            }
        }

        public string ResourceFilesFolderWPF
        {
            get
            {
                return _resourceFilesFolderWPF;
            }
            set
            {
                _resourceFilesFolderWPF = value;
                OnPropertyChanged();
            }
        }

        public string ProjectSL
        {
            get
            {
                return _projectSL;
            }
            set
            {
                _projectSL = value;
                OnPropertyChanged();
            }
        }

        public string ModelClassFolderSL
        {
            get
            {
                return _modelClassFolderSL;
            }
            set
            {
                _modelClassFolderSL = value;
                OnPropertyChanged();
            }
        }

        public string ValidationFilesFolderSL
        {
            get
            {
                return _validationFilesFolderSL;
            }
            set
            {
                _validationFilesFolderSL = value;
                OnPropertyChanged();
            }
        }

        public string ResourceFilesFolderSL
        {
            get
            {
                return _resourceFilesFolderSL;
            }
            set
            {
                _resourceFilesFolderSL = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Calls the parent's HandlePropertyChanged without saying which property changed. With a
        /// null Parent the call does nothing.
        /// </summary>
        public void OnPropertyChanged()
        {
            if (Parent != null)
            {
                Parent.HandlePropertyChanged();
            }
        }

        /// <summary>
        /// Loads values from a stored element. If the element's name is not Constants.SteSettings,
        /// nothing changes. A missing attribute leaves its field at the current value. The fields
        /// are written directly rather than through the setters, so loading sends no change
        /// notifications to the parent.
        /// </summary>
        public void ParseXElement(XElement element)
        {
            if (element.Name == Constants.SteSettings)
            {
                // Each attribute is looked up by its Constants name and copied as raw text, with
                // no check or conversion.
                XAttribute attribute = element.Attribute(Constants.SteSettingsValidationFilesFolderEnabled);
                if (attribute != null)
                    _validationFilesFolderEnabled = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsValidationFilesFolder);
                if (attribute != null)
                    _validationFilesFolder = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsResourceFilesFolderEnabled);
                if (attribute != null)
                    _resourceFilesFolderEnabled = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsResourceFilesFolder);
                if (attribute != null)
                    _resourceFilesFolder = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsResourceNamespace);
                if (attribute != null)
                    _resourceNamespace = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsProjectWPF);
                if (attribute != null)
                    _projectWPF = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsModelClassFolderWPF);
                if (attribute != null)
                    _modelClassFolderWPF = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsValidationFilesFolderWPF);
                if (attribute != null)
                    _validationFilesFolderWPF = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsResourceFilesFolderWPF);
                if (attribute != null)
                    _resourceFilesFolderWPF = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsProjectSL);
                if (attribute != null)
                    _projectSL = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsModelClassFolderSL);
                if (attribute != null)
                    _modelClassFolderSL = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsValidationFilesFolderSL);
                if (attribute != null)
                    _validationFilesFolderSL = attribute.Value;

                attribute = element.Attribute(Constants.SteSettingsResourceFilesFolderSL);
                if (attribute != null)
                    _resourceFilesFolderSL = attribute.Value;
            }
        }

        /// <summary>
        /// Builds a new element with all thirteen attributes from the current property values.
        /// XAttribute does not accept a null value, so every property must be non-null here; the
        /// empty-string defaults meet that.
        /// </summary>
        public XElement ToXElement()
        {
            return
                new XElement(Constants.SteSettings,
                    new XAttribute(Constants.SteSettingsValidationFilesFolderEnabled, ValidationFilesFolderEnabled),
                    new XAttribute(Constants.SteSettingsValidationFilesFolder, ValidationFilesFolder),
                    new XAttribute(Constants.SteSettingsResourceFilesFolderEnabled, ResourceFilesFolderEnabled),
                    new XAttribute(Constants.SteSettingsResourceFilesFolder, ResourceFilesFolder),
                    new XAttribute(Constants.SteSettingsResourceNamespace, ResourceNamespace),
                    new XAttribute(Constants.SteSettingsProjectWPF, ProjectWPF),
                    new XAttribute(Constants.SteSettingsModelClassFolderWPF, ModelClassFolderWPF),
                    new XAttribute(Constants.SteSettingsValidationFilesFolderWPF, ValidationFilesFolderWPF),
                    new XAttribute(Constants.SteSettingsResourceFilesFolderWPF, ResourceFilesFolderWPF),
                    new XAttribute(Constants.SteSettingsProjectSL, ProjectSL),
                    new XAttribute(Constants.SteSettingsModelClassFolderSL, ModelClassFolderSL),
                    new XAttribute(Constants.SteSettingsValidationFilesFolderSL, ValidationFilesFolderSL),
                    new XAttribute(Constants.SteSettingsResourceFilesFolderSL, ResourceFilesFolderSL)
                );
        }

        /// <summary>
        /// Writes the current values into an existing element rather than replacing it. Each
        /// attribute is overwritten if present and appended if absent, so attributes and children
        /// this class does not know stay in place. Unlike ParseXElement, it does not check the
        /// element's name. Afterwards the element carries the same thirteen attributes that
        /// ToXElement produces.
        /// </summary>
        public void UpdateXElement(XElement element)
        {
            // The same update-or-add step repeats for each setting. A new setting needs a matching
            // step here, in ParseXElement and in ToXElement.
            var attribute = element.Attribute(Constants.SteSettingsValidationFilesFolderEnabled);
            if (attribute != null)
                attribute.Value = ValidationFilesFolderEnabled;
            else
                element.Add(new XAttribute(Constants.SteSettingsValidationFilesFolderEnabled, ValidationFilesFolderEnabled));

            attribute = element.Attribute(Constants.SteSettingsValidationFilesFolder);
            if (attribute != null)
                attribute.Value = ValidationFilesFolder;
            else
                element.Add(new XAttribute(Constants.SteSettingsValidationFilesFolder, ValidationFilesFolder));

            attribute = element.Attribute(Constants.SteSettingsResourceFilesFolderEnabled);
            if (attribute != null)
                attribute.Value = ResourceFilesFolderEnabled;
            else
                element.Add(new XAttribute(Constants.SteSettingsResourceFilesFolderEnabled, ResourceFilesFolderEnabled));

            attribute = element.Attribute(Constants.SteSettingsResourceFilesFolder);
            if (attribute != null)
                attribute.Value = ResourceFilesFolder;
            else
                element.Add(new XAttribute(Constants.SteSettingsResourceFilesFolder, ResourceFilesFolder));

            attribute = element.Attribute(Constants.SteSettingsResourceNamespace);
            if (attribute != null)
                attribute.Value = ResourceNamespace;
            else
                element.Add(new XAttribute(Constants.SteSettingsResourceNamespace, ResourceNamespace));

            attribute = element.Attribute(Constants.SteSettingsProjectWPF);
            if (attribute != null)
                attribute.Value = ProjectWPF;
            else
                element.Add(new XAttribute(Constants.SteSettingsProjectWPF, ProjectWPF));

            attribute = element.Attribute(Constants.SteSettingsModelClassFolderWPF);
            if (attribute != null)
                attribute.Value = ModelClassFolderWPF;
            else
                element.Add(new XAttribute(Constants.SteSettingsModelClassFolderWPF, ModelClassFolderWPF));

            attribute = element.Attribute(Constants.SteSettingsValidationFilesFolderWPF);
            if (attribute != null)
                attribute.Value = ValidationFilesFolderWPF;
            else
                element.Add(new XAttribute(Constants.SteSettingsValidationFilesFolderWPF, ValidationFilesFolderWPF));

            attribute = element.Attribute(Constants.SteSettingsResourceFilesFolderWPF);
            if (attribute != null)
                attribute.Value = ResourceFilesFolderWPF;
            else
                element.Add(new XAttribute(Constants.SteSettingsResourceFilesFolderWPF, ResourceFilesFolderWPF));

            attribute = element.Attribute(Constants.SteSettingsProjectSL);
            if (attribute != null)
                attribute.Value = ProjectSL;
            else
                element.Add(new XAttribute(Constants.SteSettingsProjectSL, ProjectSL));

            attribute = element.Attribute(Constants.SteSettingsModelClassFolderSL);
            if (attribute != null)
                attribute.Value = ModelClassFolderSL;
            else
                element.Add(new XAttribute(Constants.SteSettingsModelClassFolderSL, ModelClassFolderSL));

            attribute = element.Attribute(Constants.SteSettingsValidationFilesFolderSL);
            if (attribute != null)
                attribute.Value = ValidationFilesFolderSL;
            else
                element.Add(new XAttribute(Constants.SteSettingsValidationFilesFolderSL, ValidationFilesFolderSL));

            attribute = element.Attribute(Constants.SteSettingsResourceFilesFolderSL);
            if (attribute != null)
                attribute.Value = ResourceFilesFolderSL;
            else
                element.Add(new XAttribute(Constants.SteSettingsResourceFilesFolderSL, ResourceFilesFolderSL));
        }
    }

    /// <summary>
    /// Makes the grid show an empty string for the value instead of the type name that ToString
    /// would give. Every other conversion goes to the base class.
    /// </summary>
    public class SteSettingsConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                         object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class SteSettingsEditor : UITypeEditor
    {
        /// <summary>
        /// Modal style makes the grid offer a button that opens the dialog in EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Returns the value the grid stores. It falls through to the base call when the editor
        /// service, the cached DTE or a SteSettings value is missing, when the dialog is not closed
        /// with OK, or when the no-model form was shown.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            global::EnvDTE.DTE dte = EnvDteCache.Dte;
            // The as cast yields null for a value of another type, which leads to the base call at
            // the end.
            SteSettings steSettings = value as SteSettings;

            if (edSvc != null && dte != null && steSettings != null)
            {
                // initialize editor form with settings information
                Settings.SettingsInfo = new SettingsInfo();

                // VerifyModelClass picks the form. With a model class, the settings dialog is
                // prepared. Otherwise a NoModelClassForm is shown, and its result never yields a
                // new value.
                Form form;
                if (Settings.VerifyModelClass(dte))
                {
                    // Any text other than exactly "False", including the empty default, turns the
                    // option on. The value is written back later as "True" or "False".
                    Settings.SettingsInfo.ValidationFilesFolderEnabled = (steSettings.ValidationFilesFolderEnabled != "False");
                    Settings.SettingsInfo.ValidationFilesFolderName = steSettings.ValidationFilesFolder;
                    Settings.SettingsInfo.ResourceFilesFolderEnabled = (steSettings.ResourceFilesFolderEnabled != "False");
                    Settings.SettingsInfo.ResourceFilesFolderName = steSettings.ResourceFilesFolder;
                    Settings.SettingsInfo.ResourceNamespace = steSettings.ResourceNamespace;
                    Settings.SettingsInfo.ProjectNameWPF = steSettings.ProjectWPF;
                    Settings.SettingsInfo.ModelClassFolderNameWPF = steSettings.ModelClassFolderWPF;
                    Settings.SettingsInfo.ValidationFilesFolderNameWPF = steSettings.ValidationFilesFolderWPF;
                    Settings.SettingsInfo.ResourceFilesFolderNameWPF = steSettings.ResourceFilesFolderWPF;
                    Settings.SettingsInfo.ProjectNameSL = steSettings.ProjectSL;
                    Settings.SettingsInfo.ModelClassFolderNameSL = steSettings.ModelClassFolderSL;
                    Settings.SettingsInfo.ValidationFilesFolderNameSL = steSettings.ValidationFilesFolderSL;
                    Settings.SettingsInfo.ResourceFilesFolderNameSL = steSettings.ResourceFilesFolderSL;

                    // These calls run after the copies above, so they see the stored names in the
                    // fresh SettingsInfo. The form is then given that same object. The values read
                    // after the dialog come from Settings.SettingsInfo.
                    Settings.SetInitialized(dte);
                    Settings.UpdateSettingsInfo(dte);
                    form = new SteSettingsEditorForm(Settings.SettingsInfo);
                }
                else
                {
                    form = new NoModelClassForm();
                }

                DialogResult result = edSvc.ShowDialog(form);
                // The new values are in Settings.SettingsInfo, so the form can be released now.
                form.Dispose();
                // Disposing does not change the form's type, so the is test below still tells the
                // settings dialog from the no-model form.
                if (result == DialogResult.OK)
                {
                    if (form is SteSettingsEditorForm)
                    {
                        // A new instance is built and returned, and steSettings itself is left
                        // unchanged. Parent is set by the constructor before the initializer runs
                        // the setters, so each assignment notifies it. That gives five
                        // notifications here plus four for each platform block that runs, so
                        // thirteen when the option is Both.
                        var newSteSettings = new SteSettings(steSettings.Parent)
                        {
                            ValidationFilesFolderEnabled = Settings.SettingsInfo.ValidationFilesFolderEnabled ? "True" : "False",
                            ValidationFilesFolder = Settings.SettingsInfo.ValidationFilesFolderName,
                            ResourceFilesFolderEnabled = Settings.SettingsInfo.ResourceFilesFolderEnabled ? "True" : "False",
                            ResourceFilesFolder = Settings.SettingsInfo.ResourceFilesFolderName,
                            ResourceNamespace = Settings.SettingsInfo.ResourceNamespace,
                        };
                        // Platform fields are copied only for the chosen editor option. A platform
                        // left out keeps the empty default in the new instance, so its stored
                        // names are dropped. For example, choosing WPF alone leaves ProjectSL and
                        // the other SL fields empty.
                        if (Settings.SettingsInfo.EditorOption == SteSettingsEditorEnum.WPF ||
                            Settings.SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                        {
                            newSteSettings.ProjectWPF = Settings.SettingsInfo.ProjectNameWPF;
                            newSteSettings.ModelClassFolderWPF = Settings.SettingsInfo.ModelClassFolderNameWPF;
                            newSteSettings.ValidationFilesFolderWPF = Settings.SettingsInfo.ValidationFilesFolderNameWPF;
                            newSteSettings.ResourceFilesFolderWPF = Settings.SettingsInfo.ResourceFilesFolderNameWPF;
                        }
                        if (Settings.SettingsInfo.EditorOption == SteSettingsEditorEnum.Silverlight ||
                            Settings.SettingsInfo.EditorOption == SteSettingsEditorEnum.Both)
                        {
                            newSteSettings.ProjectSL = Settings.SettingsInfo.ProjectNameSL;
                            newSteSettings.ModelClassFolderSL = Settings.SettingsInfo.ModelClassFolderNameSL;
                            newSteSettings.ValidationFilesFolderSL = Settings.SettingsInfo.ValidationFilesFolderNameSL;
                            newSteSettings.ResourceFilesFolderSL = Settings.SettingsInfo.ResourceFilesFolderNameSL;
                        }

                        return newSteSettings;
                    }
                }
            }

            // Reached on every path that builds no new instance. UITypeEditor's base
            // implementation returns the value it was given.
            return base.EditValue(context, provider, value);
        }
    }
}
