namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// An extension object shown in the designer's Properties window; the objects it holds report
    /// their edits to it, and it writes them back to the model.
    /// </summary>
    public interface IExtensionBase
    {
        void HandlePropertyChanged();
    }
}
