using System.Windows.Forms;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// Tells the user that the model has no SteClient template, so there is nothing to set up.
    /// </summary>
    public partial class NoModelClassForm : Form
    {
        public NoModelClassForm()
        {
            InitializeComponent();
        }
    }
}
