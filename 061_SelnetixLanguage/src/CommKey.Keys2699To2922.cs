/*
 * Gives code and markup one named static property for each text key in this range, and each
 * property returns the ComponentResourceKey that the shared LanguageDic holds under a string
 * literal equal to the property's name. The properties keep no state of their own. Every read goes
 * through LanguageDic, which this part of the class only reads and never writes. The compiler
 * checks the property names but not the literals inside the brackets, so each pair must be kept
 * identical by hand. The regions only fold the code in the editor and change nothing at run time.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        #region lib-log

        /// <summary>
        /// Every accessor below indexes LanguageDic by a string literal rather than holding its own
        /// key. A literal that is missing from LanguageDic throws KeyNotFoundException on first
        /// read, not at compile time. Each accessor must therefore stay spelled exactly like its
        /// dictionary entry, and each read returns the single instance stored there.
        /// </summary>
        public static ComponentResourceKey Comm_Key2699 => LanguageDic["Comm_Key2699"]; //错误

        #endregion
        #region lib-data

        /// <summary>
        /// From here on each accessor repeats its dictionary id letter for letter. Adding a text
        /// needs an accessor whose name is that id, as CommKey's static constructor adds one entry
        /// per key property under the property's name.
        /// </summary>
        public static ComponentResourceKey Comm_Key2700 => LanguageDic["Comm_Key2700"]; //数据验证失败：由DataValidationErrorinfo对象自说明何以致之。
        /// <summary>
        /// Like every accessor here, this is an expression-bodied getter, so nothing is cached in
        /// CommKey. Each read repeats the dictionary lookup and returns whatever LanguageDic holds
        /// under the literal at that moment.
        /// </summary>
        public static ComponentResourceKey Comm_Key2701 => LanguageDic["Comm_Key2701"]; //查询异常
        public static ComponentResourceKey Comm_Key2702 => LanguageDic["Comm_Key2702"]; //删除异常
        /// <summary>
        /// WPF compares a ComponentResourceKey by its TypeInTargetAssembly and ResourceId. A
        /// resource lookup made with the returned key therefore finds only a resource registered
        /// under an equal pair, not one registered under a similar-looking string.
        /// </summary>
        public static ComponentResourceKey Comm_Key2703 => LanguageDic["Comm_Key2703"]; //没有权限
        public static ComponentResourceKey Comm_Key2704 => LanguageDic["Comm_Key2704"]; //服务端异常
        public static ComponentResourceKey Comm_Key2705 => LanguageDic["Comm_Key2705"]; //已经查询所有数据
        public static ComponentResourceKey Comm_Key2706 => LanguageDic["Comm_Key2706"]; //没有数据
        /// <summary>
        /// The note beside this key shows one composite-format slot, {0}. If the stored text keeps
        /// that slot, whoever formats it must pass one argument to String.Format, and formatting it
        /// with no argument throws FormatException.
        /// </summary>
        public static ComponentResourceKey Comm_Key2707 => LanguageDic["Comm_Key2707"]; //此条数据已经被修改，详细信息：{0}
        public static ComponentResourceKey Comm_Key2708 => LanguageDic["Comm_Key2708"]; //异常
        public static ComponentResourceKey Comm_Key2709 => LanguageDic["Comm_Key2709"]; //网络连接异常或服务器处理异常,请稍后重试
        public static ComponentResourceKey Comm_Key2710 => LanguageDic["Comm_Key2710"]; //操作数据
        public static ComponentResourceKey Comm_Key2711 => LanguageDic["Comm_Key2711"]; //未获取到Session,请重新登录
        public static ComponentResourceKey Comm_Key2712 => LanguageDic["Comm_Key2712"]; //关闭配置文件
        public static ComponentResourceKey Comm_Key2713 => LanguageDic["Comm_Key2713"]; //机构已存在
        public static ComponentResourceKey Comm_Key2714 => LanguageDic["Comm_Key2714"]; //已存在
        public static ComponentResourceKey Comm_Key2715 => LanguageDic["Comm_Key2715"]; //修改异常
        /// <summary>
        /// This note also carries a single {0} slot, so the same one-argument rule applies when the
        /// text is formatted. The note for 2730 below follows the same pattern.
        /// </summary>
        public static ComponentResourceKey Comm_Key2716 => LanguageDic["Comm_Key2716"]; //操作失败，错误信息：{0}
        public static ComponentResourceKey Comm_Key2717 => LanguageDic["Comm_Key2717"]; //数据库操作异常
        public static ComponentResourceKey Comm_Key2718 => LanguageDic["Comm_Key2718"]; //操作异常
        public static ComponentResourceKey Comm_Key2719 => LanguageDic["Comm_Key2719"]; //菜单名称已存在
        /// <summary>
        /// Each accessor is public and static, so callers reach it as CommKey.Comm_Key2720 without
        /// an instance. Because CommKey is a static partial class, these members join the members
        /// of the class's other parts into one type at compile time.
        /// </summary>
        public static ComponentResourceKey Comm_Key2720 => LanguageDic["Comm_Key2720"]; //抛出异常
        public static ComponentResourceKey Comm_Key2721 => LanguageDic["Comm_Key2721"]; //角色名称已存在
        public static ComponentResourceKey Comm_Key2722 => LanguageDic["Comm_Key2722"]; //保存文件
        public static ComponentResourceKey Comm_Key2723 => LanguageDic["Comm_Key2723"]; //产品编号已存在
        public static ComponentResourceKey Comm_Key2724 => LanguageDic["Comm_Key2724"]; //用户名已存在
        public static ComponentResourceKey Comm_Key2725 => LanguageDic["Comm_Key2725"]; //主题修改成功
        public static ComponentResourceKey Comm_Key2726 => LanguageDic["Comm_Key2726"]; //文件路径非法
        public static ComponentResourceKey Comm_Key2727 => LanguageDic["Comm_Key2727"]; //新增异常
        /// <summary>
        /// No note gives the text for this key. Its wording, and any format slots it needs, can be
        /// learned only from the entry stored under this id.
        /// </summary>
        public static ComponentResourceKey Comm_Key2728 => LanguageDic["Comm_Key2728"];
        public static ComponentResourceKey Comm_Key2729 => LanguageDic["Comm_Key2729"]; //操作成功
        public static ComponentResourceKey Comm_Key2730 => LanguageDic["Comm_Key2730"]; //错误信息：{0}
        public static ComponentResourceKey Comm_Key2731 => LanguageDic["Comm_Key2731"]; //文件内容为空
        public static ComponentResourceKey Comm_Key2732 => LanguageDic["Comm_Key2732"]; //文件关闭
        public static ComponentResourceKey Comm_Key2733 => LanguageDic["Comm_Key2733"]; //文件内容过大
        /// <summary>
        /// Two accessors with the same literal would return the same stored key. The compiler
        /// rejects two properties with one name, but it does not catch two differently named
        /// properties whose literals coincide, so a copied line must have its literal changed as
        /// well.
        /// </summary>
        public static ComponentResourceKey Comm_Key2734 => LanguageDic["Comm_Key2734"]; //保存数据库
        /// <summary>
        /// In this note the {0} slot sits inside angle brackets, which are plain characters in a
        /// format string. Formatting with the single argument "p1" would produce &lt;p1&gt; at that
        /// spot, and only the braces consume an argument.
        /// </summary>
        public static ComponentResourceKey Comm_Key2735 => LanguageDic["Comm_Key2735"]; //文件正在被进程<{0}>使用
        public static ComponentResourceKey Comm_Key2736 => LanguageDic["Comm_Key2736"]; //以下输入错误
        public static ComponentResourceKey Comm_Key2737 => LanguageDic["Comm_Key2737"]; //更改主题
        public static ComponentResourceKey Comm_Key2738 => LanguageDic["Comm_Key2738"]; //数据库前缀
        /// <summary>
        /// The lib-data keys run without a gap from 2700 to 2741. A gap would break nothing at run
        /// time, because each accessor stands alone and looks up only its own literal.
        /// </summary>
        public static ComponentResourceKey Comm_Key2739 => LanguageDic["Comm_Key2739"]; //连接状态
        public static ComponentResourceKey Comm_Key2740 => LanguageDic["Comm_Key2740"]; //连接数据库
        public static ComponentResourceKey Comm_Key2741 => LanguageDic["Comm_Key2741"]; //主题样式

        #endregion
        #region lib-win

        /// <summary>
        /// Region names play no part in lookup. A key moved between regions keeps working as long
        /// as its property name and its literal still match.
        /// </summary>
        public static ComponentResourceKey Comm_Key2742 => LanguageDic["Comm_Key2742"]; //管理员登录
        public static ComponentResourceKey Comm_Key2743 => LanguageDic["Comm_Key2743"]; //用户与角色关系的创建与维护
        public static ComponentResourceKey Comm_Key2744 => LanguageDic["Comm_Key2744"]; //合并窗口
        public static ComponentResourceKey Comm_Key2745 => LanguageDic["Comm_Key2745"]; //窗体关闭
        /// <summary>
        /// This note has two slots, {0} and {1}, so formatting needs two arguments in that order.
        /// With the arguments "Price" and 2, "Price" fills {0} and 2 fills {1}. Passing only one
        /// argument throws FormatException.
        /// </summary>
        public static ComponentResourceKey Comm_Key2746 => LanguageDic["Comm_Key2746"]; //{0} 必须是一个超过 {1} 位有效数值。
        public static ComponentResourceKey Comm_Key2747 => LanguageDic["Comm_Key2747"]; //确定注销>
        public static ComponentResourceKey Comm_Key2748 => LanguageDic["Comm_Key2748"]; //加载系统
        public static ComponentResourceKey Comm_Key2749 => LanguageDic["Comm_Key2749"]; //修正字体
        public static ComponentResourceKey Comm_Key2750 => LanguageDic["Comm_Key2750"]; //产品资料
        /// <summary>
        /// If markup reads one of these properties through x:Static, the getter runs while the
        /// markup is loaded. Any exception from the lookup therefore surfaces during loading, not
        /// when the text is first shown.
        /// </summary>
        public static ComponentResourceKey Comm_Key2751 => LanguageDic["Comm_Key2751"]; //系统设置
        public static ComponentResourceKey Comm_Key2752 => LanguageDic["Comm_Key2752"]; //创建任务
        public static ComponentResourceKey Comm_Key2753 => LanguageDic["Comm_Key2753"]; //请选择一个应用程序
        public static ComponentResourceKey Comm_Key2754 => LanguageDic["Comm_Key2754"]; //程序板块配置
        public static ComponentResourceKey Comm_Key2755 => LanguageDic["Comm_Key2755"]; //库存管理
        public static ComponentResourceKey Comm_Key2756 => LanguageDic["Comm_Key2756"]; //连接服务器
        /// <summary>
        /// This note starts with a {0} slot before the message, as the notes for 2768, 2777, 2787
        /// and 2791 below do. Each of these takes one argument, placed ahead of the rule it
        /// reports.
        /// </summary>
        public static ComponentResourceKey Comm_Key2757 => LanguageDic["Comm_Key2757"]; //{0} 必须是一个有效的电子邮件地址。
        public static ComponentResourceKey Comm_Key2758 => LanguageDic["Comm_Key2758"]; //管理后台
        public static ComponentResourceKey Comm_Key2759 => LanguageDic["Comm_Key2759"]; //修改参数
        public static ComponentResourceKey Comm_Key2760 => LanguageDic["Comm_Key2760"]; //口区域
        public static ComponentResourceKey Comm_Key2761 => LanguageDic["Comm_Key2761"]; //角色与权限关系的创建与维护
        /// <summary>
        /// Another two-slot note. The arguments fill {0} and {1} by position, so their order at the
        /// call site decides where each value lands in the text.
        /// </summary>
        public static ComponentResourceKey Comm_Key2762 => LanguageDic["Comm_Key2762"]; //{0} 必须至少大于或等于 {1}。
        public static ComponentResourceKey Comm_Key2763 => LanguageDic["Comm_Key2763"]; //语言
        public static ComponentResourceKey Comm_Key2764 => LanguageDic["Comm_Key2764"]; //连接数据口
        public static ComponentResourceKey Comm_Key2765 => LanguageDic["Comm_Key2765"]; //数据库修改失败
        public static ComponentResourceKey Comm_Key2766 => LanguageDic["Comm_Key2766"]; //数据库名称
        public static ComponentResourceKey Comm_Key2767 => LanguageDic["Comm_Key2767"]; //新增
        public static ComponentResourceKey Comm_Key2768 => LanguageDic["Comm_Key2768"]; //{0} 必须是一个有效的日期值。
        /// <summary>
        /// Both slots here are numbers in the note. With the arguments 20 and 5, 20 fills {0} and 5
        /// fills {1}. Swapping the arguments swaps the numbers in the output, and nothing in this
        /// accessor or in String.Format detects it.
        /// </summary>
        public static ComponentResourceKey Comm_Key2769 => LanguageDic["Comm_Key2769"]; //每{0}页共{1}页
        public static ComponentResourceKey Comm_Key2770 => LanguageDic["Comm_Key2770"]; //在保存时发生异常
        public static ComponentResourceKey Comm_Key2771 => LanguageDic["Comm_Key2771"]; //数据保存失败
        public static ComponentResourceKey Comm_Key2772 => LanguageDic["Comm_Key2772"]; //数据库选择
        public static ComponentResourceKey Comm_Key2773 => LanguageDic["Comm_Key2773"]; //文件名称
        /// <summary>
        /// A long descriptive note has no bearing on the key. Only the literal inside the brackets
        /// reaches LanguageDic, so this accessor behaves exactly like the short ones.
        /// </summary>
        public static ComponentResourceKey Comm_Key2774 => LanguageDic["Comm_Key2774"]; //这里用于创建系统的数据库拦截器，拦截器的规则则通过在设置表中按设置功能的GUID主键中添加记录来设置
        public static ComponentResourceKey Comm_Key2775 => LanguageDic["Comm_Key2775"]; //口服务名
        public static ComponentResourceKey Comm_Key2776 => LanguageDic["Comm_Key2776"]; //远程呼叫服务配置窗体
        public static ComponentResourceKey Comm_Key2777 => LanguageDic["Comm_Key2777"]; //{0} 无效，它不在有效范围之内。
        public static ComponentResourceKey Comm_Key2778 => LanguageDic["Comm_Key2778"]; //出错
        /// <summary>
        /// The getter passes on whatever LanguageDic returns without checking it. A null stored
        /// under an id would reach the caller unchanged, and the failure would appear wherever that
        /// key is used, not here.
        /// </summary>
        public static ComponentResourceKey Comm_Key2779 => LanguageDic["Comm_Key2779"]; //保存设置
        public static ComponentResourceKey Comm_Key2780 => LanguageDic["Comm_Key2780"]; //保存数据
        public static ComponentResourceKey Comm_Key2781 => LanguageDic["Comm_Key2781"]; //保存任务设置
        public static ComponentResourceKey Comm_Key2782 => LanguageDic["Comm_Key2782"]; //删除数据
        public static ComponentResourceKey Comm_Key2783 => LanguageDic["Comm_Key2783"]; //系统功能拦截器
        public static ComponentResourceKey Comm_Key2784 => LanguageDic["Comm_Key2784"]; //口请联系主机管理员
        public static ComponentResourceKey Comm_Key2785 => LanguageDic["Comm_Key2785"]; //网关MD5
        public static ComponentResourceKey Comm_Key2786 => LanguageDic["Comm_Key2786"]; //系统操作日志
        public static ComponentResourceKey Comm_Key2787 => LanguageDic["Comm_Key2787"]; //{0}必须是一个定长字符串。
        public static ComponentResourceKey Comm_Key2788 => LanguageDic["Comm_Key2788"]; //数据库备份发生异常
        public static ComponentResourceKey Comm_Key2789 => LanguageDic["Comm_Key2789"]; //数据库备份
        public static ComponentResourceKey Comm_Key2790 => LanguageDic["Comm_Key2790"]; //项目名称
        public static ComponentResourceKey Comm_Key2791 => LanguageDic["Comm_Key2791"]; //{0} 必须是一个有效的信用卡号码。
        public static ComponentResourceKey Comm_Key2792 => LanguageDic["Comm_Key2792"]; //请对相应输入内容进行改正或补全！
        public static ComponentResourceKey Comm_Key2793 => LanguageDic["Comm_Key2793"]; //选取器
        public static ComponentResourceKey Comm_Key2794 => LanguageDic["Comm_Key2794"]; //XXXDEMO1
        public static ComponentResourceKey Comm_Key2795 => LanguageDic["Comm_Key2795"]; //现在时间是
        /// <summary>
        /// This note puts a {0} slot in front of its text, so formatting it takes one argument.
        /// </summary>
        public static ComponentResourceKey Comm_Key2796 => LanguageDic["Comm_Key2796"]; //{0} 流程名称已存在
        public static ComponentResourceKey Comm_Key2797 => LanguageDic["Comm_Key2797"]; //空白
        public static ComponentResourceKey Comm_Key2798 => LanguageDic["Comm_Key2798"]; //产品资料窗体
        public static ComponentResourceKey Comm_Key2799 => LanguageDic["Comm_Key2799"]; //提供这个选择程序板块的窗体
        public static ComponentResourceKey Comm_Key2800 => LanguageDic["Comm_Key2800"]; //获取公司彩铃配置
        public static ComponentResourceKey Comm_Key2801 => LanguageDic["Comm_Key2801"]; //问题是
        public static ComponentResourceKey Comm_Key2802 => LanguageDic["Comm_Key2802"]; //机构修改成功
        public static ComponentResourceKey Comm_Key2803 => LanguageDic["Comm_Key2803"]; //必填的
        public static ComponentResourceKey Comm_Key2804 => LanguageDic["Comm_Key2804"]; //是否确定注销
        public static ComponentResourceKey Comm_Key2805 => LanguageDic["Comm_Key2805"]; //程序板块选择窗体
        public static ComponentResourceKey Comm_Key2806 => LanguageDic["Comm_Key2806"]; //有用的IOC日志窗口
        public static ComponentResourceKey Comm_Key2807 => LanguageDic["Comm_Key2807"]; //提供给系统调试用的IOC日志
        public static ComponentResourceKey Comm_Key2808 => LanguageDic["Comm_Key2808"]; //远程呼叫服务
        /// <summary>
        /// The keys in this region run without a gap from 2742 through 2922. The number in each
        /// property name is the only thing tying an accessor to its entry, so renumbering a
        /// property without also changing its literal and its dictionary entry breaks the match.
        /// </summary>
        public static ComponentResourceKey Comm_Key2809 => LanguageDic["Comm_Key2809"]; //启动数据库备份
        public static ComponentResourceKey Comm_Key2810 => LanguageDic["Comm_Key2810"]; //执行成功  回执
        public static ComponentResourceKey Comm_Key2811 => LanguageDic["Comm_Key2811"]; //内容
        public static ComponentResourceKey Comm_Key2812 => LanguageDic["Comm_Key2812"]; //审批人
        public static ComponentResourceKey Comm_Key2813 => LanguageDic["Comm_Key2813"]; //内部通知
        public static ComponentResourceKey Comm_Key2814 => LanguageDic["Comm_Key2814"]; //协办人
        public static ComponentResourceKey Comm_Key2815 => LanguageDic["Comm_Key2815"]; //抄送给
        public static ComponentResourceKey Comm_Key2816 => LanguageDic["Comm_Key2816"]; //审批意见
        public static ComponentResourceKey Comm_Key2817 => LanguageDic["Comm_Key2817"]; //撤销任务
        public static ComponentResourceKey Comm_Key2818 => LanguageDic["Comm_Key2818"]; //发布时间
        public static ComponentResourceKey Comm_Key2819 => LanguageDic["Comm_Key2819"]; //转交意见
        public static ComponentResourceKey Comm_Key2820 => LanguageDic["Comm_Key2820"]; //流转审批人
        public static ComponentResourceKey Comm_Key2821 => LanguageDic["Comm_Key2821"]; //不可流转提交时提示文本
        public static ComponentResourceKey Comm_Key2822 => LanguageDic["Comm_Key2822"]; //查看
        /// <summary>
        /// The leading "2." in this note, like "1." and "3." in the notes for 2885 and 2892, is
        /// part of the note's text only. The key ids continue in their plain running sequence
        /// regardless.
        /// </summary>
        public static ComponentResourceKey Comm_Key2823 => LanguageDic["Comm_Key2823"]; //2.发起人

        /// <summary>
        /// The blank line above is only layout. The ids continue from 2823 to 2824 with no key
        /// skipped.
        /// </summary>
        public static ComponentResourceKey Comm_Key2824 => LanguageDic["Comm_Key2824"]; //流转节点设置
        public static ComponentResourceKey Comm_Key2825 => LanguageDic["Comm_Key2825"]; //咨询小结
        public static ComponentResourceKey Comm_Key2826 => LanguageDic["Comm_Key2826"]; //流程图
        public static ComponentResourceKey Comm_Key2827 => LanguageDic["Comm_Key2827"]; //终止任务
        public static ComponentResourceKey Comm_Key2828 => LanguageDic["Comm_Key2828"]; //咨询师
        public static ComponentResourceKey Comm_Key2829 => LanguageDic["Comm_Key2829"]; //查看状态
        public static ComponentResourceKey Comm_Key2830 => LanguageDic["Comm_Key2830"]; //分派对象
        public static ComponentResourceKey Comm_Key2831 => LanguageDic["Comm_Key2831"]; //办理时间限制
        public static ComponentResourceKey Comm_Key2832 => LanguageDic["Comm_Key2832"]; //解除挂起
        public static ComponentResourceKey Comm_Key2833 => LanguageDic["Comm_Key2833"]; //提醒时间
        public static ComponentResourceKey Comm_Key2834 => LanguageDic["Comm_Key2834"]; //选择审批意见完成
        public static ComponentResourceKey Comm_Key2835 => LanguageDic["Comm_Key2835"]; //文号
        public static ComponentResourceKey Comm_Key2836 => LanguageDic["Comm_Key2836"]; //询问回执
        public static ComponentResourceKey Comm_Key2837 => LanguageDic["Comm_Key2837"]; //委派任务
        /// <summary>
        /// Declaration order carries no meaning. The accessors are independent, and moving one
        /// inside the class changes neither its name nor its literal, so lookups are unaffected.
        /// </summary>
        public static ComponentResourceKey Comm_Key2838 => LanguageDic["Comm_Key2838"]; //待办
        public static ComponentResourceKey Comm_Key2839 => LanguageDic["Comm_Key2839"]; //再上报
        public static ComponentResourceKey Comm_Key2840 => LanguageDic["Comm_Key2840"]; //管理员
        public static ComponentResourceKey Comm_Key2841 => LanguageDic["Comm_Key2841"]; //咨询师小组
        public static ComponentResourceKey Comm_Key2842 => LanguageDic["Comm_Key2842"]; //上报市教委
        public static ComponentResourceKey Comm_Key2843 => LanguageDic["Comm_Key2843"]; //撤销原因
        public static ComponentResourceKey Comm_Key2844 => LanguageDic["Comm_Key2844"]; //流程测试
        public static ComponentResourceKey Comm_Key2845 => LanguageDic["Comm_Key2845"]; //时间限制
        public static ComponentResourceKey Comm_Key2846 => LanguageDic["Comm_Key2846"]; //再转交咨询师
        public static ComponentResourceKey Comm_Key2847 => LanguageDic["Comm_Key2847"]; //咨询小组
        public static ComponentResourceKey Comm_Key2848 => LanguageDic["Comm_Key2848"]; //上报班主任
        public static ComponentResourceKey Comm_Key2849 => LanguageDic["Comm_Key2849"]; //分派状态
        public static ComponentResourceKey Comm_Key2850 => LanguageDic["Comm_Key2850"]; //要求完成时间
        public static ComponentResourceKey Comm_Key2851 => LanguageDic["Comm_Key2851"]; //分派意见
        public static ComponentResourceKey Comm_Key2852 => LanguageDic["Comm_Key2852"]; //我的任务
        public static ComponentResourceKey Comm_Key2853 => LanguageDic["Comm_Key2853"]; //部门领导
        public static ComponentResourceKey Comm_Key2854 => LanguageDic["Comm_Key2854"]; //分派状态查看
        public static ComponentResourceKey Comm_Key2855 => LanguageDic["Comm_Key2855"]; //下发文件
        public static ComponentResourceKey Comm_Key2856 => LanguageDic["Comm_Key2856"]; //查看子任务
        public static ComponentResourceKey Comm_Key2857 => LanguageDic["Comm_Key2857"]; //咨询师主管
        /// <summary>
        /// The square brackets in the notes for 2859 and 2860 are plain characters. Unlike braces,
        /// they do not make a format slot, so those texts take no argument.
        /// </summary>
        public static ComponentResourceKey Comm_Key2858 => LanguageDic["Comm_Key2858"]; //查看任务
        public static ComponentResourceKey Comm_Key2859 => LanguageDic["Comm_Key2859"]; //任务动作[撤销]完成
        public static ComponentResourceKey Comm_Key2860 => LanguageDic["Comm_Key2860"]; //任务动作[申请合并]完成
        public static ComponentResourceKey Comm_Key2861 => LanguageDic["Comm_Key2861"]; //执行
        public static ComponentResourceKey Comm_Key2862 => LanguageDic["Comm_Key2862"]; //转交
        public static ComponentResourceKey Comm_Key2863 => LanguageDic["Comm_Key2863"]; //状态
        public static ComponentResourceKey Comm_Key2864 => LanguageDic["Comm_Key2864"]; //校长批
        public static ComponentResourceKey Comm_Key2865 => LanguageDic["Comm_Key2865"]; //数据录入
        public static ComponentResourceKey Comm_Key2866 => LanguageDic["Comm_Key2866"]; //备注
        public static ComponentResourceKey Comm_Key2867 => LanguageDic["Comm_Key2867"]; //申请合并者
        public static ComponentResourceKey Comm_Key2868 => LanguageDic["Comm_Key2868"]; //上报办公室
        public static ComponentResourceKey Comm_Key2869 => LanguageDic["Comm_Key2869"]; //上报
        public static ComponentResourceKey Comm_Key2870 => LanguageDic["Comm_Key2870"]; //问题来源
        public static ComponentResourceKey Comm_Key2871 => LanguageDic["Comm_Key2871"]; //退回原流程节点
        public static ComponentResourceKey Comm_Key2872 => LanguageDic["Comm_Key2872"]; //流程名称
        public static ComponentResourceKey Comm_Key2873 => LanguageDic["Comm_Key2873"]; //应用设计
        public static ComponentResourceKey Comm_Key2874 => LanguageDic["Comm_Key2874"]; //申请合并
        public static ComponentResourceKey Comm_Key2875 => LanguageDic["Comm_Key2875"]; //签收任务
        public static ComponentResourceKey Comm_Key2876 => LanguageDic["Comm_Key2876"]; //查询
        public static ComponentResourceKey Comm_Key2877 => LanguageDic["Comm_Key2877"]; //办公室处理
        public static ComponentResourceKey Comm_Key2878 => LanguageDic["Comm_Key2878"]; //审批通过
        public static ComponentResourceKey Comm_Key2879 => LanguageDic["Comm_Key2879"]; //非待办退回类型
        /// <summary>
        /// The trailing colon in this note and in the note for 2884 belongs to the note's text. The
        /// accessor returns only the key, and whatever text is stored for it is shown as stored.
        /// </summary>
        public static ComponentResourceKey Comm_Key2880 => LanguageDic["Comm_Key2880"]; //请选择:
        public static ComponentResourceKey Comm_Key2881 => LanguageDic["Comm_Key2881"]; //流程状态
        public static ComponentResourceKey Comm_Key2882 => LanguageDic["Comm_Key2882"]; //修改
        public static ComponentResourceKey Comm_Key2883 => LanguageDic["Comm_Key2883"]; //解决办法
        public static ComponentResourceKey Comm_Key2884 => LanguageDic["Comm_Key2884"]; //请选择问题来源:
        public static ComponentResourceKey Comm_Key2885 => LanguageDic["Comm_Key2885"]; //1.现象：

        public static ComponentResourceKey Comm_Key2886 => LanguageDic["Comm_Key2886"]; //转交任务
        public static ComponentResourceKey Comm_Key2887 => LanguageDic["Comm_Key2887"]; //终止端口
        public static ComponentResourceKey Comm_Key2888 => LanguageDic["Comm_Key2888"]; //已办
        public static ComponentResourceKey Comm_Key2889 => LanguageDic["Comm_Key2889"]; //分派任务
        public static ComponentResourceKey Comm_Key2890 => LanguageDic["Comm_Key2890"]; //问题描述
        public static ComponentResourceKey Comm_Key2891 => LanguageDic["Comm_Key2891"]; //终止流程
        public static ComponentResourceKey Comm_Key2892 => LanguageDic["Comm_Key2892"]; //3.解决办法：
        public static ComponentResourceKey Comm_Key2893 => LanguageDic["Comm_Key2893"]; //发布
        public static ComponentResourceKey Comm_Key2894 => LanguageDic["Comm_Key2894"]; //分派状态修改完成
        public static ComponentResourceKey Comm_Key2895 => LanguageDic["Comm_Key2895"]; //流程变更
        public static ComponentResourceKey Comm_Key2896 => LanguageDic["Comm_Key2896"]; //再转交小组
        public static ComponentResourceKey Comm_Key2897 => LanguageDic["Comm_Key2897"]; //监察办
        public static ComponentResourceKey Comm_Key2898 => LanguageDic["Comm_Key2898"]; //退回列表，退回至其他流程
        public static ComponentResourceKey Comm_Key2899 => LanguageDic["Comm_Key2899"]; //设置合并
        public static ComponentResourceKey Comm_Key2900 => LanguageDic["Comm_Key2900"]; //收文号
        public static ComponentResourceKey Comm_Key2901 => LanguageDic["Comm_Key2901"]; //已办工作
        public static ComponentResourceKey Comm_Key2902 => LanguageDic["Comm_Key2902"]; //查看报告
        public static ComponentResourceKey Comm_Key2903 => LanguageDic["Comm_Key2903"]; //发文时间
        public static ComponentResourceKey Comm_Key2904 => LanguageDic["Comm_Key2904"]; //同意
        public static ComponentResourceKey Comm_Key2905 => LanguageDic["Comm_Key2905"]; //附件下载
        public static ComponentResourceKey Comm_Key2906 => LanguageDic["Comm_Key2906"]; //与表单表达式不匹配
        /// <summary>
        /// Each call to one of these getters costs one indexer lookup. Code that reads the same key
        /// many times in a loop can hold the returned key in a local, provided LanguageDic is not
        /// changed between the reads.
        /// </summary>
        public static ComponentResourceKey Comm_Key2907 => LanguageDic["Comm_Key2907"]; //协办任务
        public static ComponentResourceKey Comm_Key2908 => LanguageDic["Comm_Key2908"]; //交办其他小组
        public static ComponentResourceKey Comm_Key2909 => LanguageDic["Comm_Key2909"]; //完成状态计算
        public static ComponentResourceKey Comm_Key2910 => LanguageDic["Comm_Key2910"]; //的办公室
        public static ComponentResourceKey Comm_Key2911 => LanguageDic["Comm_Key2911"]; //终止任务端口
        public static ComponentResourceKey Comm_Key2912 => LanguageDic["Comm_Key2912"]; //校办公会接收
        public static ComponentResourceKey Comm_Key2913 => LanguageDic["Comm_Key2913"]; //任务
        public static ComponentResourceKey Comm_Key2914 => LanguageDic["Comm_Key2914"]; //任务标题
        public static ComponentResourceKey Comm_Key2915 => LanguageDic["Comm_Key2915"]; //任务完成
        /// <summary>
        /// No note states the text for this key. The entry stored under this id is the only record
        /// of its wording and of any format slots it needs.
        /// </summary>
        public static ComponentResourceKey Comm_Key2916 => LanguageDic["Comm_Key2916"];
        public static ComponentResourceKey Comm_Key2917 => LanguageDic["Comm_Key2917"]; //发文标题
        public static ComponentResourceKey Comm_Key2918 => LanguageDic["Comm_Key2918"]; //任务完成时节点列表例外
        public static ComponentResourceKey Comm_Key2919 => LanguageDic["Comm_Key2919"]; //入住队列表无记录。
        /// <summary>
        /// This key also has no note, so the same rule holds: check the stored entry before
        /// formatting or displaying its text.
        /// </summary>
        public static ComponentResourceKey Comm_Key2920 => LanguageDic["Comm_Key2920"];
        public static ComponentResourceKey Comm_Key2921 => LanguageDic["Comm_Key2921"]; //不同意
        /// <summary>
        /// This is the last key in this part. A new key added after it needs a property named with
        /// the next id, a literal spelled the same, and an entry under that id in LanguageDic,
        /// because the indexer can return only what LanguageDic holds.
        /// </summary>
        public static ComponentResourceKey Comm_Key2922 => LanguageDic["Comm_Key2922"]; //回退
        #endregion
    }
}
