/*
 * Defines the request, configuration and record payloads sent to and read from the device, plus
 * the enums their fields use. Each IStructSerializable type writes its properties one after
 * another into a MemoryStream through WriteObject or WriteClass. It reads them back with
 * BaseParseUtility calls that advance a shared offset. The bytes carry no field names, so Read
 * must consume fields in exactly the order Write emits them. Request types preset version, type
 * and seq in constructors or factory methods, so callers only fill the payload. Nested types such
 * as SetNetInfo, DataParams and NetParams serialize by handing the inner object to WriteClass and
 * ReadClass.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.F398.Struct
{
    /// <summary>
    /// Language-switch request; the parameterless constructor presets the header fields and the
    /// second constructor adds the chosen language.
    /// </summary>
    [Serializable()]
    public class SetLanguageInfo : IStructSerializable
    {
        /// <summary>
        /// Presets version 1.0, type set_language_req and seq 4; language_name stays null until a
        /// caller or the other constructor sets it.
        /// </summary>
        public SetLanguageInfo()
        {
            version = "1.0";
            type = "set_language_req";
            seq = 4;
        }
        /// <summary>
        /// Chains to the parameterless constructor first so the header is filled, then stores the
        /// enum member name: F395LanguageType.language_english gives the string language_english,
        /// not the number 1.
        /// </summary>
        public SetLanguageInfo(F395LanguageType m_F395LanguageType)
            : this()
        {
            language_name = m_F395LanguageType.ToString();
        }

        public string version { get; set; }
        public string type { get; set; }
        public int seq { get; set; }

        public string language_name { get; set; }


        /// <summary>
        /// Reads the three header fields, then language_name, each call moving offSet past what it
        /// consumed; offSet ends just after the last field, so a caller can keep reading a
        /// following struct from the same buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            version = BaseParseUtility.ReadString(buffer, ref offSet);
            type = BaseParseUtility.ReadString(buffer, ref offSet);
            seq = BaseParseUtility.ReadInt32(buffer, ref offSet);

            language_name = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// Emits version, type, seq and language_name in the order Read expects; changing one
        /// method without the other misaligns every later field.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(version);
            ms.WriteObject(type);
            ms.WriteObject(seq);

            ms.WriteObject(language_name);

            return ms.ToArray();
        }
    }
    //*****************************SetLanguageInfo END*******************************/
    [Serializable()]
    public class GetCMDInfo : IStructSerializable
    {
        /// <summary>
        /// Presets a set_config_req header with seq 2 and sets cmd to an empty string, so a freshly
        /// built instance never writes a null cmd.
        /// </summary>
        public GetCMDInfo()
        {
            version = "1.0";
            type = "set_config_req";
            seq = 2;
            cmd = String.Empty;
        }

        public string version { get; set; }
        public string type { get; set; }
        public int seq { get; set; }

        /// <summary>
        /// Free-form command string carried after the header; SetReboot presets the same header
        /// with the command reboot.
        /// </summary>
        public string cmd { get; set; }


        /// <summary>
        /// Same layout as SetLanguageInfo, with cmd in the position of language_name.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            version = BaseParseUtility.ReadString(buffer, ref offSet);
            type = BaseParseUtility.ReadString(buffer, ref offSet);
            seq = BaseParseUtility.ReadInt32(buffer, ref offSet);

            cmd = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(version);
            ms.WriteObject(type);
            ms.WriteObject(seq);

            ms.WriteObject(cmd);

            return ms.ToArray();
        }
    }
    //*****************************SetNetInfo*******************************//
    [Serializable()]
    public class SetNetInfo : IStructSerializable
    {
        /// <summary>
        /// Builds the full nested chain, SetNetInfo owning a DataParams that owns a NetParams, so
        /// data.config can be filled right after construction without null checks.
        /// </summary>
        public SetNetInfo()
        {
            version = "1.0";
            type = "set_config_req";
            seq = 2;
            data = new DataParams();
        }


        public string version { get; set; }
        public string type { get; set; }
        public int seq { get; set; }
        /// <summary>
        /// Nested payload; on the wire it is whatever WriteClass produces for DataParams, which in
        /// turn wraps NetParams.
        /// </summary>
        public DataParams data { get; set; }



        public void Read(byte[] buffer, ref int offSet)
        {
            version = BaseParseUtility.ReadString(buffer, ref offSet);
            type = BaseParseUtility.ReadString(buffer, ref offSet);
            seq = BaseParseUtility.ReadInt32(buffer, ref offSet);

            // ReadClass builds the nested DataParams from the buffer and replaces the instance the
            // constructor created.
            data = BaseParseUtility.ReadClass<DataParams>(buffer, ref offSet, true);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(version);
            ms.WriteObject(type);
            ms.WriteObject(seq);

            // Hands the nested object to WriteClass, so the inner byte layout is decided by
            // DataParams and NetParams rather than here.
            ms.WriteClass<DataParams>(data, true);

            return ms.ToArray();
        }
    }

    /// <summary>
    /// Holds only config; it adds one level of nesting between the request header and the network
    /// settings.
    /// </summary>
    public class DataParams : IStructSerializable
    {
        public DataParams()
        {
            // Ensures config is not null after construction, so Write has an object to pass on.
            config = new NetParams();
        }

        public NetParams config { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            config = BaseParseUtility.ReadClass<NetParams>(buffer, ref offSet, true);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteClass<NetParams>(config, true);

            return ms.ToArray();
        }
    }
    

    public class NetParams : IStructSerializable
    {
        /// <summary>
        /// Only autogetdns gets a non-zero default (1); every other int property starts at 0 and
        /// every string at null.
        /// </summary>
        public NetParams()
        {
            autogetdns = 1;
        }
        /// <summary>
    		/// 重启时间设置
    		/// </summary>
        public int dev_reset { get; set; }
        /// <summary>
      	/// 防拆功能开关
      	/// </summary>
        public int prevent_demolition { get; set; }
        /// <summary>
      	/// 消防功能
      	/// </summary>
        public int fire_alarm { get; set; }
        /// <summary>
      	/// 门磁功能开关
      	/// </summary>
        public int check_lock { get; set; }
        /// <summary>
      	/// 陌生人报警开关
      	/// </summary>
        public int stranger_alarm { get; set; }
        public int rtsp_enable { get; set; }

    		public string server_ip { get; set; }
        /// <summary>
    		/// 01设备编号 
    		/// </summary>
        public string dev_name { get; set; }
    		public int server_port { get; set; }
    		public int autogetip { get; set; }
    		public string ip { get; set; }
    		public string netmask { get; set; }
    		public string gateway { get; set; }
        public int autogetdns { get; set; }
    		public string preferred_dns { get; set; }
    		public string alternative_dns { get; set; }

        /// <summary>
        /// Wire order differs from declaration order: dev_name is declared near server_ip but read
        /// last, after alternative_dns. Write keeps the same order, so both methods must change
        /// together.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // The six leading values are 32-bit integers: the reset setting and the feature
            // switches, in this fixed sequence.
            dev_reset = BaseParseUtility.ReadInt32(buffer,ref offSet);
            prevent_demolition = BaseParseUtility.ReadInt32(buffer,ref offSet);
            fire_alarm = BaseParseUtility.ReadInt32(buffer,ref offSet);
            check_lock = BaseParseUtility.ReadInt32(buffer,ref offSet);
            stranger_alarm = BaseParseUtility.ReadInt32(buffer,ref offSet);
            rtsp_enable = BaseParseUtility.ReadInt32(buffer,ref offSet);
            server_ip = BaseParseUtility.ReadString(buffer,ref offSet);
            // server_port follows server_ip directly and comes before the address-mode flag and
            // the static address strings.
            server_port = BaseParseUtility.ReadInt32(buffer,ref offSet);
            autogetip = BaseParseUtility.ReadInt32(buffer,ref offSet);
            ip = BaseParseUtility.ReadString(buffer,ref offSet);
            netmask = BaseParseUtility.ReadString(buffer,ref offSet);
            gateway = BaseParseUtility.ReadString(buffer,ref offSet);
            // The DNS mode flag sits between gateway and the two DNS strings, mirroring the
            // autogetip flag before ip.
            autogetdns = BaseParseUtility.ReadInt32(buffer,ref offSet);
            preferred_dns = BaseParseUtility.ReadString(buffer,ref offSet);
            alternative_dns = BaseParseUtility.ReadString(buffer,ref offSet);
            dev_name = BaseParseUtility.ReadString(buffer,ref offSet);
        }

        /// <summary>
        /// Mirrors Read field for field; strings and integers alternate here, so swapping any two
        /// lines would shift every following field.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(dev_reset);
            ms.WriteObject(prevent_demolition);
            ms.WriteObject(fire_alarm);
            ms.WriteObject(check_lock);
            ms.WriteObject(stranger_alarm);
            ms.WriteObject(rtsp_enable);
            ms.WriteObject(server_ip);
            ms.WriteObject(server_port);
            ms.WriteObject(autogetip);
            ms.WriteObject(ip);
            ms.WriteObject(netmask);
            ms.WriteObject(gateway);
            ms.WriteObject(autogetdns);
            ms.WriteObject(preferred_dns);
            ms.WriteObject(alternative_dns);
            ms.WriteObject(dev_name);

            return ms.ToArray();
        }

    }
    //*****************************SetNetInfo END*******************************//

    

    [Serializable]
    public class SetReboot
    {
        /// <summary>
        /// Presets a set_config_req header with seq 2 and cmd reboot; the class has no Read or
        /// Write, so it takes no part in the byte layout the other types share.
        /// </summary>
        public SetReboot()
        {
            version = "1.0";
            type = "set_config_req";
            seq = 2;
            cmd = "reboot";
        }

        public string version { get; set; }
        public string type { get; set; }
        public int seq { get; set; }
        public string cmd { get; set; }
    }

    


    /// <summary>
    /// Protocol adaptation request; its implicit constructor leaves the header null and zero, so
    /// the static factories are the way to get a filled instance.
    /// </summary>
    [Serializable()]
    public class SetProtocolInfo : IStructSerializable
    {
        /// <summary>
        /// Both factories set header type set_adaptation_proto_req, version 1.0 and seq 3, and
        /// differ only in the proto_name and rd_name strings they assign.
        /// </summary>
        public static SetProtocolInfo CreateGreenServer()
        {
            SetProtocolInfo pi = new SetProtocolInfo();
            pi.version = "1.0";
            pi.type = "set_adaptation_proto_req";
            pi.seq = 3;
            pi.proto_name = "proto_green_server";
            pi.rd_name = "3rd_default";

            return pi;
        }

        /// <summary>
        /// Same header as CreateGreenServer; only proto_name and rd_name hold a different pair.
        /// </summary>
        public static SetProtocolInfo CreateHttp()
        {
            SetProtocolInfo pi = new SetProtocolInfo();
            pi.version = "1.0";
            pi.type = "set_adaptation_proto_req";
            pi.seq = 3;
            pi.proto_name = "proto_aiwinn_master";
            pi.rd_name = "3rd_weigen";
            
            return pi;
        }

        public string version { get; set; }
        public string type { get; set; }
        public int seq { get; set; }

        public string proto_name { get; set; }

        /// <summary>
        /// A C# identifier cannot begin with a digit, so the attribute records the name 3rd_name
        /// for this property; Read and Write below go by position, not by name.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "3rd_name")]
        public string rd_name { get; set; }

        /// <summary>
        /// Header first, then proto_name, then rd_name, matching the order Write emits.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            version = BaseParseUtility.ReadString(buffer, ref offSet);
            type = BaseParseUtility.ReadString(buffer, ref offSet);
            seq = BaseParseUtility.ReadInt32(buffer, ref offSet);

            proto_name = BaseParseUtility.ReadString(buffer, ref offSet);
            rd_name = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(version);
            ms.WriteObject(type);
            ms.WriteObject(seq);

            ms.WriteObject(proto_name);
            ms.WriteObject(rd_name);

            return ms.ToArray();
        }
    }

    //*****************************DeviceInfo*******************************/
    public class DeviceInfo : IStructSerializable
    {
        /// <summary>
         /// 将摄像头拍到的内容直接通过http上传到远端服务器,由远端服务器验证本次KEY是否正确
         /// </summary>
        public string key { get; set; }
        /// <summary>
        	/// 摄像头检测类型
        	/// </summary>
        public CameraDetectType cameraDetectType { get; set; }
        /// <summary>
        	/// 人脸与照片配对的精度
        	/// </summary>
        public float faceFeaturePairNumber { get; set; }
        /// <summary>
        	/// 人证配对成功或失败后等待再次识别人脸的等待时间
        	/// </summary>
        public double fsaceFeaturePairSuccessOrFailWaitTime { get; set; }
        /// <summary>
        	/// 本地开放门权限类型
        	/// </summary>
        public OpenDoorValid openDoorType { get; set; }
        /// <summary>
        	/// 开门继电器继续时间
        	/// </summary>
        public double openDoorContinueTime { get; set; }
        /// <summary>
        /// Holds an OpenDoorType code: plain Wiegand modes use the bit count, and relay
        /// combinations use bit count times ten plus 0 for reverse order or 1 for forward order,
        /// e.g. 340 is relay with reversed WG34 and 341 is relay with WG34 in order.
        /// </summary>
        public OpenDoorType doorType { get; set; }
        /// <summary>
        	/// 人证配对的精度
        	/// </summary>
        public float idCardFaceFeaturePairNumber { get; set; }

        /// <summary>
        	/// APP推送消息时发出的滚动条消息
        	/// </summary>
        public string appWelcomeMsg { get; set; }
        /// <summary>
        	/// Device声音大小
        	/// </summary>
        public int deviceSoundSize { get; set; }
        
        /// <summary>
        	/// Device设备的布防时间
        	/// </summary>
        public string deviceDefendTime { get; set; }
        /// <summary>
        	/// Device设备的名称，如我的卧室门1803
        	/// </summary>
        public string deviceName { get; set; }
        /// <summary>
        	/// 人脸识别配对失败时Device设备发出的提示音
        	/// </summary>
        public string tipsPairFail { get; set; }
        /// <summary>
        	/// 摄像头拍下来的照片质量值,建议值0.5
        	/// </summary>
        public float picQualityRate { get; set; }

        /// <summary>
        	/// 摄像头开始识别时人脸识别框的大小
        	/// </summary>
        public float beginRecoDistance { get; set; }
        /// <summary>
        	/// 人脸验证成功是否开门
        	/// </summary>
        public int pairSuccessOpenDoor { get; set; }        
        /// <summary>
        	/// 允许补光的时间
        	/// </summary>
        public string fillLightTimes { get; set; }
        /// <summary>
        	/// 允许低功耗模式的时间段
        	/// </summary>
        public string lowPowerTimes { get; set; }

        /// <summary>
        /// Enum fields travel as 32-bit integers and are cast back here; a C# cast to an enum does
        /// not check the value, so an unknown code is kept as a plain number rather than rejected.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            key = BaseParseUtility.ReadString(buffer, ref offSet);
            cameraDetectType = (CameraDetectType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            // Match thresholds use ReadSingle while wait and relay times use ReadDouble; the width
            // read must match the property type Write passes to WriteObject.
            faceFeaturePairNumber = BaseParseUtility.ReadSingle(buffer, ref offSet);
            fsaceFeaturePairSuccessOrFailWaitTime = BaseParseUtility.ReadDouble(buffer, ref offSet);
            openDoorType = (OpenDoorValid)BaseParseUtility.ReadInt32(buffer, ref offSet);
            openDoorContinueTime = BaseParseUtility.ReadDouble(buffer, ref offSet);
            doorType = (OpenDoorType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            idCardFaceFeaturePairNumber = BaseParseUtility.ReadSingle(buffer, ref offSet);
            appWelcomeMsg = BaseParseUtility.ReadString(buffer, ref offSet);
            deviceSoundSize = BaseParseUtility.ReadInt32(buffer, ref offSet);
            deviceDefendTime = BaseParseUtility.ReadString(buffer, ref offSet);
            deviceName = BaseParseUtility.ReadString(buffer, ref offSet);
            tipsPairFail = BaseParseUtility.ReadString(buffer, ref offSet);
            picQualityRate = BaseParseUtility.ReadSingle(buffer, ref offSet);
            beginRecoDistance = BaseParseUtility.ReadSingle(buffer, ref offSet);
            pairSuccessOpenDoor = BaseParseUtility.ReadInt32(buffer, ref offSet);
            fillLightTimes = BaseParseUtility.ReadString(buffer, ref offSet);
            lowPowerTimes = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// Writes enums directly through WriteObject; Read takes each enum back with ReadInt32, so
        /// the two must agree on that encoding.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(key);
            ms.WriteObject(cameraDetectType);
            ms.WriteObject(faceFeaturePairNumber);
            ms.WriteObject(fsaceFeaturePairSuccessOrFailWaitTime);
            ms.WriteObject(openDoorType);
            ms.WriteObject(openDoorContinueTime);
            ms.WriteObject(doorType);
            ms.WriteObject(idCardFaceFeaturePairNumber);
            ms.WriteObject(appWelcomeMsg);
            ms.WriteObject(deviceSoundSize);
            ms.WriteObject(deviceDefendTime);
            ms.WriteObject(deviceName);
            ms.WriteObject(tipsPairFail);
            ms.WriteObject(picQualityRate);
            ms.WriteObject(beginRecoDistance);
            ms.WriteObject(pairSuccessOpenDoor);
            ms.WriteObject(fillLightTimes);
            ms.WriteObject(lowPowerTimes);
            
            return ms.ToArray();
        }

    }

    //*****************************FaceRecord*******************************/
    public class FaceRecord : IStructSerializable
    {
        /// <summary>
       	/// Device设备的卡编号ID
       	/// </summary>
        public string personID { get; set; }
        /// <summary>
       	/// Device设备的KEYID
       	/// </summary>
        public string id { get; set; }
        /// <summary>
       	/// 时间戳
       	/// </summary>
        public double ts { get; set; }
        
        /// <summary>
       	/// 开门的类型 ,0:人脸,1:人脸+ID,2:人脸+IC,3:ID,4:IC,5:陌生人
       	/// </summary>
        public int passType { get; set; }
        /// <summary>
       	/// 人名
       	/// </summary>
        public string name { get; set; }
        /// <summary>
       	/// 抓拍人脸Base64编码后的图片，server上传true,getRecord字段返回判断
       	/// </summary>
        public string photo { get; set; }
        /// <summary>
       	/// 是否访客
       	/// </summary>
        public bool visitor { get; set; }
        /// <summary>
       	/// 验证房间号码
       	/// </summary>
        public string code { get; set; }
        /// <summary>
       	/// ID识别的正本，server上传true,getRecord字段返回判断
       	/// </summary>
        public string idPhoto { get; set; }

        /// <summary>
        /// Wire order differs from declaration: id, declared second, is read last after idPhoto,
        /// and Write uses the same order.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            personID = BaseParseUtility.ReadString(buffer, ref offSet);
            // ts is read as a double immediately after personID.
            ts = BaseParseUtility.ReadDouble(buffer, ref offSet);
            passType = BaseParseUtility.ReadInt32(buffer, ref offSet);
            name = BaseParseUtility.ReadString(buffer, ref offSet);
            photo = BaseParseUtility.ReadString(buffer, ref offSet);
            // visitor is a single boolean between photo and code.
            visitor = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            code = BaseParseUtility.ReadString(buffer, ref offSet);
            idPhoto = BaseParseUtility.ReadString(buffer, ref offSet);
            id = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(personID);
            ms.WriteObject(ts);
            ms.WriteObject(passType);
            ms.WriteObject(name);
            ms.WriteObject(photo);
            ms.WriteObject(visitor);
            ms.WriteObject(code);
            ms.WriteObject(idPhoto);
            ms.WriteObject(id);

            return ms.ToArray();
        }
    }
    //*****************************Keepalive*******************************/
    public class Keepalive : IStructSerializable
    {
        /// <summary>
        /// Reads period as a double, then url; Write emits the same two fields in the same order.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            period = BaseParseUtility.ReadDouble(buffer, ref offSet);
            url = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(period);
            ms.WriteObject(url);
            
            return ms.ToArray();
        }

        /// <summary>
       	/// Device设备的心跳时间,建议120s
       	/// </summary>
        public double period { get; set; }
        /// <summary>
       	/// 心跳url
       	/// </summary>
        public string url { get; set; }
    }
    //*****************************PersonnelInfo*******************************/
    public class PersonnelInfo : IStructSerializable
    {
        /// <summary>
    		/// Device设备的KEY
    		/// </summary>
        public string key { get; set; }
        /// <summary>
        	/// Device设备的卡编号ID
        	/// </summary>
        public string id { get; set; }
        /// <summary>
        	/// 人名
        	/// </summary>
        public string name { get; set; }
        /// <summary>
        	/// IC卡ID号码
        	/// </summary>
        public string IC_NO { get; set; }
        public string ID_NO { get; set; }
        /// <summary>
        	/// BASE64后的图片
        	/// </summary>
        public string photo { get; set; }
        /// <summary>
        	/// 可以通过的最多次数
        	/// </summary>
        public long passCount { get; set; }
        /// <summary>
       	/// 起始时间
       	/// </summary>
        public double startTs { get; set; }
        /// <summary>
        	/// 终止时间
        	/// </summary>
        public double endTs { get; set; }
        /// <summary>
        	/// 是否是访客
        	/// </summary>
        public bool visitor { get; set; }
       
        public Weekly weekly { get; set; }

        /// <summary>
        /// Reads the ten fixed fields, then reads weekly only if bytes remain, so a buffer that
        /// ends right after visitor still parses and leaves weekly unchanged, which is null on a
        /// fresh instance.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            key = BaseParseUtility.ReadString(buffer, ref offSet);
            id = BaseParseUtility.ReadString(buffer, ref offSet);
            name = BaseParseUtility.ReadString(buffer, ref offSet);
            IC_NO = BaseParseUtility.ReadString(buffer, ref offSet);
            ID_NO = BaseParseUtility.ReadString(buffer, ref offSet);
            photo = BaseParseUtility.ReadString(buffer, ref offSet);
            // passCount is a long and is read with ReadInt64, unlike the 32-bit integers used
            // elsewhere in these types.
            passCount = BaseParseUtility.ReadInt64(buffer, ref offSet);
            startTs = BaseParseUtility.ReadDouble(buffer, ref offSet);
            endTs = BaseParseUtility.ReadDouble(buffer, ref offSet);
            visitor = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            //Weekly
            if (buffer.Length > offSet)
            {
                weekly = BaseParseUtility.ReadClass<Weekly>(buffer, ref offSet, true); 
            }            
        }

        /// <summary>
        /// Write always emits a weekly slot after visitor, while Read treats it as optional; both
        /// still place it last.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(key);
            ms.WriteObject(id);
            ms.WriteObject(name);
            ms.WriteObject(IC_NO);
            ms.WriteObject(ID_NO);
            ms.WriteObject(photo);
            ms.WriteObject(passCount);
            ms.WriteObject(startTs);
            ms.WriteObject(endTs);
            ms.WriteObject(visitor);

            ms.WriteClass<Weekly>(weekly, true);

            return ms.ToArray();
        }
    }
    //*****************************PhotoCheck*******************************/
    public class PhotoCheck : IStructSerializable
    {
        /// <summary>
        /// isValid carries a CheckType code, where PhotoAvailable is 0, and isExist follows as a
        /// boolean.
        /// </summary>
        public CheckType isValid { get; set; }
        public bool isExist { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            isValid = (CheckType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            isExist = BaseParseUtility.ReadBoolean(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(isValid);
            ms.WriteObject(isExist);

            return ms.ToArray();
        }
    }

    //*****************************SUResultCodeHelper*******************************/
    public static class SUResultCodeHelper
    {
        public const int OK_FIX = (int)ResultCodeF398.OK; //等于0代表成功
        public const int ERROR_FIX = (int)ResultCodeF398.OK; //不等于0代表失败，一律用OK_FIX

        /// <summary>
        /// Extension method: only ResultCodeF398.OK (0) counts as success, so every other code,
        /// including Unknown (1), is treated as an error.
        /// </summary>
        public static bool IsOK(this ResultCodeF398 pwResultCode)
        {
            return pwResultCode == ResultCodeF398.OK;
        }

        /// <summary>
        /// Defined as the negation of IsOK, so for any code exactly one of the two returns true.
        /// </summary>
        public static bool IsError(this ResultCodeF398 pwResultCode)
        {
            return !pwResultCode.IsOK();
        }
    }
    //*****************************ResultJson*******************************/
    public class ResultJson
    {
        /// <summary>
        /// The DataMember attributes tell a DataContract-based serializer to emit Msg first, then
        /// Status, then Data, with Msg and Status required.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 0, IsRequired = true)]
        public string Msg { get; set; }
        [System.Runtime.Serialization.DataMember(Order = 1, IsRequired = true)]
        public ResultCodeF398 Status { get; set; }
        /// <summary>
        /// Data is optional and untyped, so its shape depends on the request being answered.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 2, IsRequired = false)]
        public Newtonsoft.Json.Linq.JObject Data { get; set; }
    }
    //*****************************VisitorConfig*******************************/
    public class VisitorConfig : IStructSerializable
    {
        public string passValue { get; set; }
        public PassType passType { get; set; }
        /// <summary>
        /// Reads passValue as a string, then passType as a 32-bit integer cast to PassType without
        /// range checking.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            passValue = BaseParseUtility.ReadString(buffer, ref offSet);
            passType = (PassType)BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(passValue);
            ms.WriteObject(passType);
            
            return ms.ToArray();
        }
    }
    //*****************************Weekly*******************************/
    public class Weekly: IStructSerializable
    {
        /// <summary>
        /// Every day defaults to the full span 00:00-23:59, so a new Weekly covers the whole day on
        /// all seven days until a caller changes one.
        /// </summary>
        public Weekly()
        {
            Monday = "00:00-23:59";
            Tuesday = "00:00-23:59";
            Wednesday = "00:00-23:59";
            Thursday = "00:00-23:59";
            Friday = "00:00-23:59";
            Saturday = "00:00-23:59";
            Sunday = "00:00-23:59";
        }
        public string Monday { get; set; }
        public string Tuesday { get; set; }
        public string Wednesday { get; set; }
        public string Thursday { get; set; }
        public string Friday { get; set; }
        public string Saturday { get; set; }
        public string Sunday { get; set; }
        /// <summary>
        /// Reads seven strings from Monday to Sunday in fixed order; the day strings are not parsed
        /// or checked here.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Monday = BaseParseUtility.ReadString(buffer, ref offSet);
            Tuesday = BaseParseUtility.ReadString(buffer, ref offSet);
            Wednesday = BaseParseUtility.ReadString(buffer, ref offSet);
            Thursday = BaseParseUtility.ReadString(buffer, ref offSet);
            Friday = BaseParseUtility.ReadString(buffer, ref offSet);
            Saturday = BaseParseUtility.ReadString(buffer, ref offSet);
            Sunday = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteObject(Monday);
            ms.WriteObject(Tuesday);
            ms.WriteObject(Wednesday);
            ms.WriteObject(Thursday);
            ms.WriteObject(Friday);
            ms.WriteObject(Saturday);
            ms.WriteObject(Sunday);
            
            return ms.ToArray();
        }
    }

    #region 定义
    /// <summary>
    /// Zero means success; the internal region spans codes 100 to 122, further photo and personnel
    /// codes run to 129, and 1000 and 10000 mark service errors.
    /// </summary>
    public enum ResultCodeF398
    {
        ///<summary>
        /// 成功
        ///</summary>
        OK = 0,
        ///<summary>
        /// 未知错误
        ///</summary>
        Unknown = 1,
        #region 以下是内部用的返回值
        ///<summary>
        /// 客户端错误
        ///</summary>
        ClientError = 100,
        ///<summary>
        /// 缺失Key
        ///</summary>
        LackParamsError = 101,
        ///<summary>
        /// Key不能为空
        ///</summary>
        ParamsError = 102,
        ///<summary>
        /// Key验证失败
        ///</summary>
        KeyVerificationFailed = 103,
        ///<summary>
        /// 保存图片失败
        ///</summary>
        IMGSaveFailed = 104,
        ///<summary>
        /// 图片大小形成
        ///</summary>
        IMGSizeError = 105,
        ///<summary>
        /// 未发现人脸
        ///</summary>
        IMGNoFace = 106,

        /// <summary>
        /// From 107 to 120, codes come in format/value pairs per field, e.g. 109 StartTsFormatError
        /// and 110 StartTsValueError; 121 and 122 stand alone.
        /// </summary>
        PassCountFormatError = 107,

        PassCountValueError = 108,

        StartTsFormatError = 109,
        StartTsValueError = 110,
        
        EndTsFormatError = 111,
        EndTsValueError = 112,

        IDFaceRateFormatError = 113,
        IDFaceRateValueError = 114,

        FaceRateFormatError = 115,
        FaceRateValueError = 116,

        PassFieldFormatError = 117,
        PassFieldValueError = 118,

        PassTypeFormatError = 119,
        PassTypeValueError = 120,

        PeriodValueError = 121,

        URLFormatError = 122,
        #endregion
        ///<summary>
        /// 正在拍照
        ///</summary>
        TakingAPicture = 123,
        ///<summary>
        /// 图片格式问题
        ///</summary>
        IMGFormatError = 124,
        ///<summary>
        /// 特征值失败
        ///</summary>
        IMGFeatureFailed = 125,
        ///<summary>
        /// 人资信息不存在
        ///</summary>
        PersonnelNoExist = 126,
        ///<summary>
        /// 图片解析失败，请检查是否为jpg或者jpeg格式
        ///</summary>
        IMGParsingFailed = 127,
        ///<summary>
        /// 超过最大人员添加数量
        ///</summary>
        MaxPersonnelError = 128,
        ///<summary>
        /// IC卡编号错误
        ///</summary>
        ICCardNoError = 129,
        ///<summary>
        /// 服务端错误
        ///</summary>
        ServiceError = 1000,
        ///<summary>
        /// 服务端错误
        ///</summary>
        ServiceUnknownError = 10000
    }
    /// <summary>
    /// Here 0 means the relay opens and 1 means it does not, the reverse of a true/false switch.
    /// </summary>
    public enum OpenDoor
    {
        ///<summary>
        /// 继电器开门
        ///</summary>
        OpenDoor = 0,
        ///<summary>
        /// 继电器关门
        ///</summary>
        NoOpenDoor = 1
    }
    /// <summary>
    /// 开门方式
    /// </summary>
    public enum OpenDoorType
    {
        ///<summary>
        /// 继电器开门
        ///</summary>
        ElectricRelay = 0,
        ///<summary>
        /// WG26顺序开门
        ///</summary>
        WG26 = 26,
        ///<summary>
        /// WG34顺序开门
        ///</summary>
        WG34 = 34,
        ///<summary>
        /// WG66顺序开门
        ///</summary>
        WG66 = 66,
        ///<summary>
        /// 继电器开门、WG26倒序开门
        ///</summary>
        ElectricRelayAndWG26 = 260,
        ///<summary>
        /// 继电器开门、WG26顺序开门
        ///</summary>
        ElectricRelayAndWG26Order = 261,
        ///<summary>
        /// 继电器开门、WG34倒序开门
        ///</summary>
        ElectricRelayAndWG34 = 340,
        ///<summary>
        /// 继电器开门、WG34顺序开门
        ///</summary>
        ElectricRelayAndWG34Order = 341,
        ///<summary>
        /// 继电器开门、WG66倒序开门
        ///</summary>
        ElectricRelayAndWG66 = 660,
        ///<summary>
        /// 继电器开门、WG66顺序开门
        ///</summary>
        ElectricRelayAndWG66Order = 661
    }

    /// <summary>
    /// Flags lets members combine bitwise; each member is a distinct power of two, so Fire |
    /// CheckLock is 4 + 8 = 12 and None (0) means no function is set.
    /// </summary>
    [Flags]
    public enum SysFuncType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 休眠
        /// </summary>
        Rest = 1,
        /// <summary>
        /// 防拆
        /// </summary>
        PreventDemoliti = 2,
        /// <summary>
        /// 消防
        /// </summary>
        Fire = 4,
        /// <summary>
        /// 门磁
        /// </summary>
        CheckLock = 8,
        /// <summary>
        /// 陌生人
        /// </summary>
        StrangerAlarm = 16,
        /// <summary>
        /// RTSP
        /// </summary>
        RTSP = 32
    }
    /// <summary>
    /// 检测类型
    /// </summary>
    public enum CameraDetectType
    {
        /// <summary>
        /// 活体检测
        /// </summary>
        LivingBody = 0,
        /// <summary>
        /// 非活体检测
        /// </summary>
        NoLivingBody = 1
    }
    /// <summary>
    /// 本地开门方式
    /// </summary>
    public enum OpenDoorValid
    {
        /// <summary>
        /// 只判断人脸
        /// </summary>
        Face = 0,
        /// <summary>
        /// 判断工号或者人脸
        /// </summary>
        FaceOrJobNumber = 2,
        /// <summary>
        /// 判断人脸刷卡
        /// </summary>
        FaceAndIDCard = 3,
        /// <summary>
        /// 判断工号和人脸比对
        /// </summary>
        FaceAndJobNumber = 4,
        /// <summary>
        /// 远程验证开门
        /// </summary>
        RemoteOpenDoor = 5
    }
    /// <summary>
    /// 开门状态
    /// </summary>
    public enum OpenDoorState
    {
        /// <summary>
        /// 人脸识别
        /// </summary>
        Face = 1,
        /// <summary>
        /// IC卡识别
        /// </summary>
        ICCard = 2
    }
    /// <summary>
    /// 照片检测类型
    /// </summary>
    public enum CheckType
    {
        /// <summary>
        /// 照片可用
        /// </summary>
        PhotoAvailable = 0,
        /// <summary>
        /// 照片大小不合适
        /// </summary>
        SizeError = 1,
        /// <summary>
        /// 文件格式不合适
        /// </summary>
        FormatError = 2,
        /// <summary>
        /// 不能识别人脸
        /// </summary>
        NoFindFace = 3,
        /// <summary>
        /// 无法获得特征值信息
        /// </summary>
        FeatureError = 4
    }
    /// <summary>
    /// 无痕验证通行类型
    /// </summary>
    public enum PassType
    {
        /// <summary>
        /// 不启用
        /// </summary>
        Disenable = 0,
        /// <summary>
        /// 自动
        /// </summary>
        Auto = 1,
        /// <summary>
        /// N手动式,由用户在界面自行输人验证码
        /// </summary>
        ManualInput = 2
    } 
    /// <summary>
    /// 多语言类型
    /// </summary>
    public enum F395LanguageType
    {
        /// <summary>
        /// 中文
        /// </summary>
        language_chinese = 0,
        /// <summary>
        /// 英语
        /// </summary>
        language_english = 1
    }
    /// <summary>
    /// F395数据库显示最新记录类型
    /// </summary>
    public enum F395DBType
    {
        /// <summary>
        /// 最新记录
        /// </summary>
        NewRecord = 0,
        //旧记录
        OldRecord = 1
    }
    #endregion
}
