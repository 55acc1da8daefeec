/*
 * Fills the grid with controllers returned by command 0x002D rather than with rows from a table. A
 * refresh first drops the old cache and rows, then sends the request. The callback gives each
 * returned controller its search state and model remark before adding it to RecordList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.MelnoNex.Protocol;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using System.Data;

namespace Selnetix.YKT.Windows
{
    public class DeviceClientPagingDataGrid : BasePagingDataGrid
    {
        public DeviceClientPagingDataGrid()
        {
            
        }

        
        public override void OnFreshenClick()
        { 
            // Both collections are replaced before the request is sent, so the grid shows nothing
            // until the callback runs, and it stays empty on a failed or empty reply.
            this.CacheList = new List<BaseNotifyPropertyChanged>(); 
            this.RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();
            YKTCmdHelper.Cmd0x002D(new Action<YKTResultCode, List<BaseControllerParams>>((YKTResultCode resultCode, List<BaseControllerParams> devClientList) =>
            { 
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (devClientList != null && devClientList.Count > 0)
                    { 
                        foreach (BaseControllerParams dev in devClientList)
                        {
                            // State is recomputed from the device tree for each controller. The
                            // remark is copied only when the model is a key in DeviceInfoDic;
                            // otherwise Descript keeps the value it came with.
                            dev.State = DeviceTreeHelper.Single.GetSearchDevState(dev);

                            DeviceStruct devIns;
                            if (DeviceConfig.Single.DeviceInfoDic.TryGetValue(dev.Model, out devIns))
                            {
                                dev.Descript =devIns.Remark;
                            }
                            this.RecordList.Add(dev);
                        }
                    }
                }
                else
                {
                    // On failure only a log entry is written, no rows are added, and the caller is
                    // not told.
                    Log.WriteLog("获取等待连接的设备失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Error);
                }
            }));
        }
    }
}
