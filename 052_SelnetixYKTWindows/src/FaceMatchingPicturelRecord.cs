/*
 * Turns a face detection result into picture rows for display. Create looks up personnel nodes for
 * the face ids in the result and keeps those whose person has a portrait buffer. It converts the
 * bytes into an image and attaches the rounded similarity score for that face id. Similarity
 * drives both the percentage text and a three-band brush, and its setter signals all three
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

using Selnetix.CustomControl;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 人脸比对中显示的图片记录
    /// </summary>
    public class FaceMatchingPicturelRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 设备树结节
        /// </summary>
        public BaseViewNode Node
        {
            get;
            set;
        }
        /// <summary>
        /// 匹配度
        /// </summary>
        private double m_Similarity;
        /// <summary>
        /// 匹配度
        /// </summary>
        public double Similarity
        {
            get { return m_Similarity; }
            set
            {
                m_Similarity = value;
                this.OnPropertyChanged("Similarity");
                this.OnPropertyChanged("SimilarityDes");
                this.OnPropertyChanged("SimilarityBrush");
            }
        }
        /// <summary>
        /// 匹配度
        /// </summary>
        public string SimilarityDes
        {
            get
            {
                // Scales to percent and rounds with format F0: 0.876 gives 88%, and an unset score
                // gives 0%.
                return string.Format("{0}%", (this.Similarity * 100).ToString("F0"));
            }
        }
        /// <summary>
        /// 匹配度笔刷
        /// </summary>
        public System.Windows.Media.SolidColorBrush SimilarityBrush
        {
            get
            {
                // Bands: 0.75 to 1.00 is lime, and 0.50 up to just below 0.75 is orange. Anything
                // else, including values below 0.50, above 1.00 or negative, is red.
                if (this.Similarity >= 0.75 && this.Similarity <= 1.00)
                {
                    return Brushes.Lime;
                }
                else if (this.Similarity >= 0.50 && this.Similarity < 0.75)
                {
                    return Brushes.Orange;
                }
                else
                {
                    return Brushes.Red;
                }
            }
        }
        /// <summary>
        /// 图片
        /// </summary>
        private ImageSource m_Img;
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource IMG
        {
            get
            {
                return m_Img;
            }
            set
            {
                m_Img = value;
                this.OnPropertyChanged("IMG");
            }
        }

        /// <summary>
        /// 时间
        /// </summary>
        private DateTime m_DTime;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DTime
        {
            get
            {
                return m_DTime;
            }
            set
            {
                m_DTime = value;
                this.OnPropertyChanged("DTime");
                this.OnPropertyChanged("DTimeDes");
            }
        }
        /// <summary>
        /// 时间
        /// </summary>
        public string DTimeDes
        {
            get
            {
                // Full date and 24-hour time to the second.
                return this.DTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }


        /// <summary>
        /// 加工匹配图片
        /// </summary>
        /// <returns></returns>
        public static List<FaceMatchingPicturelRecord> Create(FaceDetectionInfo m_FaceDetectionInfo)
        {
            List<FaceMatchingPicturelRecord> m_FaceMatchingPicturelRecords = new List<FaceMatchingPicturelRecord>();
            // A null detection result yields an empty list, not null.
            if (m_FaceDetectionInfo != null)
            {
                // The FaceIDList keys are the face ids. They are passed as a set of strings to the
                // personnel tree lookup, and rows follow the order of the nodes it returns.
                List<BaseViewNode> allPersonnel = PersonnelTreeHelper.Single.GetNode(new System.Collections.Generic.HashSet<string>(m_FaceDetectionInfo.FaceIDList.Keys.ToList()));
                string faceid;
                byte[] m_Buff;
                System.Drawing.Bitmap m_Img;
                FaceMatchingPicturelRecord m_FaceMatchingPicturelRecord;
                foreach (var item in allPersonnel)
                {
                    // Each returned node's ObjectInfo must be a Personnel; any other object gives
                    // null from the as-cast and reading FaceID throws.
                    faceid = (item.ObjectInfo as Personnel).FaceID;
                    m_Buff = (item.ObjectInfo as Personnel).HeadPortraitBuff;
                    // Only portraits longer than one byte produce a row; persons with a null,
                    // empty or one-byte buffer are dropped entirely.
                    if (m_Buff != null && m_Buff.Length > 1)
                    {
                        m_Img = ImageHelper.ConvertByteArrayToBitmap(m_Buff);
                        m_FaceMatchingPicturelRecord = new FaceMatchingPicturelRecord();
                        // The time is when the row is built, not a time taken from the detection
                        // result.
                        m_FaceMatchingPicturelRecord.DTime = DateTime.Now;
                        m_FaceMatchingPicturelRecord.IMG = ImageHelper.ChangeBitmapToImageSource(m_Img);
                        m_FaceMatchingPicturelRecord.Node = item;
                        // If the person's face id is not a key, Similarity stays 0 and shows 0% in
                        // red. Otherwise the score is rounded to two places: 0.876 becomes 0.88,
                        // shown as 88% in lime.
                        if (m_FaceDetectionInfo.FaceIDList.ContainsKey(faceid))
                        {
                            m_FaceMatchingPicturelRecord.Similarity = Math.Round(m_FaceDetectionInfo.FaceIDList[faceid], 2);
                        }
                        m_FaceMatchingPicturelRecords.Add(m_FaceMatchingPicturelRecord);
                    }
                }
            }
            return m_FaceMatchingPicturelRecords;
        }
    }
}
