using System.ComponentModel;
using System.Linq;

namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// Offers the resource class names found in the model project, and only those.
    /// </summary>
    public class ExclusiveListConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Nothing is offered until the resource files have been looked up.
            if (Resource.ResourceInfo == null)
            {
                return new StandardValuesCollection(new string[0]);
            }
            return new StandardValuesCollection(Resource.ResourceInfo.ResourceFileList.Select(n => n.ResourceClassName).ToArray());
        }
    }
}
