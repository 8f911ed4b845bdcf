/*
 * Holds the fixed names the designer extension works with: captions for the property grid, the XML
 * names under which settings, display data and validation rules are stored in the model, a second
 * set of names in another XML namespace for the same kinds of data, and identity strings for
 * project types and framework assemblies. All members are static or const, so they are read as
 * Constants.Name without an instance.
 */
using System;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    internal class Constants
    {
        #region Property Categories and Display Names


        /// <summary>
        /// These are const rather than static fields because they are used as attribute arguments,
        /// such as Category(Constants.Category) on the Settings property of
        /// DesignerSurfaceExtension, and attribute arguments must be compile-time constants.
        /// Changing one of these values renames the group shown in the property grid.
        /// </summary>
        internal const string Category = "Self Tracking Entity";
        internal const string Settings = "STE Settings";
        internal const string Display = "STE Display";
        internal const string Validations = "STE Validations";

        /// <summary>
        /// Each caption reads like the XML name of the same field further down, for example
        /// "Maximum Value" beside MaximumValue, but nothing in this class links the two.
        /// </summary>
        internal const string ErrorMessage = "Error Message";
        internal const string ErrorMessageResourceName = "Resource Name";
        internal const string ErrorMessageResourceType = "Resource Type";
        internal const string MaximumValue = "Maximum Value";
        internal const string MinimumValue = "Minimum Value";
        internal const string Pattern = "Pattern";
        internal const string MaximumLength = "Maximum Length";
        internal const string MinimumLength = "Minimum Length";
        internal const string ValidatorType = "Validator Type";
        internal const string Method = "Method";
        #endregion

        #region Xml Constants
        /// <summary>
        /// Must stay above every XName that uses it: static field initializers run in textual
        /// order, so an XName.Get call placed before this line would read the field while it is
        /// still null.
        /// </summary>
        internal static readonly string EfExtensionNamespace = "http://selftrackingentity.codeplex.com/EFExtension/2012/05";

        /// <summary>
        /// Element names are qualified with the extension namespace, so Parse in
        /// DesignerSurfaceExtension, which calls Elements(Constants.SteSettings), only sees
        /// SteSettings children written in that namespace.
        /// </summary>
        internal static XName SteSettings = XName.Get("SteSettings", EfExtensionNamespace);
        /// <summary>
        /// Names nested under a settings, display or validation entry are built without a
        /// namespace, so they match only names that carry none, such as an attribute written
        /// without a prefix.
        /// </summary>
        internal static XName SteSettingsValidationFilesFolderEnabled = XName.Get("ValidationFilesFolderEnabled");
        internal static XName SteSettingsValidationFilesFolder = XName.Get("ValidationFilesFolder");
        internal static XName SteSettingsResourceFilesFolderEnabled = XName.Get("ResourceFilesFolderEnabled");
        internal static XName SteSettingsResourceFilesFolder = XName.Get("ResourceFilesFolder");
        internal static XName SteSettingsResourceNamespace = XName.Get("ResourceNamespace");

        /// <summary>
        /// The WPF and SL groups give each target its own project, model class folder, validation
        /// folder and resource folder names.
        /// </summary>
        internal static XName SteSettingsProjectWPF = XName.Get("ProjectWPF");
        internal static XName SteSettingsModelClassFolderWPF = XName.Get("ModelClassFolderWPF");
        internal static XName SteSettingsValidationFilesFolderWPF = XName.Get("ValidationFilesFolderWPF");
        internal static XName SteSettingsResourceFilesFolderWPF = XName.Get("ResourceFilesFolderWPF");

        internal static XName SteSettingsProjectSL = XName.Get("ProjectSL");
        internal static XName SteSettingsModelClassFolderSL = XName.Get("ModelClassFolderSL");
        internal static XName SteSettingsValidationFilesFolderSL = XName.Get("ValidationFilesFolderSL");
        internal static XName SteSettingsResourceFilesFolderSL = XName.Get("ResourceFilesFolderSL");

        internal static XName SteDisplay = XName.Get("SteDisplay", EfExtensionNamespace);
        internal static XName SteDisplayName = XName.Get("Name");
        internal static XName SteDisplayDescription = XName.Get("Description");
        internal static XName SteDisplayResourceType = XName.Get("ResourceType");

        /// <summary>
        /// The three error-message names below serve every rule; each rule element after them adds
        /// its own value names, and Required adds none.
        /// </summary>
        internal static XName SteValidations = XName.Get("SteValidations", EfExtensionNamespace);
        internal static XName SteErrorMessage = XName.Get("ErrorMessage");
        internal static XName SteErrorMessageResourceName = XName.Get("ErrorMessageResourceName");
        internal static XName SteErrorMessageResourceType = XName.Get("ErrorMessageResourceType");

        internal static XName SteRange = XName.Get("Range", EfExtensionNamespace);
        internal static XName SteMinimumValue = XName.Get("MinimumValue");
        internal static XName SteMaximumValue = XName.Get("MaximumValue");

        internal static XName SteRequired = XName.Get("Required", EfExtensionNamespace);

        internal static XName SteRegularExpression = XName.Get("RegularExpression", EfExtensionNamespace);
        internal static XName StePattern = XName.Get("Pattern");

        internal static XName SteStringLength = XName.Get("StringLength", EfExtensionNamespace);
        internal static XName SteMinimumLength = XName.Get("MinimumLength");
        internal static XName SteMaximumLength = XName.Get("MaximumLength");

        internal static XName SteCustomValidation = XName.Get("CustomValidation", EfExtensionNamespace);
        internal static XName SteValidatorType = XName.Get("ValidatorType");
        internal static XName SteMethod = XName.Get("Method");

        /// <summary>
        /// Assigning a string uses the implicit conversion to XNamespace, and Pem + "Display" then
        /// builds an XName in that namespace, the same result XName.Get gives with a namespace
        /// argument.
        /// </summary>
        internal static XNamespace Pem = "http://schemas.microsoft.com/PEM/2009/01";

        internal static XName PemDisplay = Pem + "Display";
        /// <summary>
        /// A plain string converts implicitly to an XName with no namespace, so PemDisplayName
        /// equals SteDisplayName even though the latter is built with XName.Get; XName equality
        /// compares namespace and local name.
        /// </summary>
        internal static XName PemDisplayName = "Name";
        internal static XName PemDisplayDescription = "Description";

        internal static XName PemValidations = Pem + "Validations";
        internal static XName PemRange = Pem + "Range";
        internal static XName PemErrorMessage = XName.Get("ErrorMessage");
        internal static XName PemMinimumValue = XName.Get("MinimumValue");
        internal static XName PemMaximumValue = XName.Get("MaximumValue");

        internal static XName PemRequired = Pem + "Required";

        internal static XName PemRegularExpression = Pem + "RegularExpression";
        internal static XName PemPattern = XName.Get("Pattern");

        /// <summary>
        /// The local name here is DataFieldLength, not StringLength, so lookups through this field
        /// search for DataFieldLength elements.
        /// </summary>
        internal static XName PemStringLength = Pem + "DataFieldLength";
        internal static XName PemMinimumLength = XName.Get("MinimumLength");
        internal static XName PemMaximumLength = XName.Get("MaximumLength");
        #endregion
        #region Framework Constants
        internal static string VsWindowsCSharp = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";

        internal static string VsWpf = "{60DC8134-EBA5-43B8-BCC9-BB4BC16C2548}";

        internal static string VsSilverlight = "{A1591282-1198-4647-A2B1-27E5FF5F6F3B}";

        /// <summary>
        /// Full assembly display names made of simple name, Version, Culture and PublicKeyToken;
        /// matching by full name needs every part to agree.
        /// </summary>
        internal static string Wpf4System = "System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf4DataAnnotations = "System.ComponentModel.DataAnnotations, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
        internal static string Wpf4Serialization = "System.Runtime.Serialization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf4ServiceModel = "System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf4Xml = "System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf4Linq = "System.Xml.Linq, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";


        /// <summary>
        /// The Wpf45 entries hold the same strings as their Wpf4 counterparts and add one for
        /// System.Data.Entity, so these strings alone cannot tell the two sets apart.
        /// </summary>
        internal static string Wpf45System = "System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf45DataAnnotations = "System.ComponentModel.DataAnnotations, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
        internal static string Wpf45DataEntity = "System.Data.Entity, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf45Serialization = "System.Runtime.Serialization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf45ServiceModel = "System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf45Xml = "System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        internal static string Wpf45Linq = "System.Xml.Linq, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

        /// <summary>
        /// In both Silverlight sets the DataAnnotations and Xml.Linq entries carry a public key
        /// token that differs from the one shared by the other entries, so each string must be
        /// taken whole rather than built from one common token.
        /// </summary>
        internal static string Silverlight5mscorlib = "mscorlib, Version=5.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight5System = "System, Version=5.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight5DataAnnotations = "System.ComponentModel.DataAnnotations, Version=5.0.5.0, Culture=neutral, PublicKeyToken=ddd0da4d3e678217";
        internal static string Silverlight5Serialization = "System.Runtime.Serialization, Version=5.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight5Windows = "System.Windows, Version=5.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight5Xml = "System.Xml, Version=5.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight5Linq = "System.Xml.Linq, Version=5.0.5.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";

        internal static string Silverlight4mscorlib = "mscorlib, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight4System = "System, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight4DataAnnotations = "System.ComponentModel.DataAnnotations, Version=2.0.5.0, Culture=neutral, PublicKeyToken=ddd0da4d3e678217";
        internal static string Silverlight4Serialization = "System.Runtime.Serialization, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight4Windows = "System.Windows, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight4Xml = "System.Xml, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e";
        internal static string Silverlight4Linq = "System.Xml.Linq, Version=2.0.5.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
        #endregion
    }
}
