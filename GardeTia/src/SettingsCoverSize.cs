using System.ComponentModel;

namespace GardeTia
{
    /// <summary>
    /// Offers the cover sizes of the folder view (1 to 6, the range of its size slider) in a
    /// PropertyGrid; other whole numbers can still be typed.
    /// </summary>
    public class SettingsCoverSize : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new int[] { 1, 2, 3, 4, 5, 6 });
        }
    }
}
