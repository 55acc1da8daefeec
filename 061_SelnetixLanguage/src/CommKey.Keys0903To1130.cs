using System.Collections.Generic;
using System.Resources;
using System.Windows;

namespace Selnetix.Language
{
    /// <summary>
    /// 基础数据多语言资源唯一标识
    /// </summary>
    public static partial class CommKey
    {
        #region 条码打印纸设置
        /// <summary>
        /// 打印模式不适用
        /// </summary>
        public static ComponentResourceKey Comm_Key903 { get => LanguageDic["Comm_Key903"]; }
        /// <summary>
        /// 打印纸型不适用
        /// </summary>
        public static ComponentResourceKey Comm_Key904 { get => LanguageDic["Comm_Key904"]; }
        /// <summary>
        /// 标签高度不适用
        /// </summary>
        public static ComponentResourceKey Comm_Key905 { get => LanguageDic["Comm_Key905"]; }
        /// <summary>
        /// 标签宽度不适用
        /// </summary>
        public static ComponentResourceKey Comm_Key906 { get => LanguageDic["Comm_Key906"]; }
        /// <summary>
        /// 上边距不适用
        /// </summary>
        public static ComponentResourceKey Comm_Key907 { get => LanguageDic["Comm_Key907"]; }
        /// <summary>
        /// 左边距不适用
        /// </summary>
        public static ComponentResourceKey Comm_Key908 { get => LanguageDic["Comm_Key908"]; }
        #endregion

        #region 公共提示
        /// <summary>
        /// 标签大小仅支持大于0的正整数
        /// </summary>
        public static ComponentResourceKey Comm_Key909 { get => LanguageDic["Comm_Key909"]; }
        /// <summary>
        /// 左右边距仅支持大于或等于0的正整数
        /// </summary>
        public static ComponentResourceKey Comm_Key910 { get => LanguageDic["Comm_Key910"]; }
        /// <summary>
        /// 标签大小+边距之和不可超过纸张大小
        /// </summary>
        public static ComponentResourceKey Comm_Key911 { get => LanguageDic["Comm_Key911"]; }
        /// <summary>
        /// 请输入批次号长度最大为10,否则取前10个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key912 { get => LanguageDic["Comm_Key912"]; }
        /// <summary>
        /// 请输入物料编码长度最大为40,否则取前40个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key913 { get => LanguageDic["Comm_Key913"]; }
        /// <summary>
        /// 请输入内部编码长度最大为40,否则取前40个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key914 { get => LanguageDic["Comm_Key914"]; }
        /// <summary>
        /// 请输入物料名称长度最大30,否则取前30个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key915 { get => LanguageDic["Comm_Key915"]; }
        /// <summary>
        /// 请输入规格型号长度最大20,否则取前20个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key916 { get => LanguageDic["Comm_Key916"]; }
        /// <summary>
        /// 请输入包装标识长度最大10,否则取前10个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key917 { get => LanguageDic["Comm_Key917"]; }
        /// <summary>
        /// 请输入客户编码长度最大50,否则取前50个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key918 { get => LanguageDic["Comm_Key918"]; }
        /// <summary>
        /// 请输入简称长度最大10,否则取前10个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key919 { get => LanguageDic["Comm_Key919"]; }
        /// <summary>
        /// 请输入简称长度最大30,否则取前30个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key920 { get => LanguageDic["Comm_Key920"]; }
        /// <summary>
        /// 请输入类型长度最大10,否则取前10个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key921 { get => LanguageDic["Comm_Key921"]; }
        /// <summary>
        /// 请输入类型长度最大30,否则取前30个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key922 { get => LanguageDic["Comm_Key922"]; }
        /// <summary>
        /// 请输入品名长度最大30,否则取前30个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key923 { get => LanguageDic["Comm_Key923"]; }
        /// <summary>
        /// 请输入品名长度最大40,否则取前40个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key924 { get => LanguageDic["Comm_Key924"]; }
        /// <summary>
        /// 请输入工序长度最大30,否则取前30个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key925 { get => LanguageDic["Comm_Key925"]; }
        /// <summary>
        /// 请输入工序长度最大10,否则取前10个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key926 { get => LanguageDic["Comm_Key926"]; }
        /// <summary>
        /// 请输入产线长度最大10,否则取前10个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key927 { get => LanguageDic["Comm_Key927"]; }
        /// <summary>
        /// 请输入工序名称长度最大30,否则取前30个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key928 { get => LanguageDic["Comm_Key928"]; }
        /// <summary>
        /// 请输入产线名称长度最大30,否则取前30个字符
        /// </summary>
        public static ComponentResourceKey Comm_Key929 { get => LanguageDic["Comm_Key929"]; }
        #endregion

        #region 部组下拉框
        /// <summary>
        /// 请选择部组!
        /// </summary>
        public static ComponentResourceKey Comm_Key930 { get => LanguageDic["Comm_Key930"]; }
        /// <summary>
        /// 加载部组时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key931 { get => LanguageDic["Comm_Key931"]; }
        /// <summary>
        /// 加载部组时出现异常：未获取到框架服务的远程调用服务！
        /// </summary>
        public static ComponentResourceKey Comm_Key932 { get => LanguageDic["Comm_Key932"]; }
        /// <summary>
        /// 加载部组时出现异常：远程调用服务出错！
        /// </summary>
        public static ComponentResourceKey Comm_Key933 { get => LanguageDic["Comm_Key933"]; }
        /// <summary>
        /// 加载部组时出现异常：查询部组信息返回为空！</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key934 { get => LanguageDic["Comm_Key934"]; }
        #endregion

        #region DataGrid控件中用到的column类
        /// <summary>
        /// 开始日期不能为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key935 { get => LanguageDic["Comm_Key935"]; }
        /// <summary>
        /// 结束日期不能为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key936 { get => LanguageDic["Comm_Key936"]; }
        /// <summary>
        /// 开始日期[{0}]介于结束日期[{1}]之前,不满足条件!
        /// </summary>
        public static ComponentResourceKey Comm_Key937 { get => LanguageDic["Comm_Key937"]; }
        #endregion

        #region 工厂下拉框
        /// <summary>
        /// 请选择工厂!
        /// </summary>
        public static ComponentResourceKey Comm_Key938 { get => LanguageDic["Comm_Key938"]; }
        /// <summary>
        /// 加载工厂时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key939 { get => LanguageDic["Comm_Key939"]; }
        /// <summary>
        /// 加载工厂时出现异常：未获取到框架服务的相关远程调用服务！
        /// </summary>
        public static ComponentResourceKey Comm_Key940 { get => LanguageDic["Comm_Key940"]; }
        /// <summary>
        /// 加载工厂时出现异常：相关远程服务调用错误！
        /// </summary>
        public static ComponentResourceKey Comm_Key941 { get => LanguageDic["Comm_Key941"]; }
        /// <summary>
        /// 加载工厂时出现异常：查询工厂信息返回为空！</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key942 { get => LanguageDic["Comm_Key942"]; }
        #endregion

        #region 仓库下拉控件
        /// <summary>
        /// 请选择仓库!
        /// </summary>
        public static ComponentResourceKey Comm_Key943 { get => LanguageDic["Comm_Key943"]; }
        /// <summary>
        /// 加载仓库时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key944 { get => LanguageDic["Comm_Key944"]; }
        /// <summary>
        /// 加载仓库时出现异常：未获取到框架服务的相关远程调用服务!
        /// </summary>
        public static ComponentResourceKey Comm_Key945 { get => LanguageDic["Comm_Key945"]; }
        /// <summary>
        /// 加载仓库时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key946 { get => LanguageDic["Comm_Key946"]; }
        /// <summary>
        /// 加载仓库时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key947 { get => LanguageDic["Comm_Key947"]; }
        #endregion

        #region 单别下拉框
        /// <summary>
        /// 请选择单别!
        /// </summary>
        public static ComponentResourceKey Comm_Key948 { get => LanguageDic["Comm_Key948"]; }
        /// <summary>
        /// 加载单别信息时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key949 { get => LanguageDic["Comm_Key949"]; }
        /// <summary>
        /// 100001,加载单别信息时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key950 { get => LanguageDic["Comm_Key950"]; }
        /// <summary>
        /// 100002,加载单别信息时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key951 { get => LanguageDic["Comm_Key951"]; }
        /// <summary>
        /// 加载单别信息时出现异常：未获取单别信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key952 { get => LanguageDic["Comm_Key952"]; }
        #endregion

        #region 客户下拉控件
        /// <summary>
        /// 请选择客户!
        /// </summary>
        public static ComponentResourceKey Comm_Key953 { get => LanguageDic["Comm_Key953"]; }
        /// <summary>
        /// 加载客户时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key954 { get => LanguageDic["Comm_Key954"]; }
        /// <summary>
        /// 加载客户时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key955 { get => LanguageDic["Comm_Key955"]; }
        /// <summary>
        /// 加载客户时出现异常：未获取到客户信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key956 { get => LanguageDic["Comm_Key956"]; }
        #endregion

        #region 业务类型控件
        /// <summary>
        /// 请选择业务!
        /// </summary>
        public static ComponentResourceKey Comm_Key957 { get => LanguageDic["Comm_Key957"]; }
        /// <summary>
        /// 加载业务类型时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key958 { get => LanguageDic["Comm_Key958"]; }
        /// <summary>
        /// 加载业务类型时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key959 { get => LanguageDic["Comm_Key959"]; }
        /// <summary>
        /// 加载业务类型时出现异常：未获取到业务类型信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key960 { get => LanguageDic["Comm_Key960"]; }
        #endregion

        #region 供应商控件
        /// <summary>
        /// 请选择供应商!
        /// </summary>
        public static ComponentResourceKey Comm_Key961 { get => LanguageDic["Comm_Key961"]; }
        /// <summary>
        /// 加载供应商时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key962 { get => LanguageDic["Comm_Key962"]; }
        /// <summary>
        /// 加载供应商时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key963 { get => LanguageDic["Comm_Key963"]; }
        /// <summary>
        /// 加载供应商时出现异常：未获取到供应商信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key964 { get => LanguageDic["Comm_Key964"]; }
        #endregion

        #region 委外商控件
        /// <summary>
        /// 请选择委外商!
        /// </summary>
        public static ComponentResourceKey Comm_Key965 { get => LanguageDic["Comm_Key965"]; }
        /// <summary>
        /// 加载委外商时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key966 { get => LanguageDic["Comm_Key966"]; }
        /// <summary>
        /// 加载委外商时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key967 { get => LanguageDic["Comm_Key967"]; }
        /// <summary>
        /// 加载委外商时出现异常：未获取到委外商信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key968 { get => LanguageDic["Comm_Key968"]; }
        #endregion

        #region 登呈类型下拉控件
        /// <summary>
        /// 请选择登呈类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key969 { get => LanguageDic["Comm_Key969"]; }
        /// <summary>
        /// 加载登呈类型信息时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key970 { get => LanguageDic["Comm_Key970"]; }
        /// <summary>
        /// 加载登呈类型信息时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key971 { get => LanguageDic["Comm_Key971"]; }
        /// <summary>
        /// 加载登呈类型信息时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key972 { get => LanguageDic["Comm_Key972"]; }
        /// <summary>
        /// 加载登呈类型信息时出现异常：未获取到登呈类型信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key973 { get => LanguageDic["Comm_Key973"]; }
        #endregion

        #region 工单类型下拉控件
        /// <summary>
        /// 请选择工单类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key974 { get => LanguageDic["Comm_Key974"]; }
        /// <summary>
        /// 加载工单类型信息时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key975 { get => LanguageDic["Comm_Key975"]; }
        /// <summary>
        /// 加载工单类型信息时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key976 { get => LanguageDic["Comm_Key976"]; }
        /// <summary>
        /// 加载工单类型信息时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key977 { get => LanguageDic["Comm_Key977"]; }
        /// <summary>
        /// 加载工单类型信息时出现异常：未获取到工单类型信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key978 { get => LanguageDic["Comm_Key978"]; }
        #endregion

        #region 产线、线别下拉控件
        /// <summary>
        /// 请选择产线!
        /// </summary>
        public static ComponentResourceKey Comm_Key979 { get => LanguageDic["Comm_Key979"]; }
        /// <summary>
        /// 加载产线时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key980 { get => LanguageDic["Comm_Key980"]; }
        /// <summary>
        /// 加载产线时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key981 { get => LanguageDic["Comm_Key981"]; }
        /// <summary>
        /// 加载产线时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key982 { get => LanguageDic["Comm_Key982"]; }
        /// <summary>
        /// 加载产线时出现异常：未获取到产线信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key983 { get => LanguageDic["Comm_Key983"]; }
        #endregion

        #region 工位、工序下拉控件
        /// <summary>
        /// 请选择工序!
        /// </summary>
        public static ComponentResourceKey Comm_Key984 { get => LanguageDic["Comm_Key984"]; }
        /// <summary>
        /// 加载工序时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key985 { get => LanguageDic["Comm_Key985"]; }
        /// <summary>
        /// 加载工序时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key986 { get => LanguageDic["Comm_Key986"]; }
        /// <summary>
        /// 加载工序时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key987 { get => LanguageDic["Comm_Key987"]; }
        /// <summary>
        /// 加载工序时出现异常：未获取到工序信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key988 { get => LanguageDic["Comm_Key988"]; }
        #endregion

        #region 工作中心下拉框
        /// <summary>
        /// 请选择工作中心!
        /// </summary>
        public static ComponentResourceKey Comm_Key989 { get => LanguageDic["Comm_Key989"]; }
        /// <summary>
        /// 加载工作中心时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key990 { get => LanguageDic["Comm_Key990"]; }
        /// <summary>
        /// 加载工作中心时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key991 { get => LanguageDic["Comm_Key991"]; }
        /// <summary>
        /// 加载工作中心时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key992 { get => LanguageDic["Comm_Key992"]; }
        /// <summary>
        /// 加载工作中心时出现异常：未获取到工作中心信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key993 { get => LanguageDic["Comm_Key993"]; }
        #endregion

        #region 工作组与作业员控件
        #region 工作组
        /// <summary>
        /// 工作组界面加载时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key994 { get => LanguageDic["Comm_Key994"]; }
        #endregion

        #region 汇总界面
        /// <summary>
        /// 请选择工作组!
        /// </summary>
        public static ComponentResourceKey Comm_Key995 { get => LanguageDic["Comm_Key995"]; }
        /// <summary>
        /// 请选择作业员!
        /// </summary>
        public static ComponentResourceKey Comm_Key996 { get => LanguageDic["Comm_Key996"]; }
        /// <summary>
        /// 工作组与作业员界面加载时出现异常！
        /// </summary>
        public static ComponentResourceKey Comm_Key997 { get => LanguageDic["Comm_Key997"]; }
        #endregion
        #endregion

        #region 工站下拉控件
        /// <summary>
        /// 请选择工站!
        /// </summary>
        public static ComponentResourceKey Comm_Key998 { get => LanguageDic["Comm_Key998"]; }
        /// <summary>
        /// 加载工站时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key999 { get => LanguageDic["Comm_Key999"]; }
        /// <summary>
        /// 加载工站时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1000 { get => LanguageDic["Comm_Key1000"]; }
        /// <summary>
        /// 加载工站时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1001 { get => LanguageDic["Comm_Key1001"]; }
        /// <summary>
        /// 加载工站时出现异常：未获取到工站信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key1002 { get => LanguageDic["Comm_Key1002"]; }
        #endregion

        #region 工作站控件
        /// <summary>
        /// 请选择工作站!
        /// </summary>
        public static ComponentResourceKey Comm_Key1003 { get => LanguageDic["Comm_Key1003"]; }
        /// <summary>
        /// 加载工作站时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1004 { get => LanguageDic["Comm_Key1004"]; }
        /// <summary>
        /// 加载工作站时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1005 { get => LanguageDic["Comm_Key1005"]; }
        /// <summary>
        /// 加载工作站时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1006 { get => LanguageDic["Comm_Key1006"]; }
        /// <summary>
        /// 加载工作站时出现异常：未获取到工站信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key1007 { get => LanguageDic["Comm_Key1007"]; }
        #endregion

        #region 设备类型下拉控件
        /// <summary>
        /// 请选择设备类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key1008 { get => LanguageDic["Comm_Key1008"]; }
        /// <summary>
        /// 加载设备类型时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1009 { get => LanguageDic["Comm_Key1009"]; }
        /// <summary>
        /// 加载设备类型时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1010 { get => LanguageDic["Comm_Key1010"]; }
        /// <summary>
        /// 加载设备类型时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1011 { get => LanguageDic["Comm_Key1011"]; }
        /// <summary>
        /// 加载设备类型时出现异常：未获取到设备类型信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key1012 { get => LanguageDic["Comm_Key1012"]; }
        #endregion

        #region 设备编号下拉控件
        /// <summary>
        /// 请选择设备编号!
        /// </summary>
        public static ComponentResourceKey Comm_Key1013 { get => LanguageDic["Comm_Key1013"]; }
        /// <summary>
        /// 加载设备编号时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1014 { get => LanguageDic["Comm_Key1014"]; }
        /// <summary>
        /// 加载设备编号时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1015 { get => LanguageDic["Comm_Key1015"]; }
        /// <summary>
        /// 加载设备编号时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1016 { get => LanguageDic["Comm_Key1016"]; }
        /// <summary>
        /// 加载设备编号时出现异常：未获取到设备编号信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key1017 { get => LanguageDic["Comm_Key1017"]; }
        #endregion

        #region 容器控件
        /// <summary>
        /// 请选择容器!
        /// </summary>
        public static ComponentResourceKey Comm_Key1018 { get => LanguageDic["Comm_Key1018"]; }
        /// <summary>
        /// 加载容器时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1019 { get => LanguageDic["Comm_Key1019"]; }
        /// <summary>
        /// 加载容器时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1020 { get => LanguageDic["Comm_Key1020"]; }
        /// <summary>
        /// 加载容器时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1021 { get => LanguageDic["Comm_Key1021"]; }
        /// <summary>
        /// 加载容器时出现异常：未获取到容器信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key1022 { get => LanguageDic["Comm_Key1022"]; }
        #endregion

        #region 项目代号控件
        /// <summary>
        /// 请选择项目代号!
        /// </summary>
        public static ComponentResourceKey Comm_Key1023 { get => LanguageDic["Comm_Key1023"]; }
        /// <summary>
        /// 加载项目代号时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1024 { get => LanguageDic["Comm_Key1024"]; }
        /// <summary>
        /// 加载项目代号时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1025 { get => LanguageDic["Comm_Key1025"]; }
        /// <summary>
        /// 加载项目代号时出现异常：未获取到项目代号信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1026 { get => LanguageDic["Comm_Key1026"]; }
        #endregion

        #region 区域控件
        /// <summary>
        /// 请选择区域!
        /// </summary>
        public static ComponentResourceKey Comm_Key1027 { get => LanguageDic["Comm_Key1027"]; }
        /// <summary>
        /// 加载区域时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1028 { get => LanguageDic["Comm_Key1028"]; }
        /// <summary>
        /// 加载区域时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1029 { get => LanguageDic["Comm_Key1029"]; }
        /// <summary>
        /// 加载区域时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1030 { get => LanguageDic["Comm_Key1030"]; }
        /// <summary>
        /// 加载区域时出现异常：未获取到区域信息!</param>
        /// </summary>
        public static ComponentResourceKey Comm_Key1031 { get => LanguageDic["Comm_Key1031"]; }
        #endregion

        #region 移动类型控件
        /// <summary>
        /// 请选择移动类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key1032 { get => LanguageDic["Comm_Key1032"]; }
        /// <summary>
        /// 加载移动类型时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1033 { get => LanguageDic["Comm_Key1033"]; }
        /// <summary>
        /// 加载移动类型时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1034 { get => LanguageDic["Comm_Key1034"]; }
        /// <summary>
        /// 加载移动类型时出现异常：未获取到移动类型信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1035 { get => LanguageDic["Comm_Key1035"]; }
        #endregion

        #region 移动类型
        /// <summary>
        /// 移动类型为空！
        /// </summary>
        public static ComponentResourceKey Comm_Key1036 { get => LanguageDic["Comm_Key1036"]; }
        #endregion

        #region 生产退料类型控件
        /// <summary>
        /// 请选择生产退料类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key1037 { get => LanguageDic["Comm_Key1037"]; }
        /// <summary>
        /// 加载生产退料类型时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1038 { get => LanguageDic["Comm_Key1038"]; }
        /// <summary>
        /// 加载生产退料类型时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1039 { get => LanguageDic["Comm_Key1039"]; }
        /// <summary>
        /// 加载生产退料类型时出现异常：未获取到生产退料类型信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1040 { get => LanguageDic["Comm_Key1040"]; }
        #endregion

        #region 组织结构下拉控件
        /// <summary>
        /// 请选择组织结构!
        /// </summary>
        public static ComponentResourceKey Comm_Key1041 { get => LanguageDic["Comm_Key1041"]; }
        /// <summary>
        /// 加载组织结构时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1042 { get => LanguageDic["Comm_Key1042"]; }
        #endregion

        #region Warning Message Box
        /// <summary>
        /// ***错误提示:
        /// </summary>
        public static ComponentResourceKey Comm_Key1043 { get => LanguageDic["Comm_Key1043"]; }
        /// <summary>
        /// 远程调用服务返回为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1044 { get => LanguageDic["Comm_Key1044"]; }
        /// <summary>
        /// 获取远程调用信息时出现异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1045 { get => LanguageDic["Comm_Key1045"]; }
        /// <summary>
        /// 远程服务调用返回状态字符串格式错误!
        /// </summary>
        public static ComponentResourceKey Comm_Key1046 { get => LanguageDic["Comm_Key1046"]; }
        /// <summary>
        /// 远程调用服务状态码格式错误!
        /// </summary>
        public static ComponentResourceKey Comm_Key1047 { get => LanguageDic["Comm_Key1047"]; }
        /// <summary>
        /// 获取远程调用返回XML服务数据信息时出现异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1048 { get => LanguageDic["Comm_Key1048"]; }
        /// <summary>
        /// 获取远程调用服务返回XML数据源时出现异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1049 { get => LanguageDic["Comm_Key1049"]; }
        /// <summary>
        /// 获取远程调用服务返回XML数据类型代号时出现异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1050 { get => LanguageDic["Comm_Key1050"]; }
        /// <summary>
        /// 获取远程调用服务返回XML数据里的XML节点数据信息时出现异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1051 { get => LanguageDic["Comm_Key1051"]; }
        #endregion

        #region 单据变更类型控件
        /// <summary>
        /// 请选择单据变更类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key1052 { get => LanguageDic["Comm_Key1052"]; }
        /// <summary>
        /// 加载单据变更类型时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1053 { get => LanguageDic["Comm_Key1053"]; }
        /// <summary>
        /// 加载单据变更类型时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1054 { get => LanguageDic["Comm_Key1054"]; }
        /// <summary>
        /// 加载单据变更类型时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1055 { get => LanguageDic["Comm_Key1055"]; }
        /// <summary>
        /// 加载单据变更类型时出现异常：未获取到单据变更类型信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1056 { get => LanguageDic["Comm_Key1056"]; }
        #endregion

        #region 采购单单据状态
        /// <summary>
        /// 请选择采购单单据状态!
        /// </summary>
        public static ComponentResourceKey Comm_Key1057 { get => LanguageDic["Comm_Key1057"]; }
        /// <summary>
        /// 加载采购单单据状态时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1058 { get => LanguageDic["Comm_Key1058"]; }
        /// <summary>
        /// 加载采购单单据状态时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1059 { get => LanguageDic["Comm_Key1059"]; }
        /// <summary>
        /// 加载采购单单据状态时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1060 { get => LanguageDic["Comm_Key1060"]; }
        /// <summary>
        /// 加载采购单单据状态时出现异常：未获取到采购单单据状态信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1061 { get => LanguageDic["Comm_Key1061"]; }
        #endregion

        #region 仓库区域控件
        /// <summary>
        /// 请选择仓库区域!
        /// </summary>
        public static ComponentResourceKey Comm_Key1062 { get => LanguageDic["Comm_Key1062"]; }
        /// <summary>
        /// 加载仓库区域时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1063 { get => LanguageDic["Comm_Key1063"]; }
        /// <summary>
        /// 加载仓库区域时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1064 { get => LanguageDic["Comm_Key1064"]; }
        /// <summary>
        /// 加载仓库区域时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1065 { get => LanguageDic["Comm_Key1065"]; }
        /// <summary>
        /// 加载仓库区域时出现异常：未获取到仓库区域信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1066 { get => LanguageDic["Comm_Key1066"]; }
        #endregion

        #region 收货人下拉控件
        /// <summary>
        /// 请选择收货人!
        /// </summary>
        public static ComponentResourceKey Comm_Key1067 { get => LanguageDic["Comm_Key1067"]; }
        /// <summary>
        /// 加载收货人时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1068 { get => LanguageDic["Comm_Key1068"]; }
        /// <summary>
        /// 加载收货人时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1069 { get => LanguageDic["Comm_Key1069"]; }
        /// <summary>
        /// 加载收货人时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1070 { get => LanguageDic["Comm_Key1070"]; }
        /// <summary>
        /// 加载收货人时出现异常：未获取到收货人信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1071 { get => LanguageDic["Comm_Key1071"]; }
        #endregion
        #region 汇总界面
        /// <summary>
        /// 请选择收货人!
        /// </summary>
        public static ComponentResourceKey Comm_Key1072 { get => LanguageDic["Comm_Key1072"]; }
        /// <summary>
        /// 收货人界面加载时出现异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1073 { get => LanguageDic["Comm_Key1073"]; }
        #endregion

        #region 供应商汇总界面
        /// <summary>
        /// 请选择供应商!
        /// </summary>
        public static ComponentResourceKey Comm_Key1074 { get => LanguageDic["Comm_Key1074"]; }
        /// <summary>
        /// 供应商界面加载时出现异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1075 { get => LanguageDic["Comm_Key1075"]; }
        #endregion

        #region 汇总界面中检索所有模式
        /// <summary>
        /// 模式
        /// </summary>
        public static ComponentResourceKey Comm_Key1076 { get => LanguageDic["Comm_Key1076"]; }
        #endregion

        #region 汇总界面中检索所有界面类型
        /// <summary>
        /// 界面类型
        /// </summary>
        public static ComponentResourceKey Comm_Key1077 { get => LanguageDic["Comm_Key1077"]; }
        #endregion

        #region 汇总界面中检索所有传播代号
        /// <summary>
        /// 传播代号
        /// </summary>
        public static ComponentResourceKey Comm_Key1078 { get => LanguageDic["Comm_Key1078"]; }
        #endregion

        #region 规则处理各相关业务控件
        #region 规则类型
        /// <summary>
        /// 请选择规则类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key1079 { get => LanguageDic["Comm_Key1079"]; }
        /// <summary>
        /// 加载规则类型时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1080 { get => LanguageDic["Comm_Key1080"]; }
        /// <summary>
        /// 加载规则类型时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1081 { get => LanguageDic["Comm_Key1081"]; }
        /// <summary>
        /// 加载规则类型时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1082 { get => LanguageDic["Comm_Key1082"]; }
        /// <summary>
        /// 加载规则类型时出现异常：未获取到规则类型信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1083 { get => LanguageDic["Comm_Key1083"]; }
        #endregion

        #region 规则编码
        /// <summary>
        /// 请输入规则编码(Rule Code is Empty)!
        /// </summary>
        public static ComponentResourceKey Comm_Key1084 { get => LanguageDic["Comm_Key1084"]; }
        /// <summary>
        /// 加载规则编号及名称时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1085 { get => LanguageDic["Comm_Key1085"]; }
        /// <summary>
        /// 加载规则编号及名称时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1086 { get => LanguageDic["Comm_Key1086"]; }
        /// <summary>
        /// 加载规则编号及名称时出现异常：未获取到规则编号及名称信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1087 { get => LanguageDic["Comm_Key1087"]; }
        /// <summary>
        /// 加载规则编号及名称时出现异常：获取规则信息时异常!
        /// </summary>
        public static ComponentResourceKey Comm_Key1088 { get => LanguageDic["Comm_Key1088"]; }
        #endregion
        #endregion

        #region 生产订单下拉控件
        /// <summary>
        /// 请选择生产订单!
        /// </summary>
        public static ComponentResourceKey Comm_Key1089 { get => LanguageDic["Comm_Key1089"]; }
        /// <summary>
        /// 加载生产订单时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1090 { get => LanguageDic["Comm_Key1090"]; }
        /// <summary>
        /// 加载生产订单时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1091 { get => LanguageDic["Comm_Key1091"]; }
        /// <summary>
        /// 加载生产订单时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1092 { get => LanguageDic["Comm_Key1092"]; }
        /// <summary>
        /// 加载生产订单时出现异常：未获取到生产订单信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1093 { get => LanguageDic["Comm_Key1093"]; }
        #endregion

        #region 销售单作业类型下拉控件
        /// <summary>
        /// 请选择销售作业类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key1094 { get => LanguageDic["Comm_Key1094"]; }
        /// <summary>
        /// 加载销售作业类型时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1095 { get => LanguageDic["Comm_Key1095"]; }
        #endregion

        #region 销售单状态下拉控件
        /// <summary>
        /// 请选择销售单状态!
        /// </summary>
        public static ComponentResourceKey Comm_Key1096 { get => LanguageDic["Comm_Key1096"]; }
        /// <summary>
        /// 加载销售单状态时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1097 { get => LanguageDic["Comm_Key1097"]; }
        #endregion

        #region 重码类型
        /// <summary>
        /// 请选择重码类型!
        /// </summary>
        public static ComponentResourceKey Comm_Key1098 { get => LanguageDic["Comm_Key1098"]; }
        /// <summary>
        /// 加载重码类型时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1099 { get => LanguageDic["Comm_Key1099"]; }
        /// <summary>
        /// 加载重码类型时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1100 { get => LanguageDic["Comm_Key1100"]; }
        /// <summary>
        /// 加载重码类型时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1101 { get => LanguageDic["Comm_Key1101"]; }
        /// <summary>
        /// 加载重码类型时出现异常：未获取到重码类型信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1102 { get => LanguageDic["Comm_Key1102"]; }
        #endregion

        #region 计算方式
        /// <summary>
        /// 请选择计算方式!
        /// </summary>
        public static ComponentResourceKey Comm_Key1103 { get => LanguageDic["Comm_Key1103"]; }
        /// <summary>
        /// 加载计算方式时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1104 { get => LanguageDic["Comm_Key1104"]; }
        /// <summary>
        /// 加载计算方式时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1105 { get => LanguageDic["Comm_Key1105"]; }
        /// <summary>
        /// 加载计算方式时出现异常：未获取到计算方式信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1106 { get => LanguageDic["Comm_Key1106"]; }
        #endregion

        #region 客户与检索界面显示下拉框字段
        /// <summary>
        /// 显示字段:
        /// </summary>
        public static ComponentResourceKey Comm_Key1107 { get => LanguageDic["Comm_Key1107"]; }
        #endregion

        #region 部门下拉框
        /// <summary>
        /// 请选择部门!
        /// </summary>
        public static ComponentResourceKey Comm_Key1108 { get => LanguageDic["Comm_Key1108"]; }
        /// <summary>
        /// 加载部门时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1109 { get => LanguageDic["Comm_Key1109"]; }
        /// <summary>
        /// 加载部门时出现异常：远程调用服务返回为空！
        /// </summary>
        public static ComponentResourceKey Comm_Key1110 { get => LanguageDic["Comm_Key1110"]; }
        /// <summary>
        /// 加载部门时出现异常：返回信息为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1111 { get => LanguageDic["Comm_Key1111"]; }
        #endregion

        #region 料位控件
        /// <summary>
        /// 请选择料位!
        /// </summary>
        public static ComponentResourceKey Comm_Key1112 { get => LanguageDic["Comm_Key1112"]; }
        /// <summary>
        /// 加载料位时出现异常.
        /// </summary>
        public static ComponentResourceKey Comm_Key1113 { get => LanguageDic["Comm_Key1113"]; }
        /// <summary>
        /// 加载料位时出现异常：料位信息返回为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1114 { get => LanguageDic["Comm_Key1114"]; }
        #endregion

        #region 机型代码控件
        /// <summary>
        /// 请选择机型代码!
        /// </summary>
        public static ComponentResourceKey Comm_Key1115 { get => LanguageDic["Comm_Key1115"]; }
        /// <summary>
        /// 加载机型代码时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1116 { get => LanguageDic["Comm_Key1116"]; }
        /// <summary>
        /// 加载机型代码时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1117 { get => LanguageDic["Comm_Key1117"]; }
        /// <summary>
        /// 加载机型代码时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1118 { get => LanguageDic["Comm_Key1118"]; }
        /// <summary>
        /// 加载机型代码时出现异常：未获取到机型代码信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1119 { get => LanguageDic["Comm_Key1119"]; }
        #endregion

        #region 产品型号控件
        /// <summary>
        /// 请选择产品型号!
        /// </summary>
        public static ComponentResourceKey Comm_Key1120 { get => LanguageDic["Comm_Key1120"]; }
        /// <summary>
        /// 加载产品型号时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1121 { get => LanguageDic["Comm_Key1121"]; }
        /// <summary>
        /// 加载产品型号时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1122 { get => LanguageDic["Comm_Key1122"]; }
        /// <summary>
        /// 加载产品型号时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1123 { get => LanguageDic["Comm_Key1123"]; }
        /// <summary>
        /// 加载产品型号时出现异常：未获取到产品型号信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1124 { get => LanguageDic["Comm_Key1124"]; }
        #endregion

        #region 产品特征控件
        /// <summary>
        /// 请选择产品特征!
        /// </summary>
        public static ComponentResourceKey Comm_Key1125 { get => LanguageDic["Comm_Key1125"]; }
        /// <summary>
        /// 加载产品特征时出现异常：
        /// </summary>
        public static ComponentResourceKey Comm_Key1126 { get => LanguageDic["Comm_Key1126"]; }
        /// <summary>
        /// 加载产品特征时出现异常：获取框架服务的远程调用服务为空!
        /// </summary>
        public static ComponentResourceKey Comm_Key1127 { get => LanguageDic["Comm_Key1127"]; }
        /// <summary>
        /// 加载产品特征时出现异常：远程调用服务出错!
        /// </summary>
        public static ComponentResourceKey Comm_Key1128 { get => LanguageDic["Comm_Key1128"]; }
        /// <summary>
        /// 加载产品特征时出现异常：未获取到产品特征信息!
        /// </summary>
        public static ComponentResourceKey Comm_Key1129 { get => LanguageDic["Comm_Key1129"]; }
        #endregion

        #region 班别下拉框
        /// <summary>
        /// 请选择班别!
        /// </summary>
        public static ComponentResourceKey Comm_Key1130 { get => LanguageDic["Comm_Key1130"]; }
        #endregion
    }
}
