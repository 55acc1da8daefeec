using System;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 020: its device panels are WPF controls, which Mono cannot load. F390DoorControl.FillParams
    /// copies the door panel into the F390CommDoor and saves it with YKTCmdHelper.Cmd0x0005; this
    /// follows that door from there to a service listening on 127.0.0.1.
    /// </summary>
    public class MJDeviceManagerTests
    {
        [Fact]
        public void F390DoorParams_SavedWithCmd0x0005_ArriveInTheDoorTheServiceReads()
        {
            BaseObject.InstanceCreator.RegisterObjectType((int)ObjectType.F390CommDoor, typeof(F390CommDoor));
            var door = (F390CommDoor)BaseObject.Create(ObjectType.F390CommDoor);
            door.TimeIntervalList[2].Items[1].StartTime = new TimeSpan(8, 30, 0);
            door.TimeIntervalGroupList[1].SelectedTimeInterval2 = 7;
            door.OpenDoorAssemble[3] = 135;
            door.BellInfoList[23].Hour = 17;

            var request = ClientTests.RequestAtService(() => YKTCmdHelper.Cmd0x0005((o, code) => { }, door));
            Assert.Equal(YKTMessageID.YKT_0x00000005, request.Head.MsgID);
            var got = Assert.IsType<F390CommDoor>(request.MessageData[0]);
            Assert.Equal(new TimeSpan(8, 30, 0), got.TimeIntervalList[2].Items[1].StartTime);
            Assert.Equal(7, got.TimeIntervalGroupList[1].SelectedTimeInterval2);
            Assert.Equal(2, got.TimeIntervalGroupList[1].Index);
            Assert.Equal(135, got.OpenDoorAssemble[3]);
            Assert.Equal(17, got.BellInfoList[23].Hour);
        }
    }
}
