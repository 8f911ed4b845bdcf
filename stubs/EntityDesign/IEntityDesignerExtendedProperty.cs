// Stand-in for the EF designer API (Microsoft.Data.Entity.Design.Extensibility): only the members
// that the extension uses.
using System.Xml.Linq;

namespace Microsoft.Data.Entity.Design.Extensibility
{
    /// <summary>
    /// A factory that the designer finds through MEF and asks for the object that the Properties
    /// window shows for a selected element.
    /// </summary>
    public interface IEntityDesignerExtendedProperty
    {
        object CreateProperty(XElement element, PropertyExtensionContext context);
    }
}
