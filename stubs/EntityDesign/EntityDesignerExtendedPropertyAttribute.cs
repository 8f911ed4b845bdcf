// Stand-in for the EF designer API (Microsoft.Data.Entity.Design.Extensibility): only the members
// that the extension uses.
using System;
using System.ComponentModel.Composition;

namespace Microsoft.Data.Entity.Design.Extensibility
{
    /// <summary>
    /// The kinds of designer selection that a factory can serve.
    /// </summary>
    public enum EntityDesignerSelection
    {
        DesignerSurface,
        ConceptualModelProperty
    }

    /// <summary>
    /// MEF metadata telling the host which selection a factory serves.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class EntityDesignerExtendedPropertyAttribute : Attribute
    {
        private readonly EntityDesignerSelection _selection;

        public EntityDesignerExtendedPropertyAttribute(EntityDesignerSelection selection)
        {
            _selection = selection;
        }

        public EntityDesignerSelection EntityDesignerSelection
        {
            get { return _selection; }
        }
    }
}
