/*
 * Answers request 0x100A with every person in PersonnelTree, sent in replies of type 0x200A.
 * ProcessMessageBag turns each personnel node into a Personnel_SDK with its department and bound
 * card numbers, then cuts the list into chunks of MAX_COUNT. It hands those chunks to
 * CommFunction.AsynForeachList, together with a per-chunk send action and a closing action. Each
 * chunk reply carries a counter starting at 1 with the high bit set, and the closing action sends
 * an empty list as the end marker. A missing personnel node group gets ObjectNotFound, and an
 * exception while building the lists gets Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.DBManager;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.Config;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取全部人员信息（SDK）
    /// </summary>
    public class MsgHandler_100A : BaseMessageBagProcessor
    {
        /// <summary>
        /// 一次传50条数据
        /// </summary>
        public const int MAX_COUNT = 50;

        #region 消息处理器 信息
        /// <summary>
        /// 报文类型ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x100A;
            }
        }
        /// <summary>
        /// 消息名称说明
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2406);
            }
        }
        #endregion

        #region 消息处理主方法
        /// <summary>
        /// 消息数据处理主方法
        /// 允许重载扩展
        /// </summary>
        /// <param name="yktClientHandler">客户端业务处理器</param>
        /// <param name="communicator">客户端通讯对象</param>
        /// <param name="messageBag">接收到的报文</param>
        /// <param name="operatorLog">服务端日志事件</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            if (!SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Warn);
                return;
            }
            //增加返回报文类型ID
            int rndMsgId = 0x200A; //报文类型
            // Counter for chunk replies. It is incremented before each send, so the first chunk
            // carries 1.
            int orderNum = 0; //标识
            
            List<Personnel_SDK> Personnel_SDKList = new List<Personnel_SDK>();
            List<List<Personnel_SDK>> Per_SDKList = new List<List<Personnel_SDK>>();
            try
            {
                Dictionary<int, CustomControl.BaseViewNode> Personnels;
                // AllNodeDic is keyed by object type, and only the personnel group is used here.
                if (PersonnelTree.Single.AllNodeDic.TryGetValue(Selnetix.DataStructure.ObjectType.Personnel, out Personnels))
                {
                    foreach (var item in Personnels)
                    {
                         // Nodes whose ObjectInfo is not a Personnel are skipped.
                         Selnetix.DataStructure.Personnel personnel = item.Value.ObjectInfo as Selnetix.DataStructure.Personnel;
                         if (personnel != null)
                         {
                             List<string> cardList = new List<string>();
                             // Card numbers come from the cards bound to the person's ID; a null
                             // result leaves the list empty.
                             List<Card> cardInfo = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                             if (cardInfo != null)
                             {
                                 cardInfo.ForEach(c => { cardList.Add(c.CardNo); });
                             }
                             Personnel_SDK per = Personnel_SDK.Create(personnel);
                             // The department is taken from the name of the person's parent tree
                             // node.
                             per.Department = item.Value.Parent.NodeName;
                             per.CardNoList = cardList;
                             Personnel_SDKList.Add(per);
                         }
                    }
                    int takeCount = MAX_COUNT;
                    // Take grows by MAX_COUNT on each pass while Skip follows i, so each pass
                    // yields the next slice. With 120 people, Take(50).Skip(0) gives 0–49,
                    // Take(100).Skip(50) gives 50–99, and Take(150).Skip(100) gives 100–119.
                    for (int i = 0; i < Personnel_SDKList.Count; i = i + MAX_COUNT)
                    {
                        List<Personnel_SDK> tmpPerSDKList = new List<Personnel_SDK>();
                        tmpPerSDKList = Personnel_SDKList.Take(takeCount).Skip(i).ToList();
                        takeCount = takeCount + MAX_COUNT;
                        Per_SDKList.Add(tmpPerSDKList);
                    }
                    // Sends one chunk with orderNum ORed with 0x80000000, then calls nextAction so
                    // that AsynForeachList can move on to the next chunk.
                    Action<List<Personnel_SDK>, Action> asyndoAction = (perList, nextAction) =>
                    {
                        orderNum++;
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgId, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { perList },(int)(orderNum|0x80000000));
                        nextAction();
                    };

                    //当把所有的数据发送完毕以后，发送一个空消息
                    Action endAction = () => {
                        // The end reply carries an empty Personnel_SDK list and passes no counter
                        // argument, unlike the chunk replies.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgId, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { new List<Personnel_SDK>() });
                    };
                    CommFunction.AsynForeachList<List<Personnel_SDK>>(Per_SDKList, asyndoAction, endAction);
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgId, YKTResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog, new List<object> { }); 
                }
            }
            catch (Exception ex)
            {
                // The exception message is logged as a warning, and the client gets Exception with
                // an empty list.
                Log.WriteLog(string.Format("处理 SDK_0x0000000A 命令异常 原因：{0}", ex.Message), LogLevel.Warn);
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgId, YKTResultCode.Exception, messageBag.Head.OrderID, operatorLog, new List<object> { });
            }

        }
        #endregion
    }
}
