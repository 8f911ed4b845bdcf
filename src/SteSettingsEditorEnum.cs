namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// The client targets that the model's SteClient template generates code for. The default
    /// value (0) stands for neither target.
    /// </summary>
    public enum SteSettingsEditorEnum
    {
        WPF = 1,
        Silverlight = 2,
        Both = 3
    }
}
