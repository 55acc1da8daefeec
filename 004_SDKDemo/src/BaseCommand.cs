/*
 * Defines the shared shape of every request command: a description, a command number, parameter
 * and result types, and an Invoke that builds and sends a message bag. TestParams and TestResult
 * create an instance of ParamType or ResultType with Activator on first read and keep it in the
 * backing field, so later reads return the same object.
 */
using System;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;

namespace SDKDemo
{
    public abstract class BaseCommand
    {
        /// <summary>
        /// 命令说明
        /// </summary>
        public abstract string CmdDescript { get; }

        /// <summary>
        /// 请求命令编号
        /// </summary>
        public abstract int CmdNum { get; }

        /// <summary>
        /// 获取请求参数类型
        /// </summary>
        protected abstract Type ParamType { get; }
        /// <summary>
        /// 获取结果参数类型
        /// </summary>
        protected abstract Type ResultType { get; }


        /// <summary>
        /// 调用请求
        /// </summary>
        /// <param name="sendCallbak">发送前的回调</param>
        /// <param name="resultAction">得到结果后的回调</param>
        public abstract void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects);


        private BaseNotifyPropertyChanged m_TestParams;
        /// <summary>
        /// 测试参数
        /// </summary>
        public BaseNotifyPropertyChanged TestParams
        {
            // If the created object is not a BaseNotifyPropertyChanged, the cast gives null, the
            // field stays null, and creation is tried again on the next read.
            get { return m_TestParams = m_TestParams ?? (Activator.CreateInstance(ParamType) as BaseNotifyPropertyChanged); }
        }
        private BaseNotifyPropertyChanged m_TestResult;
        /// <summary>
        /// 测试结果
        /// </summary>
        public BaseNotifyPropertyChanged TestResult
        {
            get { return m_TestResult = m_TestResult ?? (Activator.CreateInstance(ResultType) as BaseNotifyPropertyChanged); }
            // Assigning null here makes the next read create a fresh ResultType instance.
            set { m_TestResult = value; }
        }
    }
}
