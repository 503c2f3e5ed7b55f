using System.Drawing;
using System.IO;

namespace CydaNia.Localization.ImageFactory
{
    /// <summary>
    /// The product's icons and third-party licence text. The icons' art is not part of this code:
    /// each icon is a blank placeholder.
    /// </summary>
    public class ImageResolver
    {
        public Icon GetIcon(CydaNiaIcon icon)
        {
            using (Stream stream = typeof(ImageResolver).Assembly.GetManifestResourceStream("CydaNia.Localization.ImageFactory.Blank.ico"))
                return new Icon(stream);
        }

        public string Get3PLicense()
        {
            using (Stream stream = typeof(ImageResolver).Assembly.GetManifestResourceStream("CydaNia.Localization.ImageFactory.ThirdPartyLicenses.txt"))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
