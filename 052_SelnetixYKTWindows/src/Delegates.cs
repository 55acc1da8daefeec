/*
 * Callback signatures for capture, real-time swipe state, page changes, card reading and linkage
 * setting. DeviceActualTimeStateHandlerV2 takes a whole list of SwingCardInfo, and
 * SetLinkageHandler reports its outcome through the YKTResultCode action it is given rather than
 * through a return value.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    public delegate void CaptureHandler(CaptureEventArgs e);

    public delegate void DeviceActualTimeStateHandler(SwingCardInfoEventArgs e);

    public delegate void DeviceActualTimeStateHandlerV2(List<SwingCardInfo> cardInfoList);

    public delegate void PageChangedHandler(PageChangedEventArgs e);

    public delegate void ReadCardHandler(ReadCardEventArgs e);

    public delegate void SetLinkageHandler(bool isAdd, BHCommDevice mainDev, IdentityGUID mainDoorIdentity, Dictionary<string, List<BHCommDoor>> doorDic, Action<YKTResultCode> resultAction);
}
