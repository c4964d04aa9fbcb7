using System.Drawing;

namespace Teltatro.Properties
{
    /// <summary>
    /// Button images of JNumericValue, embedded beside this file. The art is missing: both are blank placeholders.
    /// </summary>
    internal class ResourcesB
    {
        internal static Bitmap Up3
        {
            get { return new Bitmap(typeof(ResourcesB), "Up3.png"); }
        }

        internal static Bitmap Dn3
        {
            get { return new Bitmap(typeof(ResourcesB), "Dn3.png"); }
        }
    }
}
