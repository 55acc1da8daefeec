/*
 * Converts pictures between GDI+ types (System.Drawing), WPF imaging types, byte arrays, files and
 * web responses, and also sniffs a file's type, builds thumbnails and writes JPEG-compressed
 * copies. Type detection reads two header bytes and looks them up in a map built lazily from the
 * ImageType enum. The fit-inside thumbnail methods share UniformScale for their target rectangle,
 * then draw with GDI+ and either convert the result through an HBITMAP or encode it as JPEG bytes.
 * Many methods catch exceptions, log them at Debug level through Log.WriteLog and return null,
 * false or zero sizes instead of throwing. Some overloads dispose the Bitmap they are given, so
 * ownership differs from method to method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Selnetix.Comm.Helper
{
    /// <summary>
    /// 图像处理帮助类
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Lazily built lookup from each ImageType value's underlying number to the value itself;
        /// it stays null until ImageTypeDic is first read and is then reused by every later header
        /// lookup.
        /// </summary>
        private static SortedDictionary<int, ImageType> m_ImageTypeDic;

        /// <summary>
        /// 图片类型
        /// </summary>
        public static SortedDictionary<int, ImageType> ImageTypeDic
        {
            get
            {
                // On first access the map is filled from Enum.GetValues, so its keys are the
                // enum's own numeric values and GetImageType(byte[]) can match a two-byte header
                // number against them directly; two enum members sharing one number would make Add
                // throw a duplicate-key exception here.
                if (m_ImageTypeDic == null)
                {
                    m_ImageTypeDic = new SortedDictionary<int, ImageType>();
                    foreach (ImageType item in Enum.GetValues(typeof(ImageType)))
                    {
                        m_ImageTypeDic.Add((int)item, item);
                    }
                }
                return m_ImageTypeDic;
            }
        }

        /// <summary>
        /// 释放GDI对象
        /// </summary>
        /// <param name="hObject"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// 从流中获取图片源
        /// </summary>
        /// <param name="stream">Stream对象</param>
        /// <returns>图片源</returns>
        private static BitmapSource GetBitmapSource(Stream stream)
        {
            // OnLoad makes the decoder read every pixel now, so the stream can be closed as soon
            // as this returns; PreservePixelFormat keeps the source's pixel format instead of
            // converting it.
            BitmapDecoder bitmapDecoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            // Single() throws unless the decoder produced exactly one frame, so a multi-frame file
            // fails here; the WriteableBitmap is a pixel copy of that frame.
            WriteableBitmap bitmap = new WriteableBitmap(bitmapDecoder.Frames.Single());
            // Freezing makes the bitmap usable from threads other than the one that built it,
            // which matters when GetBitmapSource(Bitmap) runs this on the application dispatcher
            // and hands the result back to a worker thread.
            bitmap.Freeze();

            return bitmap;
        }

        /// <summary>
        /// 判断是否为图片
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public static bool IsImage(string path)
        {
            // Only the two header bytes are checked, not a full decode: a missing path, a file
            // shorter than two bytes, a read error or an unmatched header all give false.
            if (!File.Exists(path) || GetkImageType(path) == ImageType.None)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 从图片获取DrawingImage
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static System.Drawing.Image GetFromImage(string filename)
        {
            try
            {
                // Image.FromFile keeps the file open until the returned image is disposed, so
                // callers must dispose it to release the file; any load error is logged and turns
                // into a null result.
                return System.Drawing.Image.FromFile(filename);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("获取DrawImage失败 原因:{0}", ex.Message), LogLevel.Debug);
            }

            return null;
        }

        /// <summary>
        /// 获取图片类型
        /// </summary>
        /// <param name="path">图片文件路径</param>
        /// <returns></returns>
        public static string GetImageType(string path)
        {
            // Returns the enum member's name as text, which is "None" when the header is unknown
            // or the file could not be read.
            return GetkImageType(path).ToString();
        }

        /// <summary>
        /// 获取图片类型
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static ImageType GetkImageType(string path)
        {
            // Only two bytes are needed; the StreamReader is used just for its underlying stream,
            // so no text decoding takes place. An open or read failure is logged and gives None,
            // as does a file with fewer than two bytes.
            byte[] buf = new byte[2];
            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    int read = reader.BaseStream.Read(buf, 0, buf.Length);
                    if (read != buf.Length)
                    {
                        return ImageType.None;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过文件路径获取图片类型失败 原因:{0}", ex.Message), LogLevel.Debug);
                return ImageType.None;
            }

            // The file is already closed at this point; the header bytes are handed to the byte[]
            // overload, which does the actual lookup.
            return GetImageType(buf);
        }

        /// <summary>
        /// 获取图片类型
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public static ImageType GetImageType(byte[] buf)
        {
            // Null or arrays shorter than two bytes give None; for longer arrays only the first
            // two bytes are looked at, the rest is ignored.
            if (buf == null || buf.Length < 2)
            {
                return ImageType.None;
            }

            // The header is read little-endian: buf[0] is the low byte and buf[1] the high byte,
            // so the bytes {0x01, 0x02} give (2 << 8) + 1 = 513 as the lookup key.
            int key = (buf[1] << 8) + buf[0];
            if (ImageTypeDic.ContainsKey(key))
            {
                return ImageTypeDic[key];
            }
            else
            {
                return ImageType.None;
            }
        }


        /// <summary>
        /// Convert icon handle to ImageSource
        /// </summary>
        /// <param name="iconHandle">Icon handle</param>
        /// <returns>ImageSource object</returns>
        public static ImageSource IntPtrToImageSource(IntPtr iconHandle, BitmapSizeOptions bitmapSizeOptions)
        {
            // A zero handle returns null without calling WPF; conversion errors are logged and
            // also yield null. The icon handle is not released here, so ownership stays with the
            // caller.
            ImageSource icon = null;
            try
            {
                if (iconHandle != IntPtr.Zero)
                {
                    // Int32Rect.Empty takes the whole icon, and bitmapSizeOptions chooses the
                    // output size, which lets one handle produce several sizes.
                    icon = Imaging.CreateBitmapSourceFromHIcon(iconHandle, Int32Rect.Empty, bitmapSizeOptions);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("图标句柄转换为ImageSource对象失败 原因:{0}", ex.Message), LogLevel.Debug);
            }

            return icon;
        }

        /// <summary>
        /// 位图转换为BitmapSource
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static BitmapSource BitmapToBitmapSource(this System.Drawing.Bitmap source)
        {
            // GetHbitmap creates a separate GDI bitmap that the garbage collector does not free,
            // so the finally block releases it through WindowsAPI.DeleteObject whether or not the
            // conversion succeeded.
            BitmapSource bitSrc = null;
            var hBitmap = IntPtr.Zero;
            try
            {
                hBitmap = source.GetHbitmap();
                bitSrc = Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Exception ex)
            {
                // On a failed conversion the result is null and the reason is logged; the handle
                // cleanup below still runs.
                bitSrc = null;
                Log.WriteLog(string.Format("位图文件转化为BitmapSource失败 原因：{0}", ex.Message), LogLevel.Debug);
            }
            finally
            {
                if (hBitmap != IntPtr.Zero)
                {
                    WindowsAPI.DeleteObject(hBitmap);
                }
            }

            return bitSrc;
        }

        /// <summary>
        /// 获取文件图标（支持左右、位置的显示图标）
        /// </summary>
        /// <param name="p_Path">全路径</param>
        /// <param name="largeIcon">32*32大图标</param>
        /// <param name="smallIcon">16*16小图标</param>
        /// <returns>0-错误；1-系统未定义；2-成功</returns>
        public static int GetFileIcon(string p_Path, out ImageSource largeIcon, out ImageSource smallIcon)
        {
            int result = 0;
            // The shell icon associated with the path is extracted once, and both sizes are built
            // from that same handle by passing different size options. There is no catch, so
            // errors from extraction reach the caller.
            System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(p_Path);
            largeIcon = ImageHelper.IntPtrToImageSource(icon.Handle, BitmapSizeOptions.FromWidthAndHeight(32, 32));
            smallIcon = ImageHelper.IntPtrToImageSource(icon.Handle, BitmapSizeOptions.FromWidthAndHeight(16, 16));
            // Any run that gets past the two conversions ends with a result of 2.
            result = 2;

            // The icon is released only after both ImageSources have been created from its handle.
            if (icon != null)
            {
                WindowsAPI.DeleteObject(icon.Handle);
                icon.Dispose();
            }

            return result;
        }

        /// <summary>
        /// 等比缩放
        /// </summary>
        /// <param name="rcView">静态容器区域</param>
        /// <param name="nImageWidth">图像宽</param>
        /// <param name="nImageHeight">图像高</param>
        /// <returns>返回图像区域，分别为left,top,Width,Height。</returns>
        public static System.Drawing.Rectangle UniformScale(System.Drawing.Rectangle rcView, int nImageWidth, int nImageHeight)
        {
            // Fits an image of the given size inside rcView, keeping its aspect ratio and
            // centering it. A zero image dimension returns the view unchanged, which keeps the
            // divisions below from dividing by zero.
            System.Drawing.Rectangle rcImage = rcView;

            if (nImageWidth == 0 || nImageHeight == 0)
            {
                return rcImage;
            }

            // nFace holds the view width and nBitWidth the view height; nWidth is the width the
            // image would have at full view height, and nHeight is the height it would have at
            // full view width.
            int nFace = rcView.Width;
            int nBitWidth = rcView.Height;
            int nWidth = (nImageWidth * nBitWidth) / nImageHeight;
            int nHeight = (nImageHeight * nFace) / nImageWidth;
            // Clamping one candidate to the view leaves the other as the fitted size. Example: a
            // 200x100 view with a 400x100 image gives nWidth 400, clamped to 200, and nHeight 50.
            // Smaller images are enlarged: a 50x25 image fills the same view exactly.
            if (nWidth > nFace)
            {
                nWidth = nFace;
            }

            if (nHeight > nBitWidth)
            {
                nHeight = nBitWidth;
            }

            // Shifting the slack right by one halves it to center the image; with odd slack the
            // extra pixel falls to the right or bottom. In the 200x100 example X stays 0, Y
            // becomes 25, and the result is (0, 25, 200, 50).
            rcImage.X = rcView.X + ((nFace - nWidth) >> 1);
            rcImage.Y = rcView.Y + ((nBitWidth - nHeight) >> 1);
            rcImage.Width = nWidth;
            rcImage.Height = nHeight;

            // Negative sizes can come only from a negative view or image size; they are clamped to
            // zero so the rectangle stays usable.
            if (rcImage.Width < 0)
            {
                rcImage.Width = 0;
            }

            if (rcImage.Height < 0)
            {
                rcImage.Height = 0;
            }

            return rcImage;
        }

        /// <summary>
        /// 图像处理成BitmapSource
        /// </summary>
        /// <param name="bitmap">图片对象</param>
        /// <returns></returns>
        public static BitmapSource GetBitmapSource(System.Drawing.Bitmap bitmap)
        {
            // Returns null for a null bitmap, and it relies on a running WPF Application for its
            // dispatcher.
            if (bitmap == null || System.Windows.Application.Current.Dispatcher == null)
            {
                return null;
            }

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // PNG is lossless and keeps alpha, so the round trip into WPF does not lose
                    // pixels; rewinding puts the decoder at the first byte.
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Seek(0, SeekOrigin.Begin);
                    // When called off the UI thread, the decode runs synchronously on the
                    // application dispatcher; Invoke blocks, so the stream is still open inside
                    // the using block while it is read, and the frozen result can then be used on
                    // the calling thread. Any exception returns null.
                    if (Dispatcher.CurrentDispatcher != System.Windows.Application.Current.Dispatcher)
                    {
                        return (BitmapSource)System.Windows.Application.Current.Dispatcher.Invoke(new Func<Stream, BitmapSource>(GetBitmapSource), DispatcherPriority.Normal, new object[] { stream });
                    }

                    return GetBitmapSource(stream);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 通过图片路径获取缩略图ImageSource
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="thumbWidth"></param>
        /// <param name="thumbHeight"></param>
        /// <returns></returns>
        public static BitmapSource GetThumbnail(string imagePath, int thumbWidth, int thumbHeight)
        {
            // Builds a thumbnail no larger than the box. The bitmap is created at the fitted size
            // from UniformScale, not at the box size, so there is no padding. A zero box side
            // makes the Bitmap constructor throw, and that is logged and turned into null.
            BitmapSource bitmap = null;
            try
            {
                System.Drawing.Image sourceImage = GetFromImage(imagePath);
                if (sourceImage != null)
                {
                    System.Drawing.Rectangle imageRect = UniformScale(new System.Drawing.Rectangle(0, 0, thumbWidth, thumbHeight), sourceImage.Width, sourceImage.Height);
                    System.Drawing.Bitmap bmpImage = new System.Drawing.Bitmap(imageRect.Width, imageRect.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpImage);
                    // These speed-oriented settings favor fast drawing over quality; interpolation
                    // is left at its default.
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    g.DrawImage(sourceImage, new System.Drawing.RectangleF(0, 0, imageRect.Width, imageRect.Height));

                    // BitmapToBitmapSource works from its own GDI copy of bmpImage, so bmpImage
                    // can be disposed right after.
                    bitmap = BitmapToBitmapSource(bmpImage);

                    bmpImage.Dispose();
                    bmpImage = null;

                    g.Dispose();
                    g = null;

                    sourceImage.Dispose();
                    sourceImage = null;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过图片路径获取缩略图 原因:{0}", ex.Message), LogLevel.Debug);
            }

            return bitmap;
        }

        /// <summary>
        /// 通过二进制数组获取图片BitmapImage
        /// </summary>
        /// <param name="imageData"></param>
        /// <returns></returns>
        public static BitmapImage GetBitmapImage(this byte[] imageData)
        {
            // Arrays of zero or one byte give null. The MemoryStream stays open as StreamSource,
            // and OnLoad means decoding is finished by EndInit; decode errors return null.
            try
            {
                MemoryStream ms;
                BitmapImage imgSrc = null;
                if (imageData != null && imageData.Length > 1)
                {
                    ms = new MemoryStream();
                    ms.Write(imageData, 0, imageData.Length);
                    ms.Seek(0, SeekOrigin.Begin);

                    imgSrc = new BitmapImage();
                    imgSrc.BeginInit();
                    imgSrc.CacheOption = BitmapCacheOption.OnLoad;
                    imgSrc.StreamSource = ms;
                    imgSrc.EndInit();
                }

                return imgSrc;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 通过图片路径获取缩略图Byte数组
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="thumbWidth"></param>
        /// <param name="thumbHeight"></param>
        /// <returns></returns>
        public static byte[] GetThumbnailImageBuf(string imagePath, int thumbWidth, int thumbHeight)
        {
            // Returns JPEG bytes of a thumbnail that fits the box; null when the file cannot be
            // loaded, and failures are logged.
            byte[] imageBuf = null;
            try
            {
                System.Drawing.Image sourceImage = GetFromImage(imagePath);
                if (sourceImage != null)
                {
                    //图片长宽不一致时对换设置长宽
                    if (sourceImage.Width < sourceImage.Height && thumbWidth > thumbHeight)
                    {
                        // Swapping turns a landscape box into a portrait one for a portrait image.
                        // With a 640x480 box and a 300x600 image, the box becomes 480x640 and
                        // UniformScale gives 320x640 at X=80; without the swap the result would be
                        // only 240x480.
                        int temp = thumbWidth;
                        thumbWidth = thumbHeight;
                        thumbHeight = temp;
                    }
                    System.Drawing.Rectangle imageRect = UniformScale(new System.Drawing.Rectangle(0, 0, thumbWidth, thumbHeight), sourceImage.Width, sourceImage.Height);
                    System.Drawing.Bitmap bmpImage = new System.Drawing.Bitmap(imageRect.Width, imageRect.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpImage);
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    g.DrawImage(sourceImage, new System.Drawing.RectangleF(0, 0, imageRect.Width, imageRect.Height));

                    MemoryStream ms = new MemoryStream();
                    // JPEG drops any alpha channel. After rewinding, the whole encoded stream is
                    // copied into an array of exactly its length.
                    bmpImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    ms.Seek(0, SeekOrigin.Begin);
                    imageBuf = new byte[ms.Length];
                    ms.Read(imageBuf, 0, (int)ms.Length);

                    bmpImage.Dispose();
                    bmpImage = null;

                    g.Dispose();
                    g = null;

                    sourceImage.Dispose();
                    sourceImage = null;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过图片路径获取缩略图失败 原因:{0}", ex.Message), LogLevel.Debug);
            }

            return imageBuf;
        }

        /// <summary>
        /// 通过图片About数据获取缩略图
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="thumbWidth"></param>
        /// <param name="thumbHeight"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap GetThumbnailImageBuf(System.Drawing.Bitmap bitmap, int thumbWidth, int thumbHeight)
        {
            // This overload takes ownership of the input: on success it disposes the given bitmap
            // and returns a new fitted bitmap that the caller must dispose. A null input or any
            // error returns null.
            try
            {
                if (bitmap != null)
                {
                    System.Drawing.Rectangle imageRect = UniformScale(new System.Drawing.Rectangle(0, 0, thumbWidth, thumbHeight), bitmap.Width, bitmap.Height);
                    System.Drawing.Bitmap bmpImage = new System.Drawing.Bitmap(imageRect.Width, imageRect.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpImage);
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    g.DrawImage(bitmap, new System.Drawing.RectangleF(0, 0, imageRect.Width, imageRect.Height));

                    g.Dispose();
                    g = null;

                    bitmap.Dispose();
                    bitmap = null;

                    return bmpImage;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过图片路径获取缩略图失败 原因:{0}", ex.Message), LogLevel.Debug);
            }

            return null;
        }

        /// <summary>
        /// 通过图片流数据获取缩略图数据
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="thumbWidth"></param>
        /// <param name="thumbHeight"></param>
        /// <returns></returns>
        public static byte[] GetThumbnailImageBufV2(System.Drawing.Bitmap bitmap, int thumbWidth, int thumbHeight)
        {
            // Uses the same fit-and-draw steps but returns JPEG bytes and leaves the input bitmap
            // undisposed, so the caller still owns it; a null bitmap returns null.
            byte[] imageBuf = null;
            try
            {
                if (bitmap != null)
                {
                    System.Drawing.Rectangle imageRect = UniformScale(new System.Drawing.Rectangle(0, 0, thumbWidth, thumbHeight), bitmap.Width, bitmap.Height);
                    System.Drawing.Bitmap bmpImage = new System.Drawing.Bitmap(imageRect.Width, imageRect.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpImage);
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    g.DrawImage(bitmap, new System.Drawing.RectangleF(0, 0, imageRect.Width, imageRect.Height));

                    MemoryStream ms = new MemoryStream();
                    bmpImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    ms.Seek(0, SeekOrigin.Begin);
                    imageBuf = new byte[ms.Length];
                    ms.Read(imageBuf, 0, (int)ms.Length);

                    bmpImage.Dispose();
                    bmpImage = null;

                    g.Dispose();
                    g = null;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过图片路径获取缩略图失败 原因:{0}", ex.Message), LogLevel.Debug);
            }

            return imageBuf;
        }

        /// <summary>
        /// 通过图片对象获取缩略图
        /// </summary>
        /// <param name="sourceBitmap"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap GetThumbnailImage(System.Drawing.Bitmap sourceBitmap, int width, int height)
        {
            // Crops to fill rather than fitting inside: it takes a centered source region with the
            // target's aspect ratio and stretches it over the whole width x height canvas. Any
            // exception, including a null source or a zero height, returns null.
            try
            {
                int toWidth = width;
                int toHeight = height;
                //定义图片初始位置
                var x = 0;
                var y = 0;

                int oldWidth = sourceBitmap.Width;
                int oldHeight = sourceBitmap.Height;
                // Wider than the target ratio trims the sides. A 400x200 source with a 100x100
                // target gives oldWidth 200 and x 100, so the crop is (100, 0, 200, 200).
                if ((double)sourceBitmap.Width / (double)sourceBitmap.Height > (double)toWidth / (double)toHeight)
                {
                    oldHeight = sourceBitmap.Height;
                    oldWidth = sourceBitmap.Height * toWidth / toHeight;
                    y = 0;
                    x = (sourceBitmap.Width - oldWidth) / 2;
                }
                else
                {
                    // Otherwise the top and bottom are trimmed. A 200x400 source with a 100x100
                    // target gives oldHeight 200 and y 100, so the crop is (0, 100, 200, 200).
                    oldWidth = sourceBitmap.Width;
                    oldHeight = sourceBitmap.Width * height / toWidth;
                    x = 0;
                    y = (sourceBitmap.Height - oldHeight) / 2;
                }

                System.Drawing.Bitmap bmThumbnail = new System.Drawing.Bitmap(toWidth, toHeight);
                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmThumbnail);
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                // Clearing to transparent means any transparent source pixels stay transparent on
                // the new canvas instead of showing uninitialized content.
                graphics.Clear(System.Drawing.Color.Transparent);
                graphics.DrawImage(sourceBitmap, new System.Drawing.Rectangle(0, 0, toWidth, toHeight), new System.Drawing.Rectangle(x, y, oldWidth, oldHeight), System.Drawing.GraphicsUnit.Pixel);
                // The source bitmap is disposed on success, so callers must not use it after this
                // call.
                sourceBitmap.Dispose();
                graphics.Dispose();
                return bmThumbnail;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 创建压缩图片(先对图片进行缩放，再进行压缩)
        /// </summary>
        /// <param name="imagePath">图片路径</param>
        /// <param name="tempImagePath">生成临时图片保存路径</param>
        /// <param name="CompressWidth">压缩图片宽</param>
        /// <param name="CompressHeight">压缩图片高</param>
        /// <param name="sourceImageLength">原图片大小</param>
        /// <param name="destImageLength">压缩后图片大小</param>
        public static bool GetCompressImage(string imagePath, string tempImagePath, int CompressWidth, int CompressHeight, out int sourceImageLength, out int destImageLength)
        {
            // Stretches the whole image to exactly CompressWidth x CompressHeight without keeping
            // the aspect ratio, saves it as JPEG at tempImagePath, and reports both file sizes. If
            // the input is not an image or a size is not positive, nothing is written, both
            // lengths stay 0 and the method still returns true; false comes only from an
            // exception.
            System.Drawing.Image sourceImage = null;
            System.Drawing.Image CompressImage = null;
            System.Drawing.Graphics g = null;
            sourceImageLength = 0;
            destImageLength = 0;
            try
            {
                if (IsImage(imagePath) && CompressWidth > 0 && CompressHeight > 0)
                {
                    using (FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The source length is taken from the open stream before decoding, so it
                        // is the original file size in bytes.
                        sourceImageLength = (int)fs.Length;
                        // Image.FromStream needs its stream for the life of the image, so the
                        // picture is copied into a Bitmap before this using block closes the file.
                        using (System.Drawing.Image streamImage = System.Drawing.Image.FromStream(fs))
                        {
                            sourceImage = new System.Drawing.Bitmap(streamImage);
                        }
                    }
                    CompressImage = new System.Drawing.Bitmap(CompressWidth, CompressHeight);
                    g = System.Drawing.Graphics.FromImage(CompressImage);
                    // The source is drawn in horizontal strips of at most min(CompressHeight,
                    // 1000) source rows, each mapped to a proportional strip of the destination.
                    // For a 2300-row source and CompressHeight 500, the strips start at rows 0,
                    // 500, ... 2000; the last one is 300 rows and lands at top 400 with height 60.
                    float partHeight = Math.Min(CompressHeight, 1000);
                    for (float io = 0; io < sourceImage.Height; io += partHeight)
                    {
                        // The last strip is cut to the rows that remain, so the source rectangle
                        // never runs past the image's bottom edge.
                        float ip_height = (io + partHeight > sourceImage.Height) ? (sourceImage.Height - io) : partHeight;
                        float dp_top = (io * CompressHeight / sourceImage.Height);
                        float dp_height = (ip_height * CompressHeight / sourceImage.Height);
                        g.DrawImage(sourceImage, new System.Drawing.RectangleF(0, dp_top, CompressWidth, dp_height), new System.Drawing.RectangleF(0, io, sourceImage.Width, ip_height), System.Drawing.GraphicsUnit.Pixel);
                    }
                    // Clearing the attributes first lets a read-only copy be deleted, because
                    // File.Delete throws on read-only files.
                    if (File.Exists(tempImagePath))
                    {
                        File.SetAttributes(tempImagePath, FileAttributes.Normal);
                        File.Delete(tempImagePath);
                    }
                    CompressImage.Save(tempImagePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    // The saved file is reopened only to read its length, which is the compressed
                    // size reported back to the caller.
                    using (FileStream fd = new FileStream(tempImagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        //获取压缩后图片大小
                        destImageLength = (int)fd.Length;
                        fd.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("创建压缩图片失败" + ex.Message, LogLevel.Debug);
                return false;
            }
            // The canvas, the decoded source and the Graphics are released after the try block.
            if (CompressImage != null)
            {
                CompressImage.Dispose();
                CompressImage = null;
            }
            if (sourceImage != null)
            {
                sourceImage.Dispose();
                sourceImage = null;
            }
            if (g != null)
            {
                g.Dispose();
                g = null;
            }
            return true;
        }

        /// <summary>
        /// 压缩图片
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="dFile"></param>
        /// <param name="dHeight"></param>
        /// <param name="dWidth"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static bool GetCompressImage(string sFile, string dFile, int dHeight, int dWidth, int flag)
        {
            // GetFromImage returns null on failure, and the method then returns false.
            System.Drawing.Image oSourceImage = GetFromImage(sFile);
            // Letterboxes the image into a fixed dWidth x dHeight JPEG. Note that the height
            // parameter comes before the width.
            if (oSourceImage == null)
            {
                return false;
            }

            //将原图片以指定大小画到目标图片上
            System.Drawing.Imaging.ImageFormat tFormat = oSourceImage.RawFormat;
            // sW and sH become the drawn size of the picture inside the canvas.
            int sW = 0, sH = 0;
            //按比例缩放
            System.Drawing.Size tem_size = new System.Drawing.Size(oSourceImage.Width, oSourceImage.Height);
            // Scaling starts when either side goes past its bound. The product test compares the
            // source ratio with the target ratio; a relatively wider source is fitted to the
            // width, otherwise to the height.
            if (tem_size.Height > dHeight || tem_size.Width > dWidth)
            {
                if ((tem_size.Width * dHeight) > (tem_size.Height * dWidth))
                {
                    sW = dWidth;
                    // For a 1000x500 source with a 400 wide by 300 high target, this branch
                    // runs: sW is 400 and sH is 200, so the picture fits the canvas width.
                    sH = (dWidth * tem_size.Height) / tem_size.Width;
                }
                else
                {
                    sH = dHeight;
                    sW = (tem_size.Width * dHeight) / tem_size.Height;
                }
            }
            else
            {
                // An image that already fits is drawn at its original size and not enlarged,
                // unlike UniformScale.
                sW = tem_size.Width;
                sH = tem_size.Height;
            }

            // The canvas is always exactly dWidth x dHeight; any area the picture does not cover
            // keeps the WhiteSmoke fill.
            System.Drawing.Bitmap ow = new System.Drawing.Bitmap(dWidth, dHeight);
            System.Drawing.Graphics oGraphic = System.Drawing.Graphics.FromImage(ow);
            //清空画布并以背景色填充
            oGraphic.Clear(System.Drawing.Color.WhiteSmoke);
            {
                oGraphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                oGraphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                oGraphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Half the free space on each axis centers the picture. In the 1000x500 into
                // 400x300 example, the offset is (0, 50) and the drawn size is 400x200.
                oGraphic.DrawImage(oSourceImage, new System.Drawing.Rectangle((dWidth - sW) / 2, (dHeight - sH) / 2, sW, sH), 0, 0, oSourceImage.Width, oSourceImage.Height, System.Drawing.GraphicsUnit.Pixel);
                oGraphic.Dispose();
            }

            //以下代码为保存图片时，设置压缩质量  
            System.Drawing.Imaging.EncoderParameters ep = new System.Drawing.Imaging.EncoderParameters();
            long[] qy = new long[1];
            // flag is passed straight to the JPEG encoder as its quality value.
            qy[0] = flag;//设置压缩的比例1-100  
            System.Drawing.Imaging.EncoderParameter eParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qy);
            ep.Param[0] = eParam;
            try
            {
                System.Drawing.Imaging.ImageCodecInfo[] arrayIci = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                System.Drawing.Imaging.ImageCodecInfo jpegIcIinfo = null;
                for (int x = 0; x < arrayIci.Length; x++)
                {
                    // The first encoder whose FormatDescription is "JPEG" is used. If none
                    // matches, the canvas is saved in the source's own RawFormat, captured earlier
                    // while the source was still loaded, and the quality setting does not apply.
                    if (arrayIci[x].FormatDescription.Equals("JPEG"))
                    {
                        jpegIcIinfo = arrayIci[x];
                        break;
                    }
                }
                // When saving over the source, the loaded source is released and the source file
                // deleted first because GDI+ holds it open. If the save then fails the original is gone.
                if (sFile == dFile)
                {
                    oSourceImage.Dispose();
                    File.Delete(sFile);
                }
                if (jpegIcIinfo != null)
                {
                    ow.Save(dFile, jpegIcIinfo, ep);
                }
                else
                {
                    ow.Save(dFile, tFormat);
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Both images are disposed whether the save succeeded or threw.
                oSourceImage.Dispose();
                ow.Dispose();
            }
        }

        /// <summary>
        /// 压缩图片
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="dHeight"></param>
        /// <param name="dWidth"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap GetCompressImage(System.Drawing.Bitmap bitmap, int dHeight, int dWidth, int flag)
        {
            // Uses the same fit-and-letterbox steps as the file overload, but returns the dWidth x
            // dHeight canvas bitmap, which the caller must dispose. The input bitmap is left
            // undisposed, and any error returns null.
            try
            {
                //将原图片以指定大小画到目标图片上
                int sW = 0, sH = 0;
                //按比例缩放
                System.Drawing.Size tem_size = new System.Drawing.Size(bitmap.Width, bitmap.Height);
                if (tem_size.Height > dHeight || tem_size.Width > dWidth)
                {
                    if ((tem_size.Width * dHeight) > (tem_size.Height * dWidth))
                    {
                        sW = dWidth;
                        sH = (dWidth * tem_size.Height) / tem_size.Width;
                    }
                    else
                    {
                        sH = dHeight;
                        sW = (tem_size.Width * dHeight) / tem_size.Height;
                    }
                }
                else
                {
                    sW = tem_size.Width;
                    sH = tem_size.Height;
                }

                // The canvas is created at the full requested size, so the returned bitmap is
                // always dWidth x dHeight no matter what size the source is.
                System.Drawing.Bitmap ow = new System.Drawing.Bitmap(dWidth, dHeight);
                System.Drawing.Graphics oGraphic = System.Drawing.Graphics.FromImage(ow);
                //清空画布并以背景色填充
                oGraphic.Clear(System.Drawing.Color.WhiteSmoke);
                {
                    oGraphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    oGraphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    oGraphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    oGraphic.DrawImage(bitmap, new System.Drawing.Rectangle((dWidth - sW) / 2, (dHeight - sH) / 2, sW, sH), 0, 0, bitmap.Width, bitmap.Height, System.Drawing.GraphicsUnit.Pixel);
                    oGraphic.Dispose();
                }

                //以下代码为保存图片时，设置压缩质量  
                System.Drawing.Imaging.EncoderParameters ep = new System.Drawing.Imaging.EncoderParameters();
                long[] qy = new long[1];
                qy[0] = flag;//设置压缩的比例1-100  
                System.Drawing.Imaging.EncoderParameter eParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qy);
                ep.Param[0] = eParam;
                System.Drawing.Imaging.ImageCodecInfo[] arrayIci = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                System.Drawing.Imaging.ImageCodecInfo jpegIcIinfo = null;
                for (int x = 0; x < arrayIci.Length; x++)
                {
                    if (arrayIci[x].FormatDescription.Equals("JPEG"))
                    {
                        jpegIcIinfo = arrayIci[x];
                        break;
                    }
                }

                return ow;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 通过图片路径获取图片的高度和宽度
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="sourceWidth"></param>
        /// <param name="sourceHeight"></param>
        public static void GetImageWidthAndHeight(string imagePath, out int sourceWidth, out int sourceHeight)
        {
            // Both sizes are zeroed first, so an unreadable file reports 0 x 0 instead of leaving
            // the outputs unset.
            sourceWidth = 0;
            sourceHeight = 0;
            try
            {
                System.Drawing.Image sourceImage = GetFromImage(imagePath);
                if (sourceImage != null)
                {
                    // The image is disposed once its size is read, which releases the file.
                    using (sourceImage)
                    {
                        sourceWidth = sourceImage.Width;
                        sourceHeight = sourceImage.Height;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("获取图片的高度和宽度失败 原因:{0}", ex.Message), LogLevel.Debug);
            }
        }

        /// <summary>
        /// 讲图片对象转换为Jpg格式对象
        /// </summary>
        /// <param name="imageData"></param>
        /// <returns></returns>
        public static byte[] GetJpegBuff(byte[] imageData)
        {
            // WPF decodes any format it supports and re-encodes it as JPEG with default encoder
            // settings. Input must be longer than two bytes, and errors are logged and give null.
            byte[] imageBuf = null;
            try
            {
                if (imageData != null && imageData.Length > 2)
                {
                    MemoryStream ms = new MemoryStream();

                    ms.Write(imageData, 0, imageData.Length);
                    ms.Seek(0, SeekOrigin.Begin);

                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    // The frame is created from ms, and encoding runs while ms is still
                    // referenced, so the source bytes remain available to the encoder.
                    encoder.Frames.Add(BitmapFrame.Create(ms));

                    MemoryStream stream = new MemoryStream();
                    encoder.Save(stream);

                    imageBuf = stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("将图片转换为Jpg格式失败, 原因: {0}", ex.Message), LogLevel.Debug);
            }

            return imageBuf;
        }

        /// <summary>
        /// 从文件中创建图片源
        /// </summary>
        /// <param name="filePath">图片文件路径</param>
        /// <returns></returns>
        public static ImageSource GetImageSource(string filePath)
        {
            // The whole file is read into memory first so the file handle is closed before
            // decoding. The BitmapImage is then built from that memory copy, which leaves the file
            // free to change or delete. A missing file returns null without logging.
            ImageSource imgSrc = null;

            try
            {
                if (File.Exists(filePath))
                {
                    MemoryStream ms;
                    byte[] buff;
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        buff = new byte[fs.Length];
                        fs.Read(buff, 0, buff.Length);
                    }

                    ms = new MemoryStream(buff.Length);
                    ms.Write(buff, 0, buff.Length);
                    ms.Seek(0, SeekOrigin.Begin);

                    BitmapImage bmp = new BitmapImage();
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.BeginInit();
                    bmp.StreamSource = ms;
                    bmp.EndInit();
                    imgSrc = bmp;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("从文件中创建图片源失败，原因: {0}", ex.Message), LogLevel.Debug);
            }

            return imgSrc;
        }

        /// <summary>
        /// 获取采集图片压缩源
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <returns>采集图片源</returns>
        public static ImageSource GetImageSourceCompress(string filePath, int width = 640, int height = 480)
        {
            ImageSource imgSrc = null;

            try
            {
                if (File.Exists(filePath))
                {
                    MemoryStream ms;
                    // The JPEG thumbnail bytes come from GetThumbnailImageBuf, which swaps the
                    // default 640x480 box for portrait images; if that returns null, reading
                    // buff.Length throws, and the exception is logged and gives null.
                    byte[] buff = ImageHelper.GetThumbnailImageBuf(filePath, width, height);
                    ms = new MemoryStream(buff.Length);
                    ms.Write(buff, 0, buff.Length);
                    ms.Seek(0, SeekOrigin.Begin);

                    BitmapImage bmp = new BitmapImage();
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.BeginInit();
                    bmp.StreamSource = ms;
                    bmp.EndInit();
                    imgSrc = bmp;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("从文件中创建图片源失败，原因: {0}", ex.Message), LogLevel.Debug);
            }

            return imgSrc;
        }

        /// <summary>
        /// 获取采集图片压缩源
        /// </summary>
        /// <param name="bitmap">图片对象</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <returns>采集图片源</returns>
        public static ImageSource GetImageSourceCompress(System.Drawing.Bitmap bitmap, int width = 640, int height = 480)
        {
            // Uses GetThumbnailImageBufV2, so the caller's bitmap is not disposed; a null bitmap
            // leads to null bytes, which throw, are logged and give a null result.
            ImageSource imgSrc = null;

            try
            {
                MemoryStream ms;
                byte[] buff = ImageHelper.GetThumbnailImageBufV2(bitmap, width, height);
                ms = new MemoryStream(buff.Length);
                ms.Write(buff, 0, buff.Length);
                ms.Seek(0, SeekOrigin.Begin);

                BitmapImage bmp = new BitmapImage();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.BeginInit();
                bmp.StreamSource = ms;
                bmp.EndInit();
                imgSrc = bmp;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("从文件中创建图片源失败，原因: {0}", ex.Message), LogLevel.Debug);
            }

            return imgSrc;
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="img">图片对象</param>
        /// <param name="savePath">保存路径</param>
        public static void SaveImage(this BitmapImage img, string savePath)
        {
            // The image is always encoded as JPEG whatever the extension of savePath, and
            // FileMode.Create overwrites any existing file; errors are logged.
            try
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(img));
                using (FileStream fs = new FileStream(savePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    encoder.Save(fs);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("保存图片失败 原因：{0}", ex.Message), LogLevel.Debug);
            }
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="buff">图片流对象</param>
        /// <param name="savePath">保存路径</param>
        public static void SaveImage(this byte[] buff, string savePath)
        {
            try
            {
                // Bytes that cannot be decoded, or arrays shorter than two bytes, give null here,
                // and then nothing is written and nothing is logged.
                var objBi = ByteArrayToBitmapImage(buff);
                if (objBi != null)
                {
                    SaveImage(objBi, savePath);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("保存图片失败 原因：{0}", ex.Message), LogLevel.Debug);
            }
        }

        /// <summary>
        /// 从文件获取图图标
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>系统图标</returns>
        public static System.Drawing.Icon GetIcon(string filePath)
        {
            // The Icon constructor reads icon file content from the path, unlike the shell lookup
            // in GetFileIcon. A blank path or any load failure returns null.
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    return new System.Drawing.Icon(filePath);
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 将图片对象(BitmapImage)转换为byte[]
        /// </summary>
        /// <param name="bmp">图片对象</param>
        /// <returns>byte[]对象</returns>
        public static byte[] BitmapImageToByteArray(this BitmapImage bmp)
        {
            // Returns the encoded bytes held in StreamSource, not a fresh encoding; an image with
            // no stream, or with an empty one, returns null. The position is reset first because
            // decoding may have left it at the end.
            byte[] buff = null;
            try
            {
                if (bmp != null)
                {
                    System.IO.Stream stream = bmp.StreamSource;
                    if (stream != null
                        && stream.Length > 0)
                    {
                        //将此文件流的位置还原至0  
                        stream.Position = 0;
                        System.IO.BinaryReader br = new System.IO.BinaryReader(stream);
                        //从此文件流中读取其所有字节  
                        buff = br.ReadBytes((int)stream.Length);
                        br.Close();
                    }
                }

                return buff;
            }
            catch
            {
                return buff;
            }
        }

        /// <summary>
        /// 将图片-byte[]对象转换为BitmapImage
        /// </summary>
        /// <param name="array">图片-byte[]对象</param>
        /// <returns>BitmapImage对象</returns>
        public static BitmapImage ByteArrayToBitmapImage(this byte[] array)
        {
            // OnLoad finishes decoding during EndInit, so the MemoryStream can be disposed when
            // the using block ends; Freeze makes the image shareable across threads. Arrays of
            // zero or one byte give null.
            try
            {
                if (array != null && array.Length > 1)
                {
                    using (var m = new MemoryStream(array))
                    {
                        var img = new BitmapImage();
                        img.BeginInit();
                        img.CacheOption = BitmapCacheOption.OnLoad;
                        img.StreamSource = m;
                        img.EndInit();
                        img.Freeze();
                        return img;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// ImageSource转换为位图
        /// </summary>
        /// <param name="imageSource"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap ImageSourceToBitmap(this ImageSource imageSource)
        {
            // The cast throws for an ImageSource that is not a BitmapSource, and there is no
            // catch. CopyPixels copies in the source's own pixel layout, so the result is correct
            // only for a 32-bit premultiplied BGRA source whose rows match the destination stride.
            BitmapSource bitmapSource = (BitmapSource)imageSource;

            // 根据传入的位图，生成确切尺寸的gdi位图
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // 获取位图数据描述对象（BitmapData）
            System.Drawing.Imaging.BitmapData destBitmapData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // 然后从BitmapSource拷贝数据到目标BitmapData
            bitmapSource.CopyPixels(Int32Rect.Empty, destBitmapData.Scan0, destBitmapData.Height * destBitmapData.Stride, destBitmapData.Stride);

            // 最后解锁目标位图，完成输出
            bitmap.UnlockBits(destBitmapData);

            return bitmap;
        }

        /// <summary>
        /// 位图转换为源图像
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static ImageSource ChangeBitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            // Uses the local gdi32 import to release the HBITMAP; if releasing fails, the method
            // returns null even though the conversion itself succeeded.
            IntPtr hBitmap = bitmap.GetHbitmap();
            ImageSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            if (!DeleteObject(hBitmap))
                return null;
            else
                return wpfBitmap;
        }

        /// <summary>
        /// 位图转化为BitmapImage
        /// </summary>
        /// <param name="bitmap">图片对象</param>
        /// <returns></returns>
        public static BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            // PNG round trip into a BitmapImage. No CacheOption is set, so the MemoryStream stays
            // as StreamSource and must remain open; it is not disposed here, and any error returns
            // null.
            try
            {
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Seek(0, SeekOrigin.Begin);
                BitmapImage bitImg = new BitmapImage();
                bitImg.BeginInit();
                bitImg.StreamSource = ms;
                bitImg.EndInit();
                return bitImg;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 将二进制转换为图片
        /// </summary>
        /// <param name="bytes">二进制数组</param>
        /// <returns>Image</returns>
        public static System.Drawing.Image ReadImage(byte[] bytes)
        {
            // Image.FromStream needs its stream for the image's lifetime, so the picture is copied
            // into a new Bitmap before memStream is closed. A null array or undecodable bytes
            // throw to the caller.
            MemoryStream memStream = new MemoryStream(bytes, 0, bytes.Length);
            System.Drawing.Image img;
            using (System.Drawing.Image source = System.Drawing.Image.FromStream(memStream))
            {
                img = new System.Drawing.Bitmap(source);
            }
            memStream.Close();
            return img;
        }

        /// <summary>
        /// Encodes as PNG; MemoryStream.ToArray still returns the written bytes after Close.
        /// </summary>
        public static byte[] ConvertImage(System.Drawing.Image image)
        {
            MemoryStream memStream = new MemoryStream();
            image.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);
            memStream.Close();
            return memStream.ToArray();
        }

        /// <summary>
        /// 位图转换为BGR字节数组
        /// </summary>
        /// <param name="bmp">位图对象</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="pitch">Pitch</param>
        /// <returns>BGR字节数组</returns>
        public static byte[] GetBGRFromBitmap(System.Drawing.Bitmap bmp, ref int width, ref int height, ref int pitch)
        {
            // Locking as 24bppRgb makes GDI+ convert any source format to 3 bytes per pixel,
            // stored in blue, green, red order in memory.
            System.Drawing.Imaging.BitmapData srcBmpData = bmp.LockBits(
                new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Get scan0,no matter colors are arranged as top-down or bottm-up.
            IntPtr srcScan0 = srcBmpData.Scan0;
            // srcSize covers every row including its padding, because a stride is rounded up to a
            // multiple of four bytes.
            int srcSize = srcBmpData.Height * Math.Abs(srcBmpData.Stride);
            byte[] srcData = new byte[srcSize];
            System.Runtime.InteropServices.Marshal.Copy(srcScan0, srcData, 0, srcSize);

            width = srcBmpData.Width;
            height = srcBmpData.Height;
            pitch = Math.Abs(srcBmpData.Stride);
            int width3 = width * 3;                 // actual bytes of a pixel line.
            int destSize = width3 * height;         // size of destination buffer.

            byte[] destData = new byte[destSize];

            // Notice: stride of bmp.LockBits() is aligned to 4 bytes; while msdk2 requires aligning to 2 bytes.
            for (int i = 0; i < height; i++)
            {
                // Each row's padding is dropped: for width 5 the stride is 16, but only 15 bytes
                // are copied, so rows are packed back to back and pitch is reported as 15.
                Array.Copy(srcData, i * pitch, destData, i * width3, width3);
            }
            pitch = width3;

            bmp.UnlockBits(srcBmpData);

            return destData;
        }

        /// <summary>
        /// 将byte字节数组转换为Bitmap图像
        /// </summary>
        /// <param name="bytes">二进制字节数组</param>
        /// <returns>Bitmap图像对象</returns>
        public static System.Drawing.Bitmap ConvertByteArrayToBitmap(byte[] bytes)
        {
            // The MemoryStream is not disposed because a Bitmap built from a stream may read from
            // it for its whole lifetime. Errors go to the console rather than the log, and null is
            // returned.
            System.Drawing.Bitmap bitmap = null;
            try
            {
                if (bytes != null && bytes.Length > 0)
                {
                    MemoryStream ms = new MemoryStream(bytes);
                    bitmap = new System.Drawing.Bitmap(ms);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return bitmap;
        }

        #region  Image To byte[]
        /// <summary>
        /// ImageSource to Jpeg ByteArray
        /// </summary>
        /// <param name="imageSource"></param>
        /// <returns></returns>
        public static byte[] ImageSourceToByteArray(this System.Windows.Media.ImageSource imageSource)
        {
            //ImageSource to Bitmap
            BitmapSource bitmapSource = (BitmapSource)imageSource;
            // 根据传入的位图，生成确切尺寸的gdi位图
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // 获取位图数据描述对象（BitmapData）
            System.Drawing.Imaging.BitmapData destBitmapData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // 然后从BitmapSource拷贝数据到目标BitmapData
            bitmapSource.CopyPixels(Int32Rect.Empty, destBitmapData.Scan0, destBitmapData.Height * destBitmapData.Stride, destBitmapData.Stride);
            // 最后解锁目标位图，完成输出
            bitmap.UnlockBits(destBitmapData);
            //Bitmap to byte[]
            MemoryStream ms = new MemoryStream();
            // Same pixel copy as ImageSourceToBitmap, then JPEG encoding, which drops alpha; a
            // non-BitmapSource input throws at the cast.
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            byte[] bytes = ms.GetBuffer();
            ms.Close();

            return bytes;
        }

        /// <summary>
        /// 两个图片比较
        /// </summary>
        public static bool ImageCompareString(byte[] firstImage, byte[] secondImage)
        {
            // True only for byte-identical arrays, so the same picture in two encodings compares
            // false; null arrays make Convert.ToBase64String throw.
            string firstBase64 = Convert.ToBase64String(firstImage);
            string secondBase64 = Convert.ToBase64String(secondImage);
            if (firstBase64.Equals(secondBase64))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取灰度数据显示图片
        /// </summary>
        /// <param name="rawValues"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap ToGray8Bitmap(byte[] rawValues, int width, int height)
        {
            // rawValues must hold width x height bytes, one gray level per pixel, row after row; a
            // shorter array throws an index error in the copy loop below.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            // lock the bitmap
            System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

            // copy image data
            int stride = bmpData.Stride;
            // offset is the padding at the end of each row: for width 10 the stride is 12, so the
            // write position skips 2 bytes after every row.
            int offset = stride - width;
            IntPtr iptr = bmpData.Scan0;
            int scanBytes = stride * height;
            int posSrc = 0, posScan = 0;
            byte[] rgbValues = new byte[scanBytes]; // for 8 bpp gray scale images
            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    rgbValues[posScan++] = rawValues[posSrc++];
                }
                posScan += offset;
            }

            // need to set 256 level grayscale palette for image
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, iptr, scanBytes);
            bmp.UnlockBits(bmpData);  // unlock the bitmap data

            // ColorPalette has no public constructor, so a palette is taken from a throwaway 8bpp
            // bitmap and then edited.
            System.Drawing.Imaging.ColorPalette cp;
            using (System.Drawing.Bitmap tmpBmp = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format8bppIndexed))
            {
                cp = tmpBmp.Palette;
            }

            // Index i maps to gray (i, i, i), so each raw byte value shows as that brightness.
            for (int i = 0; i < 256; i++)
            {
                cp.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
            }
            // The Palette getter returns a copy, so the edited palette only takes effect once it
            // is assigned back.
            bmp.Palette = cp;
            return bmp;
        }

        /// <summary>
        ///  保存网络图片
        /// </summary>
        /// <param name="url">网络图片地址</param>
        /// <param name="path">保存地址</param>
        public static void SaveImageByUrl(string url, string path)
        {
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                // The response and its stream are disposed once the image is saved; the saved
                // format follows Image.Save's default for images from a stream.
                using (System.Net.WebResponse response = request.GetResponse())
                using (Stream responseStream = response.GetResponseStream())
                {
                    // The image is decoded completely from the response before it is written; any
                    // request, decode or save error is logged with the url and path, and nothing
                    // is thrown.
                    System.Drawing.Image sourceImg = System.Drawing.Image.FromStream(responseStream);
                    sourceImg.Save(path);
                    sourceImg.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("保存Url网络图片时异常 原因：{0} Url：{1}，Path：{2}", ex.Message, url, path), LogLevel.Debug);
            }
        }

        /// <summary>
        /// 将网络图片转换为byte[]
        /// </summary>
        /// <param name="url">网络图片地址</param>
        public static byte[] UrlImageToByteArray(string url)
        {
            try
            {
                // The downloaded image is always re-encoded as JPEG, whatever its format on the
                // server; any error is logged and gives null.
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                using (System.Net.WebResponse response = request.GetResponse())
                using (Stream responseStream = response.GetResponseStream())
                {
                    System.Drawing.Image sourceImg = System.Drawing.Image.FromStream(responseStream);
                    MemoryStream ms = new MemoryStream();
                    sourceImg.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    sourceImg.Dispose();

                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("保存Url网络图片时异常 原因：{0} Url：{1}", ex.Message, url), LogLevel.Debug);
                return null;
            }
        }
        #endregion

        #region 未在用

        private static IntPtr gdipToken = IntPtr.Zero;

        #endregion
    }
}
