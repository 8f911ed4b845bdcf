/*
 * Exported through MEF as the designer-surface property provider; each call builds a new
 * DesignerSurfaceExtension, and the DTE of the first context is stored in EnvDteCache and kept
 * from then on.
 */
using Microsoft.Data.Entity.Design.Extensibility;
using System.ComponentModel.Composition;
using System.Xml.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    [EntityDesignerExtendedProperty(EntityDesignerSelection.DesignerSurface)]
    [Export(typeof(IEntityDesignerExtendedProperty))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class DesignerSurfaceExtensionFactory : IEntityDesignerExtendedProperty
    {
        public object CreateProperty(XElement element, PropertyExtensionContext context)
        {
            if (EnvDteCache.Dte == null)
                EnvDteCache.Dte = context.Project.DTE;
            return new DesignerSurfaceExtension(element, context);
        }
    }
}
