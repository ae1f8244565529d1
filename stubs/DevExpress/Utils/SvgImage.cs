// Stand-in for the DevExpress UI suite: an SVG image kept as bytes (DevExpress.Utils.Svg); no renderer.
using System.IO;

namespace DevExpress.Utils.Svg
{
    public class SvgImage
    {
        private SvgImage(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }

        public static SvgImage FromStream(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return new SvgImage(buffer.ToArray());
        }
    }
}
