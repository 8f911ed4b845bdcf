namespace SelfTrackingEntityGenerator.EFExtension
{
    using System.Xml.Linq;

    using Microsoft.Data.Entity.Design.Extensibility;

    /// <summary>
    /// Property Extension Factory class, used to register extensions
    /// </summary>
    [EntityDesignerExtendedProperty(EntityDesignerSelection.ConceptualModelProperty)]
    [System.ComponentModel.Composition.Export(typeof(IEntityDesignerExtendedProperty))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    class PropertyExtensionFactory : IEntityDesignerExtendedProperty
    {
        /// <summary>
        /// Creates an Entity Designer Property
        /// </summary>
        /// <param name="element">The element <see cref="XElement"/></param>
        /// <param name="context">The context <see cref="PropertyExtensionContext"/></param>
        /// <returns></returns>
        public object CreateProperty(XElement element, PropertyExtensionContext context)
        {
            // The first property created caches the project's DTE for the process; later calls
            // keep that first instance even for other projects.
            if (EnvDteCache.Dte == null) EnvDteCache.Dte = context.Project.DTE;
            // A new extension is built for each selected property, because each one wraps its own
            // element and context.
            return new PropertyExtension(element, context);
        }
    }

}
