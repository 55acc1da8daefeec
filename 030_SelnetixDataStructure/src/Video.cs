/*
 * Holds connection and face-capture settings for one video device and serializes them after the
 * base Device data. WriteRestData appends brand, mode, channel, address, credentials, capture
 * delays, recognition settings and the personnel ID set to a stream. ReadRestData reads the same
 * sequence back from a byte array, advancing a shared offset, so both methods must keep the same
 * field order and types.
 */
using System;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{

    [Serializable]
    public class Video : Device
    {
        #region constructor

        /// <summary>
        /// The personnel ID set starts empty so that WriteRestData has a set to write for a newly
        /// created device. ReadRestData replaces it.
        /// </summary>
        public Video()
        {
            FacePersonnelIDList = new HashSet<int>();
        }

        #endregion

        #region PROPERTIES
        public override ObjectType ObjectType
        {
            get { return Selnetix.DataStructure.ObjectType.Video; }
        }


        public VideoBrand Brand { get; set; }


        public VideoDoorMode Mode { get; set; }


        public VideoChannl Channl { get; set; }


        public string IP { get; set; }


        public Int32 Port { get; set; }

        /// <summary>
        /// 无为TV 双光谱设备端口，用于同步可见光与红外设备的抓图
        /// </summary>
        public int Port2 { get; set; }


        public string UserName { get; set; }


        public string Password { get; set; }

        /// <summary>
        /// 候选抓图延时(毫秒)
        /// </summary>
        public Int32 CandidShotDelaySec { get; set; }

        /// <summary>
        /// 底图抓图延时(毫秒)
        /// </summary>
        public Int32 DelaySec { get; set; }

        /// <summary>
        /// 自动人脸识别开关
        /// </summary>
        public bool UseFaceRecognition { get; set; }

        /// <summary>
        /// 人脸识别间隔 单位 0.1 秒
        /// </summary>
        public Int32 FaceRecognitionInterval { get; set; }


        public HashSet<Int32> FacePersonnelIDList { get; set; }

        #endregion

        protected override void WriteRestData(System.IO.Stream stream)
        {
            base.WriteRestData(stream);

            // Enums are written through the generic overload and read back in ReadRestData as
            // Int32 and cast. The numeric value of each enum member is therefore what gets stored,
            // and renumbering a member changes how saved data loads.
            BaseParseUtility.WriteObject<VideoBrand>(stream, this.Brand);
            BaseParseUtility.WriteObject<VideoDoorMode>(stream, this.Mode);
            BaseParseUtility.WriteObject<VideoChannl>(stream, this.Channl);
            BaseParseUtility.WriteObject(stream, this.IP);
            BaseParseUtility.WriteObject(stream, this.Port);
            // Port2 sits between Port and UserName in the byte layout, and ReadRestData reads it
            // at the same place.
            BaseParseUtility.WriteObject(stream, Port2);
            BaseParseUtility.WriteObject(stream, this.UserName);
            BaseParseUtility.WriteObject(stream, this.Password);
            BaseParseUtility.WriteObject(stream, this.CandidShotDelaySec);
            BaseParseUtility.WriteObject(stream, this.DelaySec);
            BaseParseUtility.WriteObject(stream, this.UseFaceRecognition);
            BaseParseUtility.WriteObject(stream, this.FaceRecognitionInterval);
            // The set is written with WriteObject and read back with ReadObject, using the same
            // HashSet<Int32> and Int32 type arguments on both sides.
            BaseParseUtility.WriteObject<HashSet<Int32>, Int32>(stream, this.FacePersonnelIDList);
        }

        /// <summary>
        /// Fields are read in exactly the order WriteRestData writes them, starting at offSet after
        /// the base Device data. Every Read call moves offSet forward, so a missing or reordered
        /// read would misalign all the fields after it.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);

            // A stored number with no matching enum member still casts without error and is kept
            // as that number.
            this.Brand = (VideoBrand)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Mode = (VideoDoorMode)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Channl = (VideoChannl)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.IP = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Port = BaseParseUtility.ReadInt32(fullData, ref offSet);
            Port2 = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.UserName = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Password = BaseParseUtility.ReadString(fullData, ref offSet);
            this.CandidShotDelaySec = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.DelaySec = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.UseFaceRecognition = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.FaceRecognitionInterval = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.FacePersonnelIDList = BaseParseUtility.ReadObject<HashSet<Int32>, Int32>(fullData, ref offSet);
        }

    }
}
