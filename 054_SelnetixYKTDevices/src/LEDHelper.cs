/*
 * Builds display programs for networked LED signs and sends them through one shared CLEDSender.
 * Each public send or control method first copies the target LED's connection settings into this
 * helper's properties with Init, turns them into a TSenderParam, and then either builds a root or
 * issues a single device command. A root holds one chapter, one full-screen region, and one leaf
 * of timed items per page. A swipe-driven overload shows entry or exit text and records the sign
 * with a timestamp; a 10-second timer later re-sends that sign's plain page content once its hold
 * time has passed, and also repeats the last counter screen.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.Mellatro.Struct;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.S7.Struct;
using LEDComm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;

#nullable disable
namespace Selnetix.YKT.Devices
{
  /// <summary>
  /// Single process-wide helper reached through Single. The connection properties are overwritten
  /// by every Init, so they describe whichever sign was last addressed.
  /// </summary>
  public class LEDHelper
  {
    /// <summary>
    /// Guards BrushCardEventDic, which is written by swipe sends and read or pruned by the timer
    /// handler on a thread-pool thread.
    /// </summary>
    private object eventLock = new object();
    /// <summary>
    /// Window message number handed to the sender in every TSenderParam, together with
    /// NOTIFY_EVENT.
    /// </summary>
    public const int WM_LED_NOTIFY = 1025;
    private static LEDHelper m_Single;
    /// <summary>
    /// Maps a sign's identity to the time of its latest swipe display and the LED settings needed
    /// to restore its normal pages.
    /// </summary>
    private Dictionary<IdentityGUID, Tuple<DateTime, LED>> BrushCardEventDic;
    private bool IsDisplayEvent;
    /// <summary>
    /// This field and the three after it hold the arguments of the last SendTextToCount call, so
    /// the timer can redraw the counter screen.
    /// </summary>
    private LED lastLED;
    private string lastCompyName = string.Empty;
    private string lastwarningStr = string.Empty;
    private List<int> lastCountList;
    private Timer m_keepAliveTime;

    public static LEDHelper Single
    {
      get
      {
        // Lazy creation: the sender and dictionary are assigned before the timer starts, so the
        // first Elapsed event already finds a dictionary.
        if (LEDHelper.m_Single == null)
        {
          LEDHelper.m_Single = new LEDHelper();
          LEDHelper.m_Single.LEDSender = new CLEDSender();
          LEDHelper.m_Single.BrushCardEventDic = new Dictionary<IdentityGUID, Tuple<DateTime, LED>>();
          LEDHelper.m_Single.StartKeepAliveTime();
          LEDHelper.m_Single.LEDSender.Do_LED_Startup();
        }
        return LEDHelper.m_Single;
      }
    }

    public CLEDSender LEDSender { get; private set; }

    public CommunicationType CommType { get; private set; }

    public int COM { get; private set; }

    public int ComSpeed { get; private set; }

    public int LocalPort { get; private set; }

    public string IP { get; set; }

    public int RmtPort { get; set; }

    public int TargetAddr { get; set; }

    /// <summary>
    /// Fixes the link to TCP with remote port 6666 and target address 0; only the local port and
    /// the IP come from the LED.
    /// </summary>
    public void Init(LED led)
    {
      this.CommType = CommunicationType.Tcp;
      this.COM = 1;
      this.ComSpeed = 0;
      this.LocalPort = led.Port;
      this.IP = led.IP;
      this.RmtPort = 6666;
      this.TargetAddr = 0;
    }

    /// <summary>
    /// Narrows each setting to ushort for the native parameter block; comPort is filled from
    /// LocalPort, not from COM.
    /// </summary>
    private void GetDeviceParam(ref TDeviceParam param)
    {
      param.devType = (ushort) this.CommType;
      param.comPort = (ushort) this.LocalPort;
      param.comSpeed = (ushort) this.ComSpeed;
      param.locPort = (ushort) this.LocalPort;
      param.rmtHost = this.IP;
      param.rmtPort = (ushort) this.RmtPort;
      param.dstAddr = (ushort) this.TargetAddr;
    }

    /// <summary>
    /// Sends every page of the LED as plain text, with row content taken verbatim. The timer also
    /// calls this overload, because a one-argument call prefers the candidate with no optional
    /// parameter filled in.
    /// </summary>
    public void SendText(LED led)
    {
      this.Init(led);
      TSenderParam tSenderParam = new TSenderParam();
      this.GetDeviceParam(ref tSenderParam.devParam);
      tSenderParam.notifyMode = this.LEDSender.NOTIFY_EVENT;
      tSenderParam.wmMessage = WM_LED_NOTIFY;
      // Each send starts a fresh root that plays in double-colour mode, followed by a 30000 ms
      // chapter and a region covering the full width and height.
      ushort root = (ushort) this.LEDSender.Do_MakeRoot(this.LEDSender.ROOT_PLAY, this.LEDSender.COLOR_MODE_DOUBLE, this.LEDSender.SURVIVE_ALWAYS);
      this.LEDSender.Do_AddChapter(root, 30000U, this.LEDSender.WAIT_CHILD);
      this.LEDSender.Do_AddRegion(root, 0, 0, led.Width, led.Height, 0);
      Size size;
      foreach (LEDPage page in led.PageList)
      {
        // A page's Second value becomes the leaf duration in milliseconds; for example, 5 gives
        // 5000.
        this.LEDSender.Do_AddLeaf(root, (uint) (page.Second * 1000), this.LEDSender.WAIT_CHILD);
        int topNum = 0;
        foreach (RowContent row in page.Rows)
        {
          size = CommHelper.Measure(row.Content, (double) row.FontSize, row.FontFamilyName);
          // Text wider than the screen, as measured with the row's font, gets out method 7 in
          // place of the row's own setting.
          int outMethod = size.Width > led.Width ? 7 : row.OutMethod;
          // The item box is the full screen width and FontSize + 5 high, and each item stays for
          // BrushCardEventSecond * 1000 ms.
          this.LEDSender.Do_AddTextEx(root, row.Left, row.Top + topNum, led.Width, (int) row.FontSize + 5, this.LEDSender.V_TRUE, 0, row.Content, row.FontFamilyName, (int) row.FontSize, ColorHelper.ToRgbV2(row.FontColor), (LEDFontWeight) row.FontWeight, this.LEDSender.V_FALSE, (LEDVertical) row.Vertical, (LEDAlignment) row.Alignment, 0, (InMethod) row.InMethod, (SpeedMode) row.InSpeed, (OutMethod) outMethod, (SpeedMode) row.OutSpeed, (StopMethod) row.StopMethod, (SpeedMode) row.StopSpeed, led.BrushCardEventSecond * 1000);
          // A row containing the marker gets a clock item drawn at the same position as its text.
          if (row.Content.Contains("#HMS#"))
            this.LEDSender.Do_AddDateTimeEx(root, row.Left, row.Top + topNum, led.Width, 19, this.LEDSender.V_TRUE, 0, (LEDVertical) 0, "宋体", 10, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, 0, 0, 0, 0, "#h:#n:#s");
          // Rows stack downward by FontSize + 5 + Top. With FontSize 12 and Top 2 on every row,
          // row one sits at y 2, topNum becomes 19, and row two sits at y 21.
          topNum += (int) row.FontSize + 5 + row.Top;
        }
      }
      this.LEDSender.Do_LED_SendToScreen(ref tSenderParam, (int) root);
    }

    /// <summary>
    /// Text is sent only in pieces that end at a '#'. For "AB#C", "AB" is added at the row's Left,
    /// and "C" is skipped. Content with no '#' adds no text item for that row.
    /// </summary>
    public void SendText(LED led, SwingCardInfo swingCardInfo = null)
    {
      this.Init(led);
      TSenderParam tSenderParam = new TSenderParam();
      this.GetDeviceParam(ref tSenderParam.devParam);
      tSenderParam.notifyMode = this.LEDSender.NOTIFY_EVENT;
      tSenderParam.wmMessage = WM_LED_NOTIFY;
      ushort root = (ushort) this.LEDSender.Do_MakeRoot(this.LEDSender.ROOT_PLAY, this.LEDSender.COLOR_MODE_DOUBLE, this.LEDSender.SURVIVE_ALWAYS);
      this.LEDSender.Do_AddChapter(root, 30000U, this.LEDSender.WAIT_CHILD);
      this.LEDSender.Do_AddRegion(root, 0, 0, led.Width, led.Height, 0);
      foreach (LEDPage page in led.PageList)
      {
        this.LEDSender.Do_AddLeaf(root, (uint) (page.Second * 1000), this.LEDSender.WAIT_CHILD);
        int topNum = 0;
        foreach (RowContent row in page.Rows)
        {
          RowContent reloadItem = row;
          Size size = CommHelper.Measure(reloadItem.Content, (double) reloadItem.FontSize, reloadItem.FontFamilyName);
          int outMethod = size.Width > led.Width ? 7 : reloadItem.OutMethod;
          int charsFromHash = 0;
          string tmpStr = string.Empty;
          // The lambda reads tmpStr and topNum at call time, so it captures the piece collected so
          // far and the current row offset.
          Action<int> action = (Action<int>) (left => this.LEDSender.Do_AddTextEx(root, left, reloadItem.Top + topNum, led.Width, (int) reloadItem.FontSize + 5, this.LEDSender.V_TRUE, 0, tmpStr, reloadItem.FontFamilyName, (int) reloadItem.FontSize, ColorHelper.ToRgbV2(reloadItem.FontColor), (LEDFontWeight) reloadItem.FontWeight, this.LEDSender.V_FALSE, (LEDVertical) reloadItem.Vertical, (LEDAlignment) reloadItem.Alignment, 0, (InMethod) reloadItem.InMethod, (SpeedMode) reloadItem.InSpeed, (OutMethod) outMethod, (SpeedMode) reloadItem.OutSpeed, (StopMethod) reloadItem.StopMethod, (SpeedMode) reloadItem.StopSpeed, led.BrushCardEventSecond * 1000));
          for (int index = 0; index < reloadItem.Content.Length; ++index)
          {
            // Once charsFromHash is non-zero, every remaining character takes this branch, so
            // nothing after the first '#' is collected.
            if (reloadItem.Content[index] == '#' || charsFromHash > 0)
            {
              ++charsFromHash;
              // Whitespace-only or empty pieces are dropped, so "##" and "  #" add nothing.
              if (string.IsNullOrWhiteSpace(tmpStr))
                continue;
              action(reloadItem.Left);
              tmpStr = string.Empty;
            }
            else
              tmpStr = tmpStr + reloadItem.Content[index];
          }
          topNum += (int) reloadItem.FontSize + 5 + reloadItem.Top;
        }
      }
      this.LEDSender.Do_LED_SendToScreen(ref tSenderParam, (int) root);
    }

    /// <summary>
    /// Swipe overload: rows flagged DisplayBrushCardEvent show one of the four supplied messages,
    /// picked by direction and by whether the door opened. Other rows, or any row when
    /// m_SwingCardInfo is null, show their own content.
    /// </summary>
    public void SendText(
      LED led,
      SwingCardInfo m_SwingCardInfo,
      string enterSuccessContent,
      string leaveSuccessContent,
      string enterFailedContent,
      string leaveFailedContent)
    {
      this.Init(led);
      TSenderParam tSenderParam = new TSenderParam();
      this.GetDeviceParam(ref tSenderParam.devParam);
      tSenderParam.notifyMode = this.LEDSender.NOTIFY_EVENT;
      tSenderParam.wmMessage = WM_LED_NOTIFY;
      ushort root = (ushort) this.LEDSender.Do_MakeRoot(this.LEDSender.ROOT_PLAY, this.LEDSender.COLOR_MODE_DOUBLE, this.LEDSender.SURVIVE_ALWAYS);
      this.LEDSender.Do_AddChapter(root, 30000U, this.LEDSender.WAIT_CHILD);
      this.LEDSender.Do_AddRegion(root, 0, 0, led.Width, led.Height, 0);
      foreach (LEDPage page in led.PageList)
      {
        this.LEDSender.Do_AddLeaf(root, (uint) (page.Second * 1000), this.LEDSender.WAIT_CHILD);
        int topNum = 0;
        foreach (RowContent row in page.Rows)
        {
          string str = string.Empty;
          if (row.DisplayBrushCardEvent && m_SwingCardInfo != null)
          {
            int accessSign = m_SwingCardInfo.AccessSign;
            // Adding or replacing the entry restarts the hold time, so the normal pages return
            // BrushCardEventSecond after the latest swipe on this sign.
            lock (this.eventLock)
            {
              if (this.BrushCardEventDic.ContainsKey(led.Identity))
                this.BrushCardEventDic[led.Identity] = new Tuple<DateTime, LED>(DateTime.Now, led);
              else
                this.BrushCardEventDic.Add(led.Identity, new Tuple<DateTime, LED>(DateTime.Now, led));
            }
            // CheckDoorOpen picks between the success and failure messages; an AccessSign that is
            // neither IN nor Out leaves the row text empty.
            if (!this.CheckDoorOpen(m_SwingCardInfo))
            {
              switch ((AccessSignType) accessSign)
              {
                case AccessSignType.IN:
                  str = enterFailedContent;
                  break;
                case AccessSignType.Out:
                  str = leaveFailedContent;
                  break;
              }
            }
            else
            {
              switch ((AccessSignType) accessSign)
              {
                case AccessSignType.IN:
                  str = enterSuccessContent;
                  break;
                case AccessSignType.Out:
                  str = leaveSuccessContent;
                  break;
              }
            }
          }
          else
            str = row.Content;
          // Measured on the chosen message, so a long swipe message scrolls out even when the
          // row's default content would fit.
          Size size = CommHelper.Measure(str, (double) row.FontSize, row.FontFamilyName);
          int outMethod = size.Width > led.Width ? 7 : row.OutMethod;
          this.LEDSender.Do_AddTextEx(root, row.Left, row.Top + topNum, led.Width, (int) row.FontSize + 5, this.LEDSender.V_TRUE, 0, str, row.FontFamilyName, (int) row.FontSize, ColorHelper.ToRgbV2(row.FontColor), (LEDFontWeight) row.FontWeight, this.LEDSender.V_FALSE, (LEDVertical) row.Vertical, (LEDAlignment) row.Alignment, 0, (InMethod) row.InMethod, (SpeedMode) row.InSpeed, (OutMethod) outMethod, (SpeedMode) row.OutSpeed, (StopMethod) row.StopMethod, (SpeedMode) row.StopSpeed, led.BrushCardEventSecond * 1000);
          topNum += (int) row.FontSize + 5 + row.Top;
        }
      }
      this.LEDSender.Do_LED_SendToScreen(ref tSenderParam, (int) root);
    }

    /// <summary>
    /// Draws the fixed counter layout: three tables from ini files under the app path at y 0, 19
    /// and 38; the name at (2,4); a clock at (67,3); the warning at y 23; and three counts at y 42
    /// and 61. countList must hold at least three entries, read by index 0, 1 and 2.
    /// </summary>
    public void SendTextToCount(
      string compyName,
      string warningStr,
      LED led,
      List<int> countList,
      SwingCardInfo swingCardInfo = null)
    {
      // Saved before sending so the timer can repeat this screen every 10 s, always with a null
      // swipe.
      this.lastCompyName = compyName;
      this.lastwarningStr = warningStr;
      this.lastLED = led;
      this.lastCountList = countList;
      this.Init(led);
      List<RowContent> rowContentList = new List<RowContent>();
      TSenderParam tSenderParam = new TSenderParam();
      this.GetDeviceParam(ref tSenderParam.devParam);
      tSenderParam.notifyMode = this.LEDSender.NOTIFY_EVENT;
      tSenderParam.wmMessage = WM_LED_NOTIFY;
      ushort root = (ushort) this.LEDSender.Do_MakeRoot(this.LEDSender.ROOT_PLAY, this.LEDSender.COLOR_MODE_DOUBLE, this.LEDSender.SURVIVE_ALWAYS);
      this.LEDSender.Do_AddChapter(root, 30000U, this.LEDSender.WAIT_CHILD);
      this.LEDSender.Do_AddRegion(root, 0, 0, led.Width, led.Height, 0);
      // A single 10000 ms leaf holds every item of this screen.
      this.LEDSender.Do_AddLeaf(root, 10000U, this.LEDSender.WAIT_CHILD);
      this.LEDSender.Do_AddTable(root, 0, 0, led.Width, led.Height, this.LEDSender.V_TRUE, Path.Combine(PathHelper.AppPath, "TableParamDemo1.ini"), string.Empty, (InMethod) 1, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, 3000);
      this.LEDSender.Do_AddTable(root, 0, 19, led.Width, led.Height, this.LEDSender.V_TRUE, Path.Combine(PathHelper.AppPath, "TableParamDemo2.ini"), string.Empty, (InMethod) 1, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, 3000);
      this.LEDSender.Do_AddTable(root, 0, 38, led.Width, led.Height, this.LEDSender.V_TRUE, Path.Combine(PathHelper.AppPath, "TableParamDemo3.ini"), string.Empty, (InMethod) 1, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, 3000);
      this.LEDSender.Do_AddTextEx(root, 2, 4, led.Width, 19, this.LEDSender.V_TRUE, 0, compyName, "宋体", 9, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, this.LEDSender.V_FALSE, (LEDVertical) 0, LEDAlignment.Left, 0, (InMethod) 1, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, led.BrushCardEventSecond * 1000);
      this.LEDSender.Do_AddDateTimeEx(root, 67, 3, led.Width, 19, this.LEDSender.V_TRUE, 0, (LEDVertical) 0, "宋体", 10, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, 0, 0, 0, 0, "#h:#n:#s");
      this.LEDSender.Do_AddTextEx(root, 0, 23, led.Width, 19, this.LEDSender.V_TRUE, 0, warningStr, "宋体", 9, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, this.LEDSender.V_FALSE, (LEDVertical) 0, LEDAlignment.Left, 0, (InMethod) 6, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, led.BrushCardEventSecond * 1000);
      this.LEDSender.Do_AddTextEx(root, 2, 42, led.Width, 19, this.LEDSender.V_TRUE, 0, string.Format("场内:{0}", (object) countList[0]), "宋体", 9, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, this.LEDSender.V_FALSE, (LEDVertical) 0, LEDAlignment.Left, 0, (InMethod) 1, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, led.BrushCardEventSecond * 1000);
      this.LEDSender.Do_AddTextEx(root, 66, 42, led.Width, 19, this.LEDSender.V_TRUE, 0, string.Format("进场:{0}", (object) countList[1]), "宋体", 9, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, this.LEDSender.V_FALSE, (LEDVertical) 0, LEDAlignment.Left, 0, (InMethod) 1, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, led.BrushCardEventSecond * 1000);
      this.LEDSender.Do_AddTextEx(root, 2, 61, led.Width, 19, this.LEDSender.V_TRUE, 0, string.Format("出场:{0}", (object) countList[2]), "宋体", 9, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, this.LEDSender.V_FALSE, (LEDVertical) 0, LEDAlignment.Left, 0, (InMethod) 1, (SpeedMode) 3, (OutMethod) 1, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, led.BrushCardEventSecond * 1000);
      // Only swipes reported by a device add the name and state line at y 80. Because the timer
      // redraws with null, this line is lost on the next refresh.
      if (swingCardInfo != null && swingCardInfo.MonitorType == MonitorType.Device)
      {
        string stateText = string.Empty;
        // The listed state codes show entered or exited text depending on AccessSign == 1, code 12
        // shows its own label, and any other code adds nothing.
        switch (swingCardInfo.State)
        {
          case 1:
          case 2:
          case 3:
          case 4:
          case 5:
          case 7:
          case 31:
          case 32:
          case 38:
          case 39:
          case 40:
          case 41:
          case 255:
            stateText = swingCardInfo.AccessSign == 1 ? "已入场" : "已出场";
            break;
          case 12:
            stateText = "非法卡";
            break;
        }
        if (!string.IsNullOrWhiteSpace(stateText))
        {
          // Falls back to the card number when the name is blank or "-".
          string text = string.IsNullOrWhiteSpace(swingCardInfo.Name) || swingCardInfo.Name == "-" ? swingCardInfo.CardNo : swingCardInfo.Name;
          // Both swipe items hold for a fixed 5000 ms, not the sign's BrushCardEventSecond.
          this.LEDSender.Do_AddTextEx(root, 2, 80, led.Width, 19, this.LEDSender.V_TRUE, 0, text, "宋体", 9, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, this.LEDSender.V_FALSE, (LEDVertical) 0, LEDAlignment.Left, 0, (InMethod) 1, (SpeedMode) 3, (OutMethod) 2, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, 5000);
          this.LEDSender.Do_AddTextEx(root, 66, 80, led.Width, 19, this.LEDSender.V_TRUE, 0, stateText, "宋体", 9, ColorHelper.ToRgbV2(16711680U), (LEDFontWeight) 0, this.LEDSender.V_FALSE, (LEDVertical) 0, LEDAlignment.Left, 0, (InMethod) 1, (SpeedMode) 3, (OutMethod) 2, (SpeedMode) 3, StopMethod.NoStop, (SpeedMode) 3, 5000);
        }
      }
      this.LEDSender.Do_LED_SendToScreen(ref tSenderParam, (int) root);
    }

    public void AdjustSystemTime(LED led)
    {
      this.Init(led);
      TSenderParam param = new TSenderParam();
      this.GetDeviceParam(ref param.devParam);
      param.notifyMode = this.LEDSender.NOTIFY_EVENT;
      param.wmMessage = WM_LED_NOTIFY;
      this.LEDSender.Do_LED_AdjustTime(ref param);
    }

    /// <summary>
    /// No Init here, so the query goes to the sign whose settings the last Init stored; before any
    /// Init the IP is null and the ports are 0.
    /// </summary>
    public int GetPowerState()
    {
      TSenderParam param = new TSenderParam();
      this.GetDeviceParam(ref param.devParam);
      param.notifyMode = this.LEDSender.NOTIFY_EVENT;
      param.wmMessage = WM_LED_NOTIFY;
      return this.LEDSender.Do_LED_GetPower(ref param);
    }

    public void SetPower(LED led)
    {
      this.Init(led);
      TSenderParam param = new TSenderParam();
      this.GetDeviceParam(ref param.devParam);
      param.notifyMode = this.LEDSender.NOTIFY_EVENT;
      param.wmMessage = WM_LED_NOTIFY;
      // PowerSwitch true is sent as 1 and false as 0.
      this.LEDSender.Do_LED_SetPower(ref param, led.PowerSwitch ? 1 : 0);
    }

    public void SetLighteness(LED led)
    {
      this.Init(led);
      TSenderParam param = new TSenderParam();
      this.GetDeviceParam(ref param.devParam);
      param.notifyMode = this.LEDSender.NOTIFY_EVENT;
      param.wmMessage = WM_LED_NOTIFY;
      this.LEDSender.Do_LED_SetBright(ref param, led.Lighteness);
    }

    /// <summary>
    /// True when the door's state code counts as a lawful entry or exit. An empty
    /// door GUID or an unlisted device type gives false.
    /// </summary>
    private bool CheckDoorOpen(SwingCardInfo m_SwingCardInfo)
    {
      if (m_SwingCardInfo.DoorGuid != IdentityGUID.Empty)
      {
        switch (m_SwingCardInfo.DoorGuid.TypeID)
        {
          case ObjectType.DK402Door:
            // The same integer State is cast to a different enum for each device type, so one
            // number can mean different states on different doors.
            switch ((Selnetix.Mellatro.Struct.StateType) m_SwingCardInfo.State)
            {
              case Selnetix.Mellatro.Struct.StateType.InMainUserToDoor:
              case Selnetix.Mellatro.Struct.StateType.InUserWriteCardToDoor:
              case Selnetix.Mellatro.Struct.StateType.InVisitorCardToDoor:
              case Selnetix.Mellatro.Struct.StateType.InTheDoorInTimeManagementCardManagement:
              case Selnetix.Mellatro.Struct.StateType.OutMainUserToDoor:
              case Selnetix.Mellatro.Struct.StateType.OutUserWriteCardToDoor:
              case Selnetix.Mellatro.Struct.StateType.OutVisitorCardToDoor:
              case Selnetix.Mellatro.Struct.StateType.OutTheDoorInTimeManagementCardManagement:
                return true;
              default:
                return false;
            }
          case ObjectType.S7Door:
            switch ((Selnetix.S7.Struct.StateType) m_SwingCardInfo.State)
            {
              case Selnetix.S7.Struct.StateType.InMainUserToDoor:
              case Selnetix.S7.Struct.StateType.InUserWriteCardToDoor:
              case Selnetix.S7.Struct.StateType.InNumOfTimeCardToDoor:
              case Selnetix.S7.Struct.StateType.InTheDoorInTimeManagementCardManagement:
              case Selnetix.S7.Struct.StateType.OutMainUserToDoor:
              case Selnetix.S7.Struct.StateType.OutUserWriteCardToDoor:
              case Selnetix.S7.Struct.StateType.OutNumOfTimeCardToDoor:
              case Selnetix.S7.Struct.StateType.OutTheDoorInTimeManagementCardManagement:
                return true;
              default:
                return false;
            }
          // For this device type, the card, password and first-card openings count as opened.
          case ObjectType.BHCommDoor:
            switch ((ReadCardRecordState) m_SwingCardInfo.State)
            {
              case ReadCardRecordState.ValidOpenDoor:
              case ReadCardRecordState.PwdOpenDoor:
              case ReadCardRecordState.CardAndPwd:
              case ReadCardRecordState.HandCardAndPwd:
              case ReadCardRecordState.FistCardOpenDoor:
                return true;
              default:
                return false;
            }
        }
      }
      return false;
    }

    /// <summary>
    /// The handler is attached only when the timer is first created, so calling this again restarts
    /// the 10 s interval without adding a second handler.
    /// </summary>
    public void StartKeepAliveTime()
    {
      if (this.m_keepAliveTime == null)
      {
        this.m_keepAliveTime = new Timer();
        this.m_keepAliveTime.Elapsed += new ElapsedEventHandler(this.m_KeepAlive_Elapsed);
      }
      this.m_keepAliveTime.Interval = 10000.0;
      this.m_keepAliveTime.Start();
    }

    /// <summary>
    /// Runs every 10 s. It restores expired swipe displays and then repeats the last counter
    /// screen. Any exception is logged and swallowed, so the timer keeps running.
    /// </summary>
    private void m_KeepAlive_Elapsed(object sender, ElapsedEventArgs e)
    {
      try
      {
        if (this.BrushCardEventDic.Count > 0)
        {
          // Iterates over a copy, so removing entries inside the loop does not break the
          // enumeration.
          Dictionary<IdentityGUID, Tuple<DateTime, LED>> dictionary = this.BrushCardEventDic.ToDictionary<KeyValuePair<IdentityGUID, Tuple<DateTime, LED>>, IdentityGUID, Tuple<DateTime, LED>>(c => c.Key, c => c.Value);
          foreach (KeyValuePair<IdentityGUID, Tuple<DateTime, LED>> pair in dictionary)
          {
            // Expiry example: a swipe at t = 0 s with BrushCardEventSecond 5 is due from t = 5 s.
            // Because ticks are 10 s apart, the restore can come up to about 10 s later than that.
            if (pair.Value.Item1.AddSeconds((double) pair.Value.Item2.BrushCardEventSecond) <= DateTime.Now)
            {
              lock (this.eventLock)
              {
                // Sending and removal happen under the same lock that swipe sends use to record
                // entries.
                this.SendText(pair.Value.Item2);
                this.BrushCardEventDic.Remove(pair.Key);
              }
            }
          }
        }
        // Until SendTextToCount has run once, there is no counter screen to repeat.
        if (this.lastLED == null)
          return;
        this.SendTextToCount(this.lastCompyName, this.lastwarningStr, this.lastLED, this.lastCountList, (SwingCardInfo) null);
      }
      catch (Exception ex)
      {
        Log.WriteLog("执行LED刷卡事件检查异常 原因：" + ex.Message, LogLevel.Error);
      }
    }
  }
}
