/*
 * Maps fixed lookup strings to WPF ComponentResourceKey values as static read-only properties of
 * the partial CommKey class. It covers the numbered keys Comm_Key4939 through Comm_Key5000, then a
 * set of database-type, SQL validation and device-search-state entries. Each getter indexes the
 * shared LanguageDic with one hard-coded string and returns what is stored there. LanguageDic is
 * the only state involved. It must already hold each string before the matching property is read,
 * because the getters do no checking or fallback. The lookup runs on every read, so a caller sees
 * whatever the dictionary holds at that moment.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
    /// <summary>
    /// 资源字符key键表.
    /// </summary>
    public static partial class CommKey
    {
        #region 方法

        #region Comm.CS

        /// <summary>
        /// 获取是否带(V)键.
        /// </summary>
        public static ComponentResourceKey Comm_Key4939
        {
            // The quoted string equals the property name, and every Comm_Key property in this file
            // follows that pattern. Only the quoted text finds the entry, so the name and the
            // string can drift apart without any compile error.
            get { return LanguageDic["Comm_Key4939"]; }
        }

        /// <summary>
        /// 获取是否带(N)键.
        /// </summary>
        public static ComponentResourceKey Comm_Key4940
        {
            get { return LanguageDic["Comm_Key4940"]; }
        }

        /// <summary>
        /// 获取主机列表路径.
        /// </summary>
        public static ComponentResourceKey Comm_Key4941
        {
            // The getter has no guard for a missing key or a null value. What happens when the
            // string is absent depends entirely on the LanguageDic indexer.
            get { return LanguageDic["Comm_Key4941"]; }
        }

        /// <summary>
        /// 获取转发指令玩家名称.
        /// </summary>
        public static ComponentResourceKey Comm_Key4942
        {
            get { return LanguageDic["Comm_Key4942"]; }
        }

        /// <summary>
        /// 获取转发指令上次执行时间.
        /// </summary>
        public static ComponentResourceKey Comm_Key4943
        {
            // Adjacent numbers are independent entries, and nothing derives one key from another.
            // Adding a key therefore means writing a new property with its own exact string, not
            // renumbering the neighbours.
            get { return LanguageDic["Comm_Key4943"]; }
        }

        /// <summary>
        /// 获取转发指令扣点规则.
        /// </summary>
        public static ComponentResourceKey Comm_Key4944
        {
            get { return LanguageDic["Comm_Key4944"]; }
        }

        /// <summary>
        /// 获取转发指令标题.
        /// </summary>
        public static ComponentResourceKey Comm_Key4945
        {
            get { return LanguageDic["Comm_Key4945"]; }
        }

        /// <summary>
        /// 获取转发指令状态.
        /// </summary>
        public static ComponentResourceKey Comm_Key4946
        {
            get { return LanguageDic["Comm_Key4946"]; }
        }

        /// <summary>
        /// 获取转发指令红点描述.
        /// </summary>
        public static ComponentResourceKey Comm_Key4947
        {
            get { return LanguageDic["Comm_Key4947"]; }
        }

        /// <summary>
        /// 获取转发指令1上次执行时间.
        /// </summary>
        public static ComponentResourceKey Comm_Key4948
        {
            get { return LanguageDic["Comm_Key4948"]; }
        }

        /// <summary>
        /// 获取转发指令1扣点规则.
        /// </summary>
        public static ComponentResourceKey Comm_Key4949
        {
            // Keys 4948 to 4951 form two pairs of the same shape, one pair per numbered variant.
            // Each is looked up on its own, so another variant would need two more keys rather
            // than a parameter.
            get { return LanguageDic["Comm_Key4949"]; }
        }

        /// <summary>
        /// 获取转发指令2上次执行时间.
        /// </summary>
        public static ComponentResourceKey Comm_Key4950
        {
            get { return LanguageDic["Comm_Key4950"]; }
        }

        /// <summary>
        /// 获取转发指令2扣点规则.
        /// </summary>
        public static ComponentResourceKey Comm_Key4951
        {
            get { return LanguageDic["Comm_Key4951"]; }
        }

        /// <summary>
        /// 获取转发指令配置存储.
        /// </summary>
        public static ComponentResourceKey Comm_Key4952
        {
            // Like every getter here, this is a computed property with no backing field, so it
            // repeats the dictionary lookup on each read. A caller that stores the result keeps
            // the old key if the dictionary entry is later replaced.
            get { return LanguageDic["Comm_Key4952"]; }
        }

        /// <summary>
        /// 获取请打开所有按钮兵等待5秒构再操作.
        /// </summary>
        public static ComponentResourceKey Comm_Key4953
        {
            get { return LanguageDic["Comm_Key4953"]; }
        }

        /// <summary>
        /// 获取连接上PlayClient服务端.
        /// </summary>
        public static ComponentResourceKey Comm_Key4954
        {
            // Keys 4954 and 4955 are a connected/not-connected pair, as are 4957 and 4958. The
            // caller chooses between them by picking the property, since nothing in this class
            // takes a state argument.
            get { return LanguageDic["Comm_Key4954"]; }
        }

        /// <summary>
        /// 获取未连接PlayClient服务端.
        /// </summary>
        public static ComponentResourceKey Comm_Key4955
        {
            get { return LanguageDic["Comm_Key4955"]; }
        }

        /// <summary>
        /// 获取请选择唯一一个发送转发指令.
        /// </summary>
        public static ComponentResourceKey Comm_Key4956
        {
            get { return LanguageDic["Comm_Key4956"]; }
        }

        /// <summary>
        /// 获取目前已连接.
        /// </summary>
        public static ComponentResourceKey Comm_Key4957
        {
            get { return LanguageDic["Comm_Key4957"]; }
        }

        /// <summary>
        /// 获取目前未连接.
        /// </summary>
        public static ComponentResourceKey Comm_Key4958
        {
            get { return LanguageDic["Comm_Key4958"]; }
        }

        /// <summary>
        /// 获取转发指令发送时间成功更新.
        /// </summary>
        public static ComponentResourceKey Comm_Key4959
        {
            get { return LanguageDic["Comm_Key4959"]; }
        }

        /// <summary>
        /// 获取转发指令发送成功.
        /// </summary>
        public static ComponentResourceKey Comm_Key4960
        {
            get { return LanguageDic["Comm_Key4960"]; }
        }

        /// <summary>
        /// 获取转发指令更新成功.
        /// </summary>
        public static ComponentResourceKey Comm_Key4961
        {
            get { return LanguageDic["Comm_Key4961"]; }
        }

        /// <summary>
        /// 获取是.
        /// </summary>
        public static ComponentResourceKey Comm_Key4962
        {
            // Keys 4962 and 4963 are the yes/no pair from their summaries. They use numbered
            // strings, while the database and search entries further down use dotted strings.
            get { return LanguageDic["Comm_Key4962"]; }
        }

        /// <summary>
        /// 获取否.
        /// </summary>
        public static ComponentResourceKey Comm_Key4963
        {
            get { return LanguageDic["Comm_Key4963"]; }
        }

        /// <summary>
        /// 获取正常返回.
        /// </summary>
        public static ComponentResourceKey Comm_Key4964
        {
            // Keys 4964 and 4965 name two different return outcomes. As with the other pairs, each
            // string resolves independently of its partner.
            get { return LanguageDic["Comm_Key4964"]; }
        }

        /// <summary>
        /// 获取拦截返回.
        /// </summary>
        public static ComponentResourceKey Comm_Key4965
        {
            get { return LanguageDic["Comm_Key4965"]; }
        }

        /// <summary>
        /// 获取ini无此项.
        /// </summary>
        public static ComponentResourceKey Comm_Key4966
        {
            // This getter only returns the resource key for the ini-related message and reads no
            // ini file itself.
            get { return LanguageDic["Comm_Key4966"]; }
        }

        /// <summary>
        /// 获取-----------设置输入疗残制.
        /// </summary>
        public static ComponentResourceKey Comm_Key4967
        {
            // The summary beginning with dashes looks like a divider, but the getter behaves like
            // all the others and returns whatever LanguageDic holds for this exact string.
            get { return LanguageDic["Comm_Key4967"]; }
        }

        /// <summary>
        /// 获取只能输入正整数.
        /// </summary>
        public static ComponentResourceKey Comm_Key4968
        {
            // Keys 4968 to 4970 describe three input rules: positive integers, signed integers and
            // positive decimals. This class supplies only their resource keys and does no number
            // validation.
            get { return LanguageDic["Comm_Key4968"]; }
        }

        /// <summary>
        /// 获取只能正负整数递.
        /// </summary>
        public static ComponentResourceKey Comm_Key4969
        {
            get { return LanguageDic["Comm_Key4969"]; }
        }

        /// <summary>
        /// 获取只能输入正数小数.
        /// </summary>
        public static ComponentResourceKey Comm_Key4970
        {
            get { return LanguageDic["Comm_Key4970"]; }
        }

        /// <summary>
        /// 获取-----------帧在激发鸣名.
        /// </summary>
        public static ComponentResourceKey Comm_Key4971
        {
            get { return LanguageDic["Comm_Key4971"]; }
        }

        /// <summary>
        /// 获取跳demo按钮.
        /// </summary>
        public static ComponentResourceKey Comm_Key4972
        {
            // This is the last entry of the Comm.CS region. The regions only group the source and
            // have no effect on lookup.
            get { return LanguageDic["Comm_Key4972"]; }
        }

        #endregion

        #region Language.cs

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4973
        {
            // The summaries in this region carry no description, so the quoted string is the only
            // link between each property and its resource. Keys 4973 to 5000 keep the pattern
            // where the property name equals the string.
            get { return LanguageDic["Comm_Key4973"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4974
        {
            get { return LanguageDic["Comm_Key4974"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4975
        {
            get { return LanguageDic["Comm_Key4975"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4976
        {
            get { return LanguageDic["Comm_Key4976"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4977
        {
            get { return LanguageDic["Comm_Key4977"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4978
        {
            get { return LanguageDic["Comm_Key4978"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4979
        {
            get { return LanguageDic["Comm_Key4979"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4980
        {
            get { return LanguageDic["Comm_Key4980"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4981
        {
            get { return LanguageDic["Comm_Key4981"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4982
        {
            get { return LanguageDic["Comm_Key4982"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4983
        {
            get { return LanguageDic["Comm_Key4983"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4984
        {
            get { return LanguageDic["Comm_Key4984"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4985
        {
            get { return LanguageDic["Comm_Key4985"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4986
        {
            get { return LanguageDic["Comm_Key4986"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4987
        {
            // A wrong digit in the quoted string could still match a different, valid entry, for
            // example Comm_Key4978 typed instead of Comm_Key4987. Such a lookup would return
            // another message rather than fail.
            get { return LanguageDic["Comm_Key4987"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4988
        {
            get { return LanguageDic["Comm_Key4988"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4989
        {
            get { return LanguageDic["Comm_Key4989"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4990
        {
            get { return LanguageDic["Comm_Key4990"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4991
        {
            get { return LanguageDic["Comm_Key4991"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4992
        {
            get { return LanguageDic["Comm_Key4992"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4993
        {
            get { return LanguageDic["Comm_Key4993"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4994
        {
            // All the properties are static and read one shared dictionary, so every caller gets
            // the same entry for the same key.
            get { return LanguageDic["Comm_Key4994"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4995
        {
            get { return LanguageDic["Comm_Key4995"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4996
        {
            get { return LanguageDic["Comm_Key4996"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4997
        {
            get { return LanguageDic["Comm_Key4997"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4998
        {
            get { return LanguageDic["Comm_Key4998"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key4999
        {
            get { return LanguageDic["Comm_Key4999"]; }
        }

        /// <summary>
        /// 获取.
        /// </summary>
        public static ComponentResourceKey Comm_Key5000
        {
            // Comm_Key5000 closes the numbered run. From here on the strings are dotted and
            // namespace-qualified, so the rule that the name equals the string no longer applies.
            get { return LanguageDic["Comm_Key5000"]; }
        }

        #endregion

        #region DataBase.cs

        /// <summary>
        /// 获取DataBase类型未知.
        /// </summary>
        public static ComponentResourceKey DataBaseType_Unknown
        {
            // From here on the dictionary key differs from the property name. The key is a dotted,
            // namespace-qualified string, for example "Selnetix.DataBase.DataBaseType.Unknown" for
            // DataBaseType_Unknown, so renaming the property alone is harmless, but the string
            // must match the entry.
            get { return LanguageDic["Selnetix.DataBase.DataBaseType.Unknown"]; }
        }

        /// <summary>
        /// 获取DataBase类型SqlServer.
        /// </summary>
        public static ComponentResourceKey DataBaseType_SqlServer
        {
            // The DataBaseType group maps Unknown, SqlServer, Access and MySql, each to the string
            // Selnetix.DataBase.DataBaseType followed by that value name.
            get { return LanguageDic["Selnetix.DataBase.DataBaseType.SqlServer"]; }
        }

        /// <summary>
        /// 获取DataBase类型Access.
        /// </summary>
        public static ComponentResourceKey DataBaseType_Access
        {
            get { return LanguageDic["Selnetix.DataBase.DataBaseType.Access"]; }
        }

        /// <summary>
        /// 获取DataBase类型MySql.
        /// </summary>
        public static ComponentResourceKey DataBaseType_MySql
        {
            get { return LanguageDic["Selnetix.DataBase.DataBaseType.MySql"]; }
        }

        /// <summary>
        /// 获取SqlValidType类型windows身份验证.
        /// </summary>
        public static ComponentResourceKey SqlValidType_Window
        {
            // The SqlValidType entries use their own type segment under the same Selnetix.DataBase
            // prefix. The suffix Window is the same in the property name and in the string.
            get { return LanguageDic["Selnetix.DataBase.SqlValidType.Window"]; }
        }

        /// <summary>
        /// 获取SqlValidType类型SqlServer身份验证.
        /// </summary>
        public static ComponentResourceKey SqlValidType_SqlServer
        {
            // This key and DataBaseType_SqlServer both end in SqlServer, but their middle segments
            // differ. They therefore resolve to two separate entries and cannot be swapped.
            get { return LanguageDic["Selnetix.DataBase.SqlValidType.SqlServer"]; }
        }

        #endregion

        #region Search.cs

        /// <summary>
        /// 获取查询设备连接状态未知.
        /// </summary>
        public static ComponentResourceKey SearchDeviceState_Unknown
        {
            // The property prefix SearchDeviceState differs from the string segment
            // DeviceConnState. The string therefore cannot be built from the property name and
            // must be written out in full.
            get { return LanguageDic["Selnetix.Search.DeviceConnState.Unknown"]; }
        }

        /// <summary>
        /// 获取查询设备状态未加入.
        /// </summary>
        public static ComponentResourceKey SearchDeviceState_NoAdd
        {
            get { return LanguageDic["Selnetix.Search.DeviceConnState.NoAdd"]; }
        }

        /// <summary>
        /// 获取查询设备状态已加入.
        /// </summary>
        public static ComponentResourceKey SearchDeviceState_AlreadyAdd
        {
            get { return LanguageDic["Selnetix.Search.DeviceConnState.AlreadyAdd"]; }
        }

        /// <summary>
        /// 获取查询设备状态已连接.
        /// </summary>
        public static ComponentResourceKey SearchDeviceState_AlreadConnect
        {
            // The value name AlreadConnect is spelled the same in the property and in the string.
            // Because the lookup depends only on the string, changing that spelling means changing
            // the dictionary entry in exactly the same way.
            get { return LanguageDic["Selnetix.Search.DeviceConnState.AlreadConnect"]; }
        }

        /// <summary>
        /// 获取查询设备状态未连接.
        /// </summary>
        public static ComponentResourceKey SearchDeviceState_NoConnect
        {
            // NoConnect pairs with AlreadConnect, and NoAdd pairs with AlreadyAdd. Together with
            // Unknown, they make up the five device-search state entries.
            get { return LanguageDic["Selnetix.Search.DeviceConnState.NoConnect"]; }
        }

        #endregion

        #endregion
    }
}
