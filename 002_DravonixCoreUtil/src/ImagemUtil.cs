/*
 * Image helpers: scaling into a bounding size while keeping aspect ratio, cropping to a rectangle,
 * and saving a bitmap as JPEG at a chosen quality through the encoder found by MIME type.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Dravonix.Core.Util
{
    public class ImagemUtil
    {
        public static Image Redimensionar(Image imgToResize, Size size)
        {
            // On an exact size match the same Image object is returned, so input and result are
            // then one object.
            if (imgToResize.Width == size.Width && imgToResize.Height == size.Height) return imgToResize;
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;
            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            // The smaller ratio is used so the result fits inside size: 800x600 into 400x400 gives
            // 0.5 and 0.667, so 0.5 and a 400x300 bitmap.
            nPercentW = ((float)size.Width / sourceWidth);
            nPercentH = ((float)size.Height / sourceHeight);
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // The casts truncate, so a very small ratio can give a width or height of 0, which the
            // Bitmap constructor rejects with ArgumentException.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            return b;
        }

        public static Image Recortar(Image img, Rectangle cropArea)
        {
            // Copying into a new Bitmap first lets Clone work on any Image; cropArea must lie
            // inside the image or Clone throws.
            Bitmap bmpImage = new Bitmap(img);
            Bitmap bmpCrop = bmpImage.Clone(cropArea, bmpImage.PixelFormat);
            bmpImage.Dispose();
            return bmpCrop;
        }


        /// <summary>
        /// quality is the JPEG encoder's Quality parameter; if no JPEG encoder is installed the
        /// method returns without saving or signalling.
        /// </summary>
        public void SalvarJpeg(string path, Bitmap img, long quality)
        {
            //Parametro do image
            EncoderParameter qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

            // Jpeg image codec.
            ImageCodecInfo jpegCodec = this.getEncoderInfo("image/jpeg");

            if (jpegCodec == null)
                return;

            EncoderParameters encoderParams = new EncoderParameters(1);
            encoderParams.Param[0] = qualityParam;

            img.Save(path, jpegCodec, encoderParams);
        }

        /// <summary>
        /// Returns the image codec with the given mime type
        /// </summary>
        private ImageCodecInfo getEncoderInfo(string mimeType)
        {
            // Get image codecs for all image formats
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

            // Find the correct image codec
            for (int i = 0; i < codecs.Length; i++)
                if (codecs[i].MimeType == mimeType)
                    return codecs[i];
            
            // Reached when no installed encoder's MimeType equals mimeType exactly.
            return null;
        }
    }
}
