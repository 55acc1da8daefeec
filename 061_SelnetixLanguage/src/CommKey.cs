using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Selnetix.Comm;

namespace Selnetix.Language
{
    /// <summary>
    /// 公共字段资源Key
    /// </summary>
    public static partial class CommKey
    {
        #region Fill LanguageDic

        /// <summary>
        /// Maps a resource id string to the ComponentResourceKey that WPF uses to find the
        /// localized text. Every key property below indexes this dictionary, so it must be assigned
        /// and filled before any of them is read. A null dictionary gives NullReferenceException,
        /// and an absent id gives KeyNotFoundException, at the moment the property is read rather
        /// than at startup. The key object is the same whatever the display language; only the
        /// resource defined under it in XAML changes. The private setter stops outside code from
        /// replacing the dictionary, but the instance is handed out as is, so its contents can
        /// still be changed through the getter. Dictionary allows many readers at once only while
        /// no thread writes to it, so filling must finish before screens start reading keys.
        /// </summary>
        public static Dictionary<String, ComponentResourceKey> LanguageDic { get; private set; }

        /// <summary>
        /// 填充LanguageDic：以m_LanguageDic的转换项为底，再为每个键属性加一项，键与ResourceId
        /// 都取属性名（如"Comm_Key1"）。
        /// </summary>
        static CommKey()
        {
            LanguageDic = m_LanguageDic;
            foreach (PropertyInfo keyProperty in typeof(CommKey).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (keyProperty.PropertyType == typeof(ComponentResourceKey))
                {
                    LanguageDic.Add(keyProperty.Name, new ComponentResourceKey(typeof(CommKey), keyProperty.Name));
                }
            }
        }

        /// <summary>
        /// Adds one entry to fillDic for each member of enum Key1. The struct constraint does not
        /// limit Key1 to enums, and passing a non-enum struct such as int makes Enum.GetValues
        /// throw ArgumentException. fillDic must not be null and must not already hold any of the
        /// generated ids, because Add throws on a duplicate. Calling Fill twice for the same enum
        /// on the same dictionary therefore fails on the first member. Entries added before a throw
        /// stay in the dictionary.
        /// </summary>
        private static void Fill<Key1>(Dictionary<String, ComponentResourceKey> fillDic) where Key1 : struct
        {
            String keyStr;
            // GetValues returns the members ordered by their underlying values, not by declaration
            // order; the order does not matter for a dictionary. An enum with no members adds
            // nothing. Two members that share one underlying value both appear here, but ToString
            // gives the same name for both, so the second Add throws; enums passed in must not
            // have aliased values. Only declared members are returned, so combinations of flags
            // never get an id of their own.
            foreach (var key1 in Enum.GetValues(typeof(Key1)))
            {
                // The id is the enum's full type name, a dot, then the member name. For member Red
                // of an enum A.B.Color, keyStr is "A.B.Color.Red". A nested enum's FullName joins
                // outer and inner type with '+', so the same member declared inside class A.Outer
                // gives "A.Outer+Color.Red". key1 is the boxed enum value, so GetType() here is
                // the enum type, the same as typeof(Key1).
                keyStr = String.Format("{0}.{1}", key1.GetType().FullName, key1.ToString());
                // TypeInTargetAssembly is CommKey, so theme-level lookups for this key search the
                // assembly that contains CommKey. A resource in XAML matches only when it is keyed
                // with the same type and exactly the same ResourceId string. The dictionary key
                // and the ResourceId are the same string, so the id used to look a key up is also
                // the id the XAML resource must carry.
                fillDic.Add(keyStr, new ComponentResourceKey(typeof(CommKey), keyStr));
            }
        }
        #endregion

        #region Key Properties

        #region Major
        /// <summary>
        /// Each getter looks the id up again on every read and returns the instance stored there.
        /// Repeated reads of one property yield the same key object as long as the dictionary entry
        /// is not replaced. The string literal, not the property name, decides what is found, so
        /// renaming a property does not rename its id and the two must be kept equal by hand.
        /// Dictionary&lt;String, ...&gt; with the default comparer is ordinal and case-sensitive,
        /// so "firstpage" would not find "FirstPage".
        /// </summary>
        public static ComponentResourceKey FirstPage { get { return LanguageDic["FirstPage"]; } }
        #endregion

        #region Common

        /// <summary>
        /// Button and action labels shared across screens. Each property here reads its own id, so
        /// one missing entry breaks only the screens that read that property, and only when they
        /// read it.
        /// </summary>
        public static ComponentResourceKey Comm_OK { get { return LanguageDic["Comm_OK"]; } }
        public static ComponentResourceKey Comm_Cancel { get { return LanguageDic["Comm_Cancel"]; } }
        public static ComponentResourceKey Comm_Save { get { return LanguageDic["Comm_Save"]; } }
        public static ComponentResourceKey Comm_Modify { get { return LanguageDic["Comm_Modify"]; } }
        public static ComponentResourceKey Comm_Add { get { return LanguageDic["Comm_Add"]; } }
        /// <summary>
        /// Comm_Delete and Comm_Modify are separate ids from the wording kept under the numbered
        /// keys, such as Comm_Key155 for Add. Changing the text of one does not change the other,
        /// even where both show the same word.
        /// </summary>
        public static ComponentResourceKey Comm_Delete { get { return LanguageDic["Comm_Delete"]; } }
        public static ComponentResourceKey Comm_View { get { return LanguageDic["Comm_View"]; } }
        /// <summary>
        /// Comm_Yes and Comm_No are looked up on their own ids; supplying one in the resources does
        /// not supply the other.
        /// </summary>
        public static ComponentResourceKey Comm_Yes { get { return LanguageDic["Comm_Yes"]; } }
        public static ComponentResourceKey Comm_No { get { return LanguageDic["Comm_No"]; } }
        /// <summary>
        /// Comm_Ignore is a third answer beside Yes and No and has its own id.
        /// </summary>
        public static ComponentResourceKey Comm_Ignore { get { return LanguageDic["Comm_Ignore"]; } }

        /// <summary>
        /// Words for hint, help, error and warning. Only the label text is keyed here; nothing in
        /// this class links them to any other behaviour.
        /// </summary>
        public static ComponentResourceKey Comm_Hint { get { return LanguageDic["Comm_Hint"]; } }
        public static ComponentResourceKey Comm_Help { get { return LanguageDic["Comm_Help"]; } }
        public static ComponentResourceKey Comm_Error { get { return LanguageDic["Comm_Error"]; } }
        public static ComponentResourceKey Comm_Warning { get { return LanguageDic["Comm_Warning"]; } }


        /// <summary>
        /// Texts for the login form. The ids keep their exact mixed case, such as "IPAddr" and
        /// "Pwd", and the lookup is case-sensitive, so a resource keyed "Comm_LoginIpAddr" would
        /// not be found.
        /// </summary>
        public static ComponentResourceKey Comm_Login { get { return LanguageDic["Comm_Login"]; } }
        public static ComponentResourceKey Comm_LoginIPAddr { get { return LanguageDic["Comm_LoginIPAddr"]; } }
        /// <summary>
        /// Comm_LoginUserMask and Comm_LoginPwdMask are text keys like the others. The word Mask is
        /// part of the id string and must be spelled the same in the resources.
        /// </summary>
        public static ComponentResourceKey Comm_LoginUserMask { get { return LanguageDic["Comm_LoginUserMask"]; } }
        public static ComponentResourceKey Comm_LoginPwdMask { get { return LanguageDic["Comm_LoginPwdMask"]; } }
        /// <summary>
        /// Comm_RememberPwd and Comm_ForgetPwd are two independent ids even though both concern the
        /// password.
        /// </summary>
        public static ComponentResourceKey Comm_RememberPwd { get { return LanguageDic["Comm_RememberPwd"]; } }
        public static ComponentResourceKey Comm_ForgetPwd { get { return LanguageDic["Comm_ForgetPwd"]; } }

        /// <summary>
        /// Opposite connection states with two separate ids. Comm_UnConnected keeps the capital C
        /// inside its id, and because matching is ordinal, "Comm_Unconnected" would miss and throw
        /// KeyNotFoundException.
        /// </summary>
        public static ComponentResourceKey Comm_Connected { get { return LanguageDic["Comm_Connected"]; } }
        public static ComponentResourceKey Comm_UnConnected { get { return LanguageDic["Comm_UnConnected"]; } }

        /// <summary>
        /// Outcome words. The ids are spelled "Succeed" and "Fail" exactly, and a resource keyed
        /// "Comm_Success" or "Comm_Failed" would not match.
        /// </summary>
        public static ComponentResourceKey Comm_Succeed { get { return LanguageDic["Comm_Succeed"]; } }
        public static ComponentResourceKey Comm_Fail { get { return LanguageDic["Comm_Fail"]; } }
        #endregion Common

        #region Common Dictionary

        /// <summary>
        /// 中文：姓名
        /// 英文：Name
        /// </summary>
        public static ComponentResourceKey CardManagerControl_Key1 { get { return LanguageDic["CardManagerControl_Key1"]; } }
        /// <summary>
        /// 中文：序号
        /// 英文：No
        /// </summary>
        public static ComponentResourceKey Comm_Key1 { get { return LanguageDic["Comm_Key1"]; } }

        /// <summary>
        /// 中文：余额
        /// 英文：Balance
        /// </summary>
        public static ComponentResourceKey Comm_Key2 { get { return LanguageDic["Comm_Key2"]; } }

        /// <summary>
        /// 中文：充值
        /// 英文：RechargeAmount
        /// </summary>
        public static ComponentResourceKey Comm_Key3 { get { return LanguageDic["Comm_Key3"]; } }


        /// <summary>
        /// 中文：累计充值
        /// 英文：TotalRec
        /// </summary>
        public static ComponentResourceKey Comm_Key4 { get { return LanguageDic["Comm_Key4"]; } }

        /// <summary>
        /// 中文：建立日期
        /// 英文：CreateDate
        /// </summary>
        public static ComponentResourceKey Comm_Key5 { get { return LanguageDic["Comm_Key5"]; } }

        /// <summary>
        /// 中文：至
        /// 英文：To
        /// </summary>
        public static ComponentResourceKey Comm_Key6 { get { return LanguageDic["Comm_Key6"]; } }


        /// <summary>
        /// 中文：日期[年/月/日]
        /// 英文：Date[y/M/d]
        /// </summary>
        public static ComponentResourceKey Comm_Key7 { get { return LanguageDic["Comm_Key7"]; } }


        /// <summary>
        /// 中文：类型定义
        /// 英文：Type define
        /// </summary>
        public static ComponentResourceKey Comm_Key8 { get { return LanguageDic["Comm_Key8"]; } }


        /// <summary>
        /// 中文：文件名
        /// 英文：File Name
        /// </summary>
        public static ComponentResourceKey Comm_Key9 { get { return LanguageDic["Comm_Key9"]; } }

        /// <summary>
        /// 中文：时间[时:分]
        /// 英文：Time
        /// </summary>
        public static ComponentResourceKey Comm_Key10 { get { return LanguageDic["Comm_Key10"]; } }

        /// <summary>
        /// 中文：黑名单
        /// 英文：Black list
        /// </summary>
        public static ComponentResourceKey Comm_Key11 { get { return LanguageDic["Comm_Key11"]; } }

        /// <summary>
        /// 中文：免金额限制
        /// 英文：Amount Limit
        /// </summary>
        public static ComponentResourceKey Comm_Key12 { get { return LanguageDic["Comm_Key12"]; } }


        /// <summary>
        /// 中文：是否开卡
        /// 英文：Whether to open the card
        /// </summary>
        public static ComponentResourceKey Comm_Key13 { get { return LanguageDic["Comm_Key13"]; } }


        /// <summary>
        /// 中文：卡片详细信息
        /// 英文：Card Information
        /// </summary>
        public static ComponentResourceKey Comm_Key14 { get { return LanguageDic["Comm_Key14"]; } }


        /// <summary>
        /// 中文：卡片列表
        /// 英文：Card List
        /// </summary>
        public static ComponentResourceKey Comm_Key15 { get { return LanguageDic["Comm_Key15"]; } }

        /// <summary>
        /// 中文：未定义
        /// 英文：None
        /// </summary>
        public static ComponentResourceKey Comm_Key16 { get { return LanguageDic["Comm_Key16"]; } }

        /// <summary>
        /// 中文：消费类型
        /// 英文：Consumption Type
        /// </summary>
        public static ComponentResourceKey Comm_Key17 { get { return LanguageDic["Comm_Key17"]; } }

        /// <summary>
        /// 中文：消费日期
        /// 英文：Consumption Date
        /// </summary>
        public static ComponentResourceKey Comm_Key18 { get { return LanguageDic["Comm_Key18"]; } }

        /// <summary>
        /// 中文：消费流水查询
        /// 英文：ConsumptionInquiry
        /// </summary>
        public static ComponentResourceKey Comm_Key19 { get { return LanguageDic["Comm_Key19"]; } }

        /// <summary>
        /// 中文：当前消费流水查询
        /// 英文：Current Consumption Inquiry
        /// </summary>
        public static ComponentResourceKey Comm_Key20 { get { return LanguageDic["Comm_Key20"]; } }

        /// <summary>
        /// 中文：当前刷卡流水查询
        /// 英文：Current Swipe Inquiry
        /// </summary>
        public static ComponentResourceKey Comm_Key21 { get { return LanguageDic["Comm_Key21"]; } }

        /// <summary>
        /// 中文：已搜索出数据
        /// 英文：searched data
        /// </summary>
        public static ComponentResourceKey Comm_Key22 { get { return LanguageDic["Comm_Key22"]; } }

        /// <summary>
        /// 中文：离线历史消费流水查询
        /// 英文：Off-line consumption history query
        /// </summary>
        public static ComponentResourceKey Comm_Key23 { get { return LanguageDic["Comm_Key23"]; } }


        /// <summary>
        /// 中文：状态
        /// 英文：Status
        /// </summary>
        public static ComponentResourceKey Comm_Key24 { get { return LanguageDic["Comm_Key24"]; } }

        /// <summary>
        /// 中文：状态定义
        /// 英文：Status Define
        /// </summary>
        public static ComponentResourceKey Comm_Key25 { get { return LanguageDic["Comm_Key25"]; } }

        /// <summary>
        /// 中文：状态改为
        /// 英文：Status change
        /// </summary>
        public static ComponentResourceKey Comm_Key26 { get { return LanguageDic["Comm_Key26"]; } }

        /// <summary>
        /// 中文：操作类型
        /// 英文：Type
        /// </summary>
        public static ComponentResourceKey Comm_Key27 { get { return LanguageDic["Comm_Key27"]; } }


        /// <summary>
        /// 中文：历史刷卡流水查询
        /// 英文：Swipe history query
        /// </summary>
        public static ComponentResourceKey Comm_Key28 { get { return LanguageDic["Comm_Key28"]; } }


        /// <summary>
        /// 中文：金额
        /// 英文：Amount
        /// </summary>
        public static ComponentResourceKey Comm_Key29 { get { return LanguageDic["Comm_Key29"]; } }

        /// <summary>
        /// 中文：分析类型  
        /// 英文：Type
        /// </summary>
        public static ComponentResourceKey Comm_Key30 { get { return LanguageDic["Comm_Key30"]; } }

        /// <summary>
        /// 中文：统计方式  
        /// 英文：Way
        /// </summary>
        public static ComponentResourceKey Comm_Key31 { get { return LanguageDic["Comm_Key31"]; } }

        /// <summary>
        /// 中文：统计年
        /// 英文：Statistics year
        /// </summary>
        public static ComponentResourceKey Comm_Key32 { get { return LanguageDic["Comm_Key32"]; } }

        /// <summary>
        /// 中文：统计月当月
        /// 英文：Statistics month 
        /// </summary>
        public static ComponentResourceKey Comm_Key33 { get { return LanguageDic["Comm_Key33"]; } }

        /// <summary>
        /// 中文：统计年月当月
        /// 英文：Statistics year and month
        /// </summary>
        public static ComponentResourceKey Comm_Key34 { get { return LanguageDic["Comm_Key34"]; } }

        /// <summary>
        /// 中文：统计日当日
        /// 英文：Statistics day
        /// </summary>
        public static ComponentResourceKey Comm_Key35 { get { return LanguageDic["Comm_Key35"]; } }

        /// <summary>
        /// 中文：按月
        /// 英文：monthly
        /// </summary>
        public static ComponentResourceKey Comm_Key36 { get { return LanguageDic["Comm_Key36"]; } }

        /// <summary>
        /// 中文：按日
        /// 英文：daily
        /// </summary>
        public static ComponentResourceKey Comm_Key37 { get { return LanguageDic["Comm_Key37"]; } }

        /// <summary>
        /// 中文：按小时 
        /// 英文：hourly
        /// </summary>
        public static ComponentResourceKey Comm_Key38 { get { return LanguageDic["Comm_Key38"]; } }

        /// <summary>
        /// 中文：笔数
        /// 英文：strokes
        /// </summary>
        public static ComponentResourceKey Comm_Key39 { get { return LanguageDic["Comm_Key39"]; } }

        /// <summary>
        /// 中文：图表类型
        /// 英文：Chart type
        /// </summary>
        public static ComponentResourceKey Comm_Key40 { get { return LanguageDic["Comm_Key40"]; } }


        /// <summary>
        /// 中文：批次号
        /// 英文：Batch Number
        /// </summary>
        public static ComponentResourceKey Comm_Key41 { get { return LanguageDic["Comm_Key41"]; } }

        /// <summary>
        /// 中文：设备号
        /// 英文：Device No.
        /// </summary>
        public static ComponentResourceKey Comm_Key42 { get { return LanguageDic["Comm_Key42"]; } }

        /// <summary>
        /// 中文：开卡页
        /// 英文：Card Opening Page
        /// </summary>
        public static ComponentResourceKey Comm_Key43 { get { return LanguageDic["Comm_Key43"]; } }


        /// <summary>
        /// 中文：查询条件
        /// 英文：Query criteria
        /// </summary>
        public static ComponentResourceKey Comm_Key44 { get { return LanguageDic["Comm_Key44"]; } }


        /// <summary>
        /// 中文：异常类型
        /// 英文：Abnormal type
        /// </summary>
        public static ComponentResourceKey Comm_Key45 { get { return LanguageDic["Comm_Key45"]; } }

        /// <summary>
        /// 中文：属性
        /// 英文：Property
        /// </summary>
        public static ComponentResourceKey Comm_Key46 { get { return LanguageDic["Comm_Key46"]; } }

        /// <summary>
        /// 中文：管理费定义
        /// 英文：Management expense defines
        /// </summary>
        public static ComponentResourceKey Comm_Key47 { get { return LanguageDic["Comm_Key47"]; } }


        /// <summary>
        /// 中文：挂失/解挂
        /// 英文：Report Loss/Release
        /// </summary>
        public static ComponentResourceKey Comm_Key48 { get { return LanguageDic["Comm_Key48"]; } }

        /// <summary>
        /// 中文：主账户
        /// 英文：Master account
        /// </summary>
        public static ComponentResourceKey Comm_Key49 { get { return LanguageDic["Comm_Key49"]; } }

        /// <summary>
        /// 中文：子账户关联
        /// 英文：Sub-account association
        /// </summary>
        public static ComponentResourceKey Comm_Key50 { get { return LanguageDic["Comm_Key50"]; } }


        /// <summary>
        /// 中文：账户类型定义
        /// 英文：Account type defines
        /// </summary>
        public static ComponentResourceKey Comm_Key51 { get { return LanguageDic["Comm_Key51"]; } }

        /// <summary>
        /// 中文：余额不足
        /// 英文：Insufficient balance
        /// </summary>
        public static ComponentResourceKey Comm_Key52 { get { return LanguageDic["Comm_Key52"]; } }

        /// <summary>
        /// 中文：本次消费金额
        /// 英文：This consumption amount 
        /// </summary>
        public static ComponentResourceKey Comm_Key53 { get { return LanguageDic["Comm_Key53"]; } }

        /// <summary>
        /// 中文：每行照片数量
        /// 英文：Amount of photos per line
        /// </summary>
        public static ComponentResourceKey Comm_Key54 { get { return LanguageDic["Comm_Key54"]; } }

        /// <summary>
        /// 中文：部门列表
        /// 英文：Department list
        /// </summary>
        public static ComponentResourceKey Comm_Key55 { get { return LanguageDic["Comm_Key55"]; } }

        /// <summary>
        /// 中文：消费类型定义
        /// 英文：Type of consumption definition
        /// </summary>
        public static ComponentResourceKey Comm_Key56 { get { return LanguageDic["Comm_Key56"]; } }

        /// <summary>
        /// 中文：账户名称
        /// 英文：Account name
        /// </summary>
        public static ComponentResourceKey Comm_Key57 { get { return LanguageDic["Comm_Key57"]; } }


        /// <summary>
        /// 中文：金额[￥]
        /// 英文：Amount[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key58 { get { return LanguageDic["Comm_Key58"]; } }

        /// <summary>
        /// 中文：激活
        /// 英文：activation
        /// </summary>
        public static ComponentResourceKey Comm_Key59 { get { return LanguageDic["Comm_Key59"]; } }

        /// <summary>
        /// 中文：开卡
        /// 英文：Open card
        /// </summary>
        public static ComponentResourceKey Comm_Key60 { get { return LanguageDic["Comm_Key60"]; } }

        /// <summary>
        /// 中文：解挂
        /// 英文：Filing release
        /// </summary>
        public static ComponentResourceKey Comm_Key61 { get { return LanguageDic["Comm_Key61"]; } }

        /// <summary>
        /// 中文：挂失
        /// 英文：Reporting the loss
        /// </summary>
        public static ComponentResourceKey Comm_Key62 { get { return LanguageDic["Comm_Key62"]; } }

        /// <summary>
        /// 中文：选择文件
        /// 英文：select file
        /// </summary>
        public static ComponentResourceKey Comm_Key63 { get { return LanguageDic["Comm_Key63"]; } }

        /// <summary>
        /// 中文：公式:充值+车次1*车次1单价+车次2*车次2单价（数字在18位及小于18位）
        /// 英文：formula:Recharge+times1 *number1 price+times2*times2 price（digital in 18digits and less than 18digits）
        /// </summary>
        public static ComponentResourceKey Comm_Key64 { get { return LanguageDic["Comm_Key64"]; } }

        /// <summary>
        /// 中文：管理员
        /// 英文：Administrator
        /// </summary>
        public static ComponentResourceKey Comm_Key65 { get { return LanguageDic["Comm_Key65"]; } }

        /// <summary>
        /// 中文：锁卡
        /// 英文：Lock card
        /// </summary>
        public static ComponentResourceKey Comm_Key66 { get { return LanguageDic["Comm_Key66"]; } }

        /// <summary>
        /// 中文：激活卡
        /// 英文：Activation card
        /// </summary>
        public static ComponentResourceKey Comm_Key67 { get { return LanguageDic["Comm_Key67"]; } }

        /// <summary>
        /// 中文：学号
        /// 英文：student ID
        /// </summary>
        public static ComponentResourceKey Comm_Key68 { get { return LanguageDic["Comm_Key68"]; } }

        /// <summary>
        /// 中文：换卡
        /// 英文：Replacement card
        /// </summary>
        public static ComponentResourceKey Comm_Key69 { get { return LanguageDic["Comm_Key69"]; } }

        /// <summary>
        /// 中文：取消换卡
        /// 英文：Cancel the card
        /// </summary>
        public static ComponentResourceKey Comm_Key70 { get { return LanguageDic["Comm_Key70"]; } }

        /// <summary>
        /// 中文：取消挂失
        /// 英文：Cancel the reporting loss
        /// </summary>
        public static ComponentResourceKey Comm_Key71 { get { return LanguageDic["Comm_Key71"]; } }

        /// <summary>
        /// 中文：取消激活
        /// 英文：Cancel activation
        /// </summary>
        public static ComponentResourceKey Comm_Key72 { get { return LanguageDic["Comm_Key72"]; } }

        /// <summary>
        /// 中文：临时账户
        /// 英文：Temporary account
        /// </summary>
        public static ComponentResourceKey Comm_Key73 { get { return LanguageDic["Comm_Key73"]; } }

        /// <summary>
        /// 中文：医保账户
        /// 英文：Medical account
        /// </summary>
        public static ComponentResourceKey Comm_Key74 { get { return LanguageDic["Comm_Key74"]; } }

        /// <summary>
        /// 中文：开卡价格
        /// 英文：Open card price
        /// </summary>
        public static ComponentResourceKey Comm_Key75 { get { return LanguageDic["Comm_Key75"]; } }

        /// <summary>
        /// 中文：公共账户
        /// 英文：Public account
        /// </summary>
        public static ComponentResourceKey Comm_Key76 { get { return LanguageDic["Comm_Key76"]; } }

        /// <summary>
        /// 中文：解绑
        /// 英文：Unbind
        /// </summary>
        public static ComponentResourceKey Comm_Key77 { get { return LanguageDic["Comm_Key77"]; } }

        /// <summary>
        /// 中文：辅助卡
        /// 英文：Auxiliary card
        /// </summary>
        public static ComponentResourceKey Comm_Key78 { get { return LanguageDic["Comm_Key78"]; } }


        /// <summary>
        /// 中文：取消销户
        /// 英文：Cancel cancellation
        /// </summary>
        public static ComponentResourceKey Comm_Key79 { get { return LanguageDic["Comm_Key79"]; } }

        /// <summary>
        /// 中文：挂失卡
        /// 英文：Reporting the loss card
        /// </summary>
        public static ComponentResourceKey Comm_Key80 { get { return LanguageDic["Comm_Key80"]; } }


        /// <summary>
        /// 中文：开卡卡面编号
        /// 英文：Open card-number
        /// </summary>
        public static ComponentResourceKey Comm_Key81 { get { return LanguageDic["Comm_Key81"]; } }


        /// <summary>
        /// 中文：老师
        /// 英文：Teacher
        /// </summary>
        public static ComponentResourceKey Comm_Key82 { get { return LanguageDic["Comm_Key82"]; } }


        /// <summary>
        /// 中文：合计
        /// 英文：Sum
        /// </summary>
        public static ComponentResourceKey Comm_Key83 { get { return LanguageDic["Comm_Key83"]; } }

        /// <summary>
        /// 中文：挂失时间
        /// 英文：Reporting the loss time
        /// </summary>
        public static ComponentResourceKey Comm_Key84 { get { return LanguageDic["Comm_Key84"]; } }

        /// <summary>
        /// 中文：解挂时间
        /// 英文：Release time
        /// </summary>
        public static ComponentResourceKey Comm_Key85 { get { return LanguageDic["Comm_Key85"]; } }

        /// <summary>
        /// 中文：首页
        /// 英文：Home
        /// </summary>
        public static ComponentResourceKey Comm_Key86 { get { return LanguageDic["Comm_Key86"]; } }

        /// <summary>
        /// 中文：余额查询（只用收市查询）
        /// 英文：Balance inquiry（only used to close）
        /// </summary>
        public static ComponentResourceKey Comm_Key87 { get { return LanguageDic["Comm_Key87"]; } }

        /// <summary>
        /// 中文：取消激活
        /// 英文：Cancel activation
        /// </summary>
        public static ComponentResourceKey Comm_Key88 { get { return LanguageDic["Comm_Key88"]; } }

        /// <summary>
        /// 中文：再次核实
        /// 英文：Once again to verify
        /// </summary>
        public static ComponentResourceKey Comm_Key89 { get { return LanguageDic["Comm_Key89"]; } }

        /// <summary>
        /// 中文：更改唯一号
        /// 英文：Change unique number
        /// </summary>
        public static ComponentResourceKey Comm_Key90 { get { return LanguageDic["Comm_Key90"]; } }

        /// <summary>
        /// 中文：复选
        /// 英文：Multi-select
        /// </summary>
        public static ComponentResourceKey Comm_Key91 { get { return LanguageDic["Comm_Key91"]; } }

        /// <summary>
        /// 中文：部门关联
        /// 英文：Department association
        /// </summary>
        public static ComponentResourceKey Comm_Key92 { get { return LanguageDic["Comm_Key92"]; } }

        /// <summary>
        /// 中文：分析列表
        /// 英文：Analysis list
        /// </summary>
        public static ComponentResourceKey Comm_Key93 { get { return LanguageDic["Comm_Key93"]; } }

        /// <summary>
        /// 中文：用户按键
        /// 英文：User button
        /// </summary>
        public static ComponentResourceKey Comm_Key94 { get { return LanguageDic["Comm_Key94"]; } }

        /// <summary>
        /// 中文：分析
        /// 英文：Analysis
        /// </summary>
        public static ComponentResourceKey Comm_Key95 { get { return LanguageDic["Comm_Key95"]; } }

        /// <summary>
        /// 中文：缴费类型定义
        /// 英文：Payment type define
        /// </summary>
        public static ComponentResourceKey Comm_Key96 { get { return LanguageDic["Comm_Key96"]; } }

        /// <summary>
        /// 中文：账户管理
        /// 英文：Account administration
        /// </summary>
        public static ComponentResourceKey Comm_Key97 { get { return LanguageDic["Comm_Key97"]; } }

    
        /// <summary>
        /// 中文：所有子账户
        /// 英文：All sub-accounts
        /// </summary>
        public static ComponentResourceKey Comm_Key98 { get { return LanguageDic["Comm_Key98"]; } }

        /// <summary>
        /// 中文：人员类型
        /// 英文：Employee type
        /// </summary>
        public static ComponentResourceKey Comm_Key99 { get { return LanguageDic["Comm_Key99"]; } }

        /// <summary>
        /// 中文：期限[日]
        /// 英文：Term[day]
        /// </summary>
        public static ComponentResourceKey Comm_Key100 { get { return LanguageDic["Comm_Key100"]; } }

        /// <summary>
        /// 中文：消费号
        /// 英文：Consumption number
        /// </summary>
        public static ComponentResourceKey Comm_Key101 { get { return LanguageDic["Comm_Key101"]; } }

        /// <summary>
        /// 中文：操作员范围
        /// 英文：Operator scope
        /// </summary>
        public static ComponentResourceKey Comm_Key102 { get { return LanguageDic["Comm_Key102"]; } }

        /// <summary>
        /// 中文：快速搜索
        /// 英文：quick search
        /// </summary>
        public static ComponentResourceKey Comm_Key103 { get { return LanguageDic["Comm_Key103"]; } }

      
        /// <summary>
        /// 中文：医保账户
        /// 英文：Medical account
        /// </summary>
        public static ComponentResourceKey Comm_Key104 { get { return LanguageDic["Comm_Key104"]; } }

        /// <summary>
        /// 中文：首页
        /// 英文：Home
        /// </summary>
        public static ComponentResourceKey Comm_Key105 { get { return LanguageDic["Comm_Key105"]; } }

        /// <summary>
        /// 中文：交接班
        /// 英文：Shift handover
        /// </summary>
        public static ComponentResourceKey Comm_Key106 { get { return LanguageDic["Comm_Key106"]; } }

        /// <summary>
        /// 中文：分析类型定义
        /// 英文：Analyze type defines
        /// </summary>
        public static ComponentResourceKey Comm_Key107 { get { return LanguageDic["Comm_Key107"]; } }

        /// <summary>
        /// 中文：收市
        /// 英文：Close the market
        /// </summary>
        public static ComponentResourceKey Comm_Key108 { get { return LanguageDic["Comm_Key108"]; } }

        /// <summary>
        /// 中文：人员离线数据读取
        /// 英文：Staff offline data reading
        /// </summary>
        public static ComponentResourceKey Comm_Key109 { get { return LanguageDic["Comm_Key109"]; } }

        /// <summary>
        /// 中文：激活工位
        /// 英文：Activation work station
        /// </summary>
        public static ComponentResourceKey Comm_Key110 { get { return LanguageDic["Comm_Key110"]; } }

        /// <summary>
        /// 中文：更改唯一号
        /// 英文：Change unique number
        /// </summary>
        public static ComponentResourceKey Comm_Key111 { get { return LanguageDic["Comm_Key111"]; } }

        /// <summary>
        /// 中文：免金额限制没设置
        /// 英文：Set no limit
        /// </summary>
        public static ComponentResourceKey Comm_Key112 { get { return LanguageDic["Comm_Key112"]; } }

        /// <summary>
        /// 中文：是否必填
        /// 英文：Is it required
        /// </summary>
        public static ComponentResourceKey Comm_Key113 { get { return LanguageDic["Comm_Key113"]; } }

        /// <summary>
        /// 中文：注销设备
        /// 英文：Logou device
        /// </summary>
        public static ComponentResourceKey Comm_Key114 { get { return LanguageDic["Comm_Key114"]; } }

        /// <summary>
        /// 中文：机构名称[编码]
        /// 英文：Institution[code]
        /// </summary>
        public static ComponentResourceKey Comm_Key115 { get { return LanguageDic["Comm_Key115"]; } }

        /// <summary>
        /// 中文：免金额限制
        /// 英文：Amount limit
        /// </summary>
        public static ComponentResourceKey Comm_Key116 { get { return LanguageDic["Comm_Key116"]; } }

        /// <summary>
        /// 中文：最小缴费额[元]
        /// 英文：Minimum payment[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key117 { get { return LanguageDic["Comm_Key117"]; } }

        /// <summary>
        /// 中文：课程号
        /// 英文：Course number
        /// </summary>
        public static ComponentResourceKey Comm_Key118 { get { return LanguageDic["Comm_Key118"]; } }

        /// <summary>
        /// 中文：关联项目
        /// 英文：Links to the project
        /// </summary>
        public static ComponentResourceKey Comm_Key119 { get { return LanguageDic["Comm_Key119"]; } }

        /// <summary>
        /// 中文：姓名
        /// 英文：Name
        /// </summary>
        public static ComponentResourceKey Comm_Key120 { get { return LanguageDic["Comm_Key120"]; } }


        /// <summary>
        /// 中文：硬件额度[元]
        /// 英文：Hardware amount[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key121 { get { return LanguageDic["Comm_Key121"]; } }

        /// <summary>
        /// 中文：分析名称
        /// 英文：Analyze name
        /// </summary>
        public static ComponentResourceKey Comm_Key122 { get { return LanguageDic["Comm_Key122"]; } }

        /// <summary>
        /// 中文：商城账号
        /// 英文：Customer account
        /// </summary>
        public static ComponentResourceKey Comm_Key123 { get { return LanguageDic["Comm_Key123"]; } }

        /// <summary>
        /// 中文：秘密键
        /// 英文：Secret key
        /// </summary>
        public static ComponentResourceKey Comm_Key124 { get { return LanguageDic["Comm_Key124"]; } }

        /// <summary>
        /// 中文：按工号
        /// 英文：By job number
        /// </summary>
        public static ComponentResourceKey Comm_Key125 { get { return LanguageDic["Comm_Key125"]; } }

        /// <summary>
        /// 中文：凭证号
        /// 英文：Credentials number
        /// </summary>
        public static ComponentResourceKey Comm_Key126 { get { return LanguageDic["Comm_Key126"]; } }

        /// <summary>
        /// 中文：本次发放金额
        /// 英文：Amount of this distribution
        /// </summary>
        public static ComponentResourceKey Comm_Key127 { get { return LanguageDic["Comm_Key127"]; } }

        /// <summary>
        /// 中文：顺序号
        /// 英文：Sequence number
        /// </summary>
        public static ComponentResourceKey Comm_Key128 { get { return LanguageDic["Comm_Key128"]; } }

        /// <summary>
        /// 中文：充值方式定义
        /// 英文：Payment method to define
        /// </summary>
        public static ComponentResourceKey Comm_Key129 { get { return LanguageDic["Comm_Key129"]; } }

 
        /// <summary>
        /// 中文：对账完成
        /// 英文：Reconciliation is completed
        /// </summary>
        public static ComponentResourceKey Comm_Key130 { get { return LanguageDic["Comm_Key130"]; } }

        /// <summary>
        /// 中文：合计核对
        /// 英文：Total verification
        /// </summary>
        public static ComponentResourceKey Comm_Key131 { get { return LanguageDic["Comm_Key131"]; } }

  
        /// <summary>
        /// 中文：营业小组
        /// 英文：Business team
        /// </summary>
        public static ComponentResourceKey Comm_Key132 { get { return LanguageDic["Comm_Key132"]; } }

        /// <summary>
        /// 中文：备用[元]
        /// 英文：Spare[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key133 { get { return LanguageDic["Comm_Key133"]; } }

        /// <summary>
        /// 中文：总金额
        /// 英文：Total amount
        /// </summary>
        public static ComponentResourceKey Comm_Key134 { get { return LanguageDic["Comm_Key134"]; } }

        /// <summary>
        /// 中文：覆盖方式
        /// 英文：Cover
        /// </summary>
        public static ComponentResourceKey Comm_Key135 { get { return LanguageDic["Comm_Key135"]; } }

        /// <summary>
        /// 中文：卡样
        /// 英文：Card samples
        /// </summary>
        public static ComponentResourceKey Comm_Key136 { get { return LanguageDic["Comm_Key136"]; } }

 
        /// <summary>
        /// 中文：绑定学生
        /// 英文：Bundled students
        /// </summary>
        public static ComponentResourceKey Comm_Key137 { get { return LanguageDic["Comm_Key137"]; } }

        /// <summary>
        /// 中文：商城卡号
        /// 英文：Mall number
        /// </summary>
        public static ComponentResourceKey Comm_Key138 { get { return LanguageDic["Comm_Key138"]; } }

        /// <summary>
        /// 中文：会话定义
        /// 英文：Conversation defines
        /// </summary>
        public static ComponentResourceKey Comm_Key139 { get { return LanguageDic["Comm_Key139"]; } }

        /// <summary>
        /// 中文：存款方式定义
        /// 英文：Deposit method defines
        /// </summary>
        public static ComponentResourceKey Comm_Key140 { get { return LanguageDic["Comm_Key140"]; } }

        /// <summary>
        /// 中文：顺序
        /// 英文：Sequence
        /// </summary>
        public static ComponentResourceKey Comm_Key141 { get { return LanguageDic["Comm_Key141"]; } }


        /// <summary>
        /// 中文：领用[元]
        /// 英文：Used[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key142 { get { return LanguageDic["Comm_Key142"]; } }

        /// <summary>
        /// 中文：顺序号
        /// 英文：Sequence number
        /// </summary>
        public static ComponentResourceKey Comm_Key143 { get { return LanguageDic["Comm_Key143"]; } }

        /// <summary>
        /// 中文：现金交款[元]
        /// 英文：Cash payments[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key144 { get { return LanguageDic["Comm_Key144"]; } }

        /// <summary>
        /// 中文：POS机交款[元]
        /// 英文：POS machine payments[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key145 { get { return LanguageDic["Comm_Key145"]; } }

        /// <summary>
        /// 中文：USB口个数
        /// 英文：USB ports
        /// </summary>
        public static ComponentResourceKey Comm_Key146 { get { return LanguageDic["Comm_Key146"]; } }


        /// <summary>
        /// 中文：交款方式列表
        /// 英文：Payment method list
        /// </summary>
        public static ComponentResourceKey Comm_Key148 { get { return LanguageDic["Comm_Key148"]; } }

        /// <summary>
        /// 中文：营业日期
        /// 英文：Business date
        /// </summary>
        public static ComponentResourceKey Comm_Key150 { get { return LanguageDic["Comm_Key150"]; } }

        /// <summary>
        /// 中文：进度
        /// 英文：Progress
        /// </summary>
        public static ComponentResourceKey Comm_Key152 { get { return LanguageDic["Comm_Key152"]; } }
        /// <summary>
        /// 中文：充值方式
        /// 英文：Recharge way
        /// </summary>
        public static ComponentResourceKey Comm_Key153 { get { return LanguageDic["Comm_Key153"]; } }

        /// <summary>
        /// 中文：合计核对
        /// 英文：Total verification
        /// </summary>
        public static ComponentResourceKey Comm_Key154 { get { return LanguageDic["Comm_Key154"]; } }

        /// <summary>
        /// 中文：添加
        /// 英文：Add
        /// </summary>
        public static ComponentResourceKey Comm_Key155 { get { return LanguageDic["Comm_Key155"]; } }

        /// <summary>
        /// 中文：核查编号
        /// 英文：Find number
        /// </summary>
        public static ComponentResourceKey Comm_Key156 { get { return LanguageDic["Comm_Key156"]; } }

        /// <summary>
        /// 中文：完成消费类型
        /// 英文：Complete the type of consumption
        /// </summary>
        public static ComponentResourceKey Comm_Key157 { get { return LanguageDic["Comm_Key157"]; } }

        /// <summary>
        /// 中文：存款方式
        /// 英文：Deposit method
        /// </summary>
        public static ComponentResourceKey Comm_Key158 { get { return LanguageDic["Comm_Key158"]; } }

        /// <summary>
        /// 中文：会话名称
        /// 英文：Session name
        /// </summary>
        public static ComponentResourceKey Comm_Key159 { get { return LanguageDic["Comm_Key159"]; } }

        /// <summary>
        /// 中文：禁购物品
        /// 英文：Banned items
        /// </summary>
        public static ComponentResourceKey Comm_Key160 { get { return LanguageDic["Comm_Key160"]; } }

        /// <summary>
        /// 中文：支付子账户
        /// 英文：Pay sub-account
        /// </summary>
        public static ComponentResourceKey Comm_Key161 { get { return LanguageDic["Comm_Key161"]; } }

        /// <summary>
        /// 中文：充值来源单位
        /// 英文：Recharge source unit
        /// </summary>
        public static ComponentResourceKey Comm_Key162 { get { return LanguageDic["Comm_Key162"]; } }


        /// <summary>
        /// 中文：交款方式
        /// 英文：Payment method
        /// </summary>
        public static ComponentResourceKey Comm_Key163 { get { return LanguageDic["Comm_Key163"]; } }


        /// <summary>
        /// 中文：交款额[元]
        /// 英文：Amount Paid[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key164 { get { return LanguageDic["Comm_Key164"]; } }

        /// <summary>
        /// 中文：POS交款流水号
        /// 英文：POS fluid number
        /// </summary>
        public static ComponentResourceKey Comm_Key165 { get { return LanguageDic["Comm_Key165"]; } }

        /// <summary>
        /// 中文：有效期
        /// 英文：Expires
        /// </summary>
        public static ComponentResourceKey Comm_Key166 { get { return LanguageDic["Comm_Key166"]; } }

        /// <summary>
        /// 中文：账户类型
        /// 英文：Account type
        /// </summary>
        public static ComponentResourceKey Comm_Key167 { get { return LanguageDic["Comm_Key167"]; } }


        /// <summary>
        /// 中文：激活名称
        /// 英文：Activation name
        /// </summary>
        public static ComponentResourceKey Comm_Key168 { get { return LanguageDic["Comm_Key168"]; } }

        /// <summary>
        /// 中文：商铺名称[编码]
        /// 英文：Store[code]
        /// </summary>
        public static ComponentResourceKey Comm_Key169 { get { return LanguageDic["Comm_Key169"]; } }

        /// <summary>
        /// 中文：购物次数
        /// 英文：Number of purchases
        /// </summary>
        public static ComponentResourceKey Comm_Key170 { get { return LanguageDic["Comm_Key170"]; } }

        /// <summary>
        /// 中文：机构地址
        /// 英文：Institution address
        /// </summary>
        public static ComponentResourceKey Comm_Key171 { get { return LanguageDic["Comm_Key171"]; } }

        /// <summary>
        /// 中文：管理机构
        /// 英文：Administrative agency
        /// </summary>
        public static ComponentResourceKey Comm_Key172 { get { return LanguageDic["Comm_Key172"]; } }


        /// <summary>
        /// 中文：结账开始日期
        /// 英文：Start date of checkout
        /// </summary>
        public static ComponentResourceKey Comm_Key173 { get { return LanguageDic["Comm_Key173"]; } }


        /// <summary>
        /// 中文：消费日期
        /// 英文：Consumption date
        /// </summary>
        public static ComponentResourceKey Comm_Key174 { get { return LanguageDic["Comm_Key174"]; } }

        /// <summary>
        /// 中文：充值定义
        /// 英文：Payment defines
        /// </summary>
        public static ComponentResourceKey Comm_Key175 { get { return LanguageDic["Comm_Key175"]; } }

        /// <summary>
        /// 中文：注销
        /// 英文：Log off
        /// </summary>
        public static ComponentResourceKey Comm_Key176 { get { return LanguageDic["Comm_Key176"]; } }

        /// <summary>
        /// 中文：年级
        /// 英文：Grade
        /// </summary>
        public static ComponentResourceKey Comm_Key177 { get { return LanguageDic["Comm_Key177"]; } }

        /// <summary>
        /// 中文：类型名称
        /// 英文：Type name
        /// </summary>
        public static ComponentResourceKey Comm_Key178 { get { return LanguageDic["Comm_Key178"]; } }

        /// <summary>
        /// 中文：加载字典表
        /// 英文：Loading dictionary
        /// </summary>
        public static ComponentResourceKey Comm_Key179 { get { return LanguageDic["Comm_Key179"]; } }

        /// <summary>
        /// 中文：账户数量
        /// 英文：Count
        /// </summary>
        public static ComponentResourceKey Comm_Key180 { get { return LanguageDic["Comm_Key180"]; } }

        /// <summary>
        /// 中文：地址[编码]
        /// 英文：Address[code]
        /// </summary>
        public static ComponentResourceKey Comm_Key181 { get { return LanguageDic["Comm_Key181"]; } }


        /// <summary>
        /// 中文：按卡号
        /// 英文：Number
        /// </summary>
        public static ComponentResourceKey Comm_Key182 { get { return LanguageDic["Comm_Key182"]; } }


        /// <summary>
        /// 中文：管理费/挂失费
        /// 英文：Management /Report Loss Fees
        /// </summary>
        public static ComponentResourceKey Comm_Key183 { get { return LanguageDic["Comm_Key183"]; } }

        /// <summary>
        /// 中文：年级
        /// 英文：Grade
        /// </summary>
        public static ComponentResourceKey Comm_Key184 { get { return LanguageDic["Comm_Key184"]; } }

        /// <summary>
        /// 中文：注销设备名
        /// 英文：Log off device
        /// </summary>
        public static ComponentResourceKey Comm_Key185 { get { return LanguageDic["Comm_Key185"]; } }

        /// <summary>
        /// 中文：充值
        /// 英文：Payment
        /// </summary>
        public static ComponentResourceKey Comm_Key186 { get { return LanguageDic["Comm_Key186"]; } }

        /// <summary>
        /// 中文：分组
        /// 英文：Group
        /// </summary>
        public static ComponentResourceKey Comm_Key187 { get { return LanguageDic["Comm_Key187"]; } }

        /// <summary>
        /// 中文：卡内余额
        /// 英文：Balance
        /// </summary>
        public static ComponentResourceKey Comm_Key188 { get { return LanguageDic["Comm_Key188"]; } }

        /// <summary>
        /// 中文：充值额度[元]
        /// 英文：Payment amount[￥]
        /// </summary>
        public static ComponentResourceKey Comm_Key189 { get { return LanguageDic["Comm_Key189"]; } }

 
        /// <summary>
        /// 中文：唯一号
        /// 英文：Unique number
        /// </summary>
        public static ComponentResourceKey Comm_Key190 { get { return LanguageDic["Comm_Key190"]; } }


        /// <summary>
        /// 中文：按姓名
        /// 英文：Name
        /// </summary>
        public static ComponentResourceKey Comm_Key191 { get { return LanguageDic["Comm_Key191"]; } }

 
        /// <summary>
        /// 中文：合计
        /// 英文：Total
        /// </summary>
        public static ComponentResourceKey Comm_Key192 { get { return LanguageDic["Comm_Key192"]; } }

 
        /// <summary>
        /// 中文：部门名称[编码]
        /// 英文：Department[code]
        /// </summary>
        public static ComponentResourceKey Comm_Key193 { get { return LanguageDic["Comm_Key193"]; } }

        /// <summary>
        /// 中文：优惠
        /// 英文：Offer
        /// </summary>
        public static ComponentResourceKey Comm_Key194 { get { return LanguageDic["Comm_Key194"]; } }

    
        /// <summary>
        /// 中文：交款
        /// 英文：Payment
        /// </summary>
        public static ComponentResourceKey Comm_Key195 { get { return LanguageDic["Comm_Key195"]; } }

    
        /// <summary>
        /// 中文：充值额度包
        /// 英文：Payment amount package
        /// </summary>
        public static ComponentResourceKey Comm_Key196 { get { return LanguageDic["Comm_Key196"]; } }

        /// <summary>
        /// 中文：类型编码
        /// 英文：Type code
        /// </summary>
        public static ComponentResourceKey Comm_Key197 { get { return LanguageDic["Comm_Key197"]; } }

        /// <summary>
        /// 中文：接口名称[编码]
        /// 英文：Port[code]
        /// </summary>
        public static ComponentResourceKey Comm_Key198 { get { return LanguageDic["Comm_Key198"]; } }

        /// <summary>
        /// 中文：设备名称[编码]
        /// 英文：Device[code]
        /// </summary>
        public static ComponentResourceKey Comm_Key199 { get { return LanguageDic["Comm_Key199"]; } }
       
        /// <summary>
        /// 中文：已激活
        /// 英文：Activated
        /// </summary>
        public static ComponentResourceKey Comm_Key200 { get { return LanguageDic["Comm_Key200"]; } }

        /// <summary>
        /// 中文：定义一个显示节点
        /// 英文：Define a display node
        /// </summary>
        public static ComponentResourceKey Comm_Key201 { get { return LanguageDic["Comm_Key201"]; } }

        /// <summary>
        /// 中文：饭卡插入
        /// 英文：Meal card is inserted
        /// </summary>
        public static ComponentResourceKey Comm_Key202 { get { return LanguageDic["Comm_Key202"]; } }

        /// <summary>
        /// 中文：发放日期
        /// 英文：Date of issue
        /// </summary>
        public static ComponentResourceKey Comm_Key203 { get { return LanguageDic["Comm_Key203"]; } }

        /// <summary>
        /// 中文：姓名
        /// 英文：Name
        /// </summary>
        public static ComponentResourceKey Comm_Key204 { get { return LanguageDic["Comm_Key204"]; } }

        /// <summary>
        /// 中文：关联本机主机
        /// 英文：Associated local host
        /// </summary>
        public static ComponentResourceKey Comm_Key205 { get { return LanguageDic["Comm_Key205"]; } }

        /// <summary>
        /// 中文：职业
        /// 英文：Career
        /// </summary>
        public static ComponentResourceKey Comm_Key206 { get { return LanguageDic["Comm_Key206"]; } }
        #endregion Common Dictionary

        #endregion Key Properties
    }
}
