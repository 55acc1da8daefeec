/*
 * Holds one captured picture for display, with its image, its capture time and the device and door
 * it belongs to. Three Create factories build a record from a saved picture file, an in-memory
 * bitmap or a person's head-portrait bytes. Only the file version reads device, door and time from
 * the file name; the other two stamp the current time. Setting DTime also raises DTimeDes, so the
 * formatted text refreshes.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    public class CapturePicturelRecord : BaseNotifyPropertyChanged
    {
        private ImageSource m_Img;
        private DateTime m_DTime;


        public SwingCardRecord Record { get; set; }
        public IdentityGUID DeviceIdentity { get; set; }
        public IdentityGUID DoorIdentity { get; set; }
        public BaseViewNode Node { get; set; }
        public int DoorNum { get; set; }

        public ImageSource IMG
        {
            get { return m_Img; }
            set { m_Img = value; OnPropertyChanged("IMG"); }
        }

        public DateTime DTime
        {
            get { return m_DTime; }
            set { m_DTime = value; OnPropertyChanged("DTime"); OnPropertyChanged("DTimeDes"); }
        }

        public string DTimeDes
        {
            get { return DTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// The date comes from the first eight characters of time as yyyyMMdd. The rest comes from
        /// the file name split on "_". For example, "1_5_2_3_1_153012.jpg" gives device
        /// (ObjectType)1 number 5, door (ObjectType)2 number 3, DoorNum 1 and time 15:30:12. The
        /// extension after the six digits of the last part is never read.
        /// </summary>
        public static CapturePicturelRecord Create(string time, FileInfo fileInfo)
        {
            if (fileInfo != null)
            {
                string content = fileInfo.Name;
                string[] tmpArray = content.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                // RemoveEmptyEntries drops empty parts, so doubled underscores do not shift the
                // positions. A null file, or a name that yields any count other than six, returns
                // null.
                if (tmpArray != null && tmpArray.Length == 6)
                {

                    CapturePicturelRecord record = new CapturePicturelRecord();
                    record.DTime = DateTime.Parse(string.Format("{0}-{1}-{2} {3}:{4}:{5}",
                        time.Substring(0, 4), time.Substring(4, 2), time.Substring(6, 2), tmpArray[5].Substring(0, 2), tmpArray[5].Substring(2, 2), tmpArray[5].Substring(4, 2)));
                    record.IMG = ImageHelper.GetImageSource(fileInfo.FullName);
                    int i1, i2, i4, i5, i6;
                    // Parts that fail to parse are skipped without error, which leaves
                    // DeviceIdentity or DoorIdentity null and DoorNum 0.
                    if (int.TryParse(tmpArray[0], out i1) && int.TryParse(tmpArray[1], out i2))
                    {
                        record.DeviceIdentity = new IdentityGUID((ObjectType)i1, i2, 0);
                    }
                    if (int.TryParse(tmpArray[2], out i4) && int.TryParse(tmpArray[3], out i5))
                    {
                        record.DoorIdentity = new IdentityGUID((ObjectType)i4, i5, 0);
                    }
                    if (int.TryParse(tmpArray[4], out i6))
                    {
                        record.DoorNum = i6;
                    }


                    return record;
                }
            }
            return null;
        }

        public static CapturePicturelRecord Create(Bitmap bitmap)
        {
            // The time is the moment of conversion, not a time taken from the bitmap.
            return new CapturePicturelRecord() { DTime = DateTime.Now, IMG = ImageHelper.ChangeBitmapToImageSource(bitmap) };
        }

        public static CapturePicturelRecord Create(Personnel personnel)
        {
            return new CapturePicturelRecord() { DTime = DateTime.Now, IMG = ImageHelper.GetBitmapImage(personnel.HeadPortraitBuff) };
        }
    }

}
