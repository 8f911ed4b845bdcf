// Stand-in for the EF designer API (Microsoft.Data.Entity.Design.Extensibility): only the members
// that the extension uses. The program that loads the extension hands in the implementation.
using System;

namespace Microsoft.Data.Entity.Design.Extensibility
{
    /// <summary>
    /// What the designer tells an extension about the model being edited.
    /// </summary>
    public abstract class PropertyExtensionContext
    {
        /// <summary>
        /// The project that holds the .edmx file.
        /// </summary>
        public abstract EnvDTE.Project Project { get; }

        /// <summary>
        /// Opens a scope for changes to the model; only the changes made before Complete() are kept.
        /// </summary>
        public abstract EntityDesignerChangeScope CreateChangeScope(string undoText);
    }

    /// <summary>
    /// One undoable change to the model. Disposing it without Complete() drops its changes.
    /// </summary>
    public abstract class EntityDesignerChangeScope : IDisposable
    {
        public abstract void Complete();

        public abstract void Dispose();
    }
}
