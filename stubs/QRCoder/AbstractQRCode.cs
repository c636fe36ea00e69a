// Stand-in for the generic QR-code renderer base (QRCoder.AbstractQRCode<T>) of the QRCoder build that
// the project was written against; the served QRCoder package has only a non-generic base.
namespace QRCoder
{
    public abstract class AbstractQRCode<T>
    {
        protected QRCodeData QrCodeData { get; set; }

        protected AbstractQRCode(QRCodeData data) { QrCodeData = data; }

        public abstract T GetGraphic(int pixelsPerModule);
    }
}
