/*
 * Grants and removes access for people and cards on F390 communication devices that are
 * MJNetDevice nodes, and reports each outcome through callbacks. Batch work runs through
 * CommFunction.AsynForeachList: each step moves on by calling its next action, so device commands
 * go out one at a time and a final callback marks the end. Authorize builds a device personnel
 * record for each person and door from F390AuthorizeParamsInfo and sends it to the door's device.
 * The swipe-card FastAuthorize makes sure a card and a bound person exist, creating placeholders
 * when needed, then passes a card authorization to the dictionary overload of Authorize.
 * RemoveAuthorize groups records by device IP and sends one delete command per person, and
 * CurrentNode supplies door and device identities to CreateAuthorizeRecord.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.FC8800.Protocol;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// F399授权类
    /// </summary>
    public class F390Authorize : BaseAuthorize
    {
        /// <summary>
        /// Both callback fields are static, so every instance of this class shares them.
        /// </summary>
        private static Action<IdentityGUID> s7cashsuccessAction;
        private static Action<YKTResultCode> s7cashfailAction;
        public F390Authorize() { }

        /// <summary>
        /// The stored node is what CreateAuthorizeRecord later reads to fill in the door and device
        /// identities.
        /// </summary>
        public F390Authorize(BaseViewNode currentNode)
        {
            CurrentNode = currentNode;
        }

        /// <summary>
        /// 该授权类父控件所支持的类型
        /// </summary>
        public override DataStructure.ObjectType DeviceType { get { return ObjectType.F390CommDevice; } }

        /// <summary>
        /// 该授权类所针对的门的类型
        /// </summary>
        public override DataStructure.ObjectType DoorType { get { return ObjectType.F390CommDoor; } }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="node"></param>
        /// <param name="resultAction"></param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction)
        {
            // Only stores the node as CurrentNode. CreateAuthorizeRecord reads it when it fills in
            // door and device identities.
            CurrentNode = node;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="node"></param>
        /// <param name="resultAction"></param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, bool> resultAction)
        {
            // Same as the other overload: the node becomes CurrentNode for CreateAuthorizeRecord.
            CurrentNode = node;
        }

        /// <summary>
        /// Builds exactly one CardAuthorize that links the person to the door and its device.
        /// Authorize depends on this single element when it reads index 0 of the returned list.
        /// </summary>
        public override List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, IStructSerializable paramsInfo)
        {
            CardAuthorize item = new CardAuthorize();
            item.PersonnelName = personnel.Name;
            item.DeviceGuid = doorRecord.DeviceGuid;
            item.DoorGuid = doorRecord.DoorGuid;
            item.PersonnelID = personnel.ID;
            item.Name = personnel.Name;
            // Each authorization gets its own copy of the parameters, so later changes to the
            // shared paramsInfo do not reach records that were already built.
            F390AuthorizeParamsInfo tmpParamsInfo = F390AuthorizeParamsInfo.Copy(paramsInfo as F390AuthorizeParamsInfo);
            item.AuthorizeParams = tmpParamsInfo;
            return new List<CardAuthorize>() { item };
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="resultAction"></param>
        public override void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            Dictionary<string, List<CardAuthorize>> result = new Dictionary<string, List<CardAuthorize>>();
            F390AuthorizeParamsInfo tmpInfo = paramsInfo as F390AuthorizeParamsInfo;
            // Walks every person, and for each person every door, one at a time. A door only moves
            // on through nextAction2, and a person only moves on through nextAction once that
            // person's door loop completes. For example, two people and three doors produce at
            // most six per-door results and then one closing call.
            CommFunction.AsynForeachList<Personnel>(personnelList, (item, nextAction) =>
            {
                CommFunction.AsynForeachList<DoorInfoRecord>(doorInfoList, (door, nextAction2) =>
                {
                    // When IsStop is set, the step returns without calling nextAction2.
                    if (IsStop) { return; }
                    BaseViewNode deviceInfo = DeviceTreeHelper.Single.GetNode(door.DeviceGuid);
                    // A door whose device node is missing, or is not an MJNetDevice, is skipped
                    // and the inner loop moves on to the next door.
                    if (deviceInfo != null
                        && deviceInfo.ObjectInfo != null
                        && deviceInfo.ObjectInfo is MJNetDevice)
                    {
                        DevToPersonnelRecord devPerdParam = null;

                        List<CardAuthorize> m_AuthorizeInfoList;
                        // The device-side personnel record is derived from the Personnel object.
                        // The feature, validity and weekly slots below overwrite its defaults.
                        devPerdParam = MachinePersonnelRecord.Create(item, true).Create(false);
                        m_AuthorizeInfoList = CreateCardAuthorize(door, item, paramsInfo);
                        // FeatureType is stored as a number in the parameters and cast to the
                        // protocol enum. The same cast value is passed to the device command
                        // below.
                        devPerdParam.Feature = (FeatureType)tmpInfo.FeatureType;
                        // When validity is off, both StartTime and EndTime are set to
                        // DateTime.MinValue instead of the chosen dates.
                        if (tmpInfo.UseValidity)
                        {
                            devPerdParam.StartTime = tmpInfo.StartTime;
                            devPerdParam.EndTime = tmpInfo.EndTime;
                        }
                        else
                        {
                            devPerdParam.StartTime = DateTime.MinValue;
                            devPerdParam.EndTime = DateTime.MinValue;
                        }
                        if (tmpInfo.UseTimeInterval)
                        {
                            // Slot 0 takes Week7 and slots 1 to 6 take Week1 to Week6. For
                            // example, Week7=4, Week1=2 gives a buffer that starts 4, 2, and so
                            // on. Each value is cast to byte, so only its low 8 bits are kept.
                            devPerdParam.WeekPassTimeBuffer[0] = (byte)tmpInfo.Week7;
                            devPerdParam.WeekPassTimeBuffer[1] = (byte)tmpInfo.Week1;
                            devPerdParam.WeekPassTimeBuffer[2] = (byte)tmpInfo.Week2;
                            devPerdParam.WeekPassTimeBuffer[3] = (byte)tmpInfo.Week3;
                            devPerdParam.WeekPassTimeBuffer[4] = (byte)tmpInfo.Week4;
                            devPerdParam.WeekPassTimeBuffer[5] = (byte)tmpInfo.Week5;
                            devPerdParam.WeekPassTimeBuffer[6] = (byte)tmpInfo.Week6;
                        }
                        else
                        {
                            // When weekly intervals are off, all seven slots get 1.
                            devPerdParam.WeekPassTimeBuffer[0] = 1;
                            devPerdParam.WeekPassTimeBuffer[1] = 1;
                            devPerdParam.WeekPassTimeBuffer[2] = 1;
                            devPerdParam.WeekPassTimeBuffer[3] = 1;
                            devPerdParam.WeekPassTimeBuffer[4] = 1;
                            devPerdParam.WeekPassTimeBuffer[5] = 1;
                            devPerdParam.WeekPassTimeBuffer[6] = 1;
                        }
                        // Sends the record to the device at the door's IP together with the single
                        // CardAuthorize. The next door starts only after this command's callback
                        // runs.
                        YKTCmdHelper.Cmd0xF3900019V2((deviceInfo.ObjectInfo as MJNetDevice).IP, devPerdParam, (FeatureType)tmpInfo.FeatureType, m_AuthorizeInfoList[0], (machinePerID, resultCode) =>
                        {
                            AuthorizeResultRecord authorizeResult = CreateResultRecord(resultCode, m_AuthorizeInfoList[0]);
                            // Each door's outcome is reported at once with isFinished false. The
                            // caller gets one record per door that was actually sent.
                            resultAction(new List<AuthorizeResultRecord>() { authorizeResult }, false);
                            nextAction2();
                        });
                    }
                    else
                    {
                        nextAction2();
                    }
                },
                () =>
                {
                    nextAction();
                });

            }, () =>
            {
                // The closing call passes null with isFinished true. Callers must tell it apart
                // from the per-door calls by the flag.
                resultAction(null, true);
            });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList"></param>
        /// <param name="resultAction"></param>
        public override void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Collects one result code per card number across the whole batch and hands it over in
            // a single callback at the end.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            CommFunction.AsynForeachList<AuthorizeRecord>(authorizeList,
              (record, nextAction) =>
              {
                  // Each record is handled by the single-record overload. The next record starts
                  // only from inside its callback.
                  FastAuthorize(record, (resultCardNo, resultCode) =>
                  {
                      // The first result for a card number wins, and blank or whitespace card
                      // numbers are dropped. For example, results for card A, card A again and ""
                      // leave one entry: A with its first code.
                      if (!resultDic.ContainsKey(resultCardNo))
                      {
                          if (!string.IsNullOrWhiteSpace(resultCardNo))
                          {
                              resultDic.Add(resultCardNo, resultCode);
                          }
                      }
                      nextAction();
                  });
              }, () =>
              {
                  resultAction(resultDic);
              });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList"></param>
        /// <param name="resultAction"></param>
        public override void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Works the same way as the AuthorizeRecord batch: records run one at a time, the
            // first result per non-blank card number is kept, and the dictionary is delivered once
            // at the end.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            CommFunction.AsynForeachList<SwingCardRecord>(authorizeList,
              (record, nextAction) =>
              {
                  FastAuthorize(record, (resultCardNo, resultCode) =>
                  {
                      if (!resultDic.ContainsKey(resultCardNo))
                      {
                          if (!string.IsNullOrWhiteSpace(resultCardNo))
                          {
                              resultDic.Add(resultCardNo, resultCode);
                          }
                      }
                      nextAction();
                  });
              }, () =>
              {
                  resultAction(resultDic);
              });
        }

        /// <summary>
        /// 授权（扫码授权）
        /// </summary>
        /// <param name="record"></param>
        /// <param name="resultAction"></param>
        public override void FastAuthorize(SwingCardRecord record, Action<string, YKTResultCode> resultAction)
        {
            // A missing record or device is answered right away with an empty card number and
            // ParamsError.
            if (record != null && record.MJDevice != null)
            {
                // The card is looked up by number to choose between two paths: reusing a known
                // card, or creating the card first.
                BaseViewNode tmpCard = CardHelper.Single.GetCardInfo(record.CardNo);
                string cardNo = record.CardNo;
                // Rolls back an object created in this flow by sending Cmd0x0004 with its
                // identity. A failure here is only logged; the caller's result already comes from
                // the step that failed.
                Action<IdentityGUID> deleteAction = (identity) =>
                {
                    YKTCmdHelper.Cmd0x0004((resultCode5) =>
                    {
                        if (resultCode5.IsError())
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    }, identity);
                };
                // Final step shared by every path. It receives a card and a person that are
                // already bound and turns them into one CardAuthorize for the swiped door. Its
                // result reaches resultAction through the Authorize callback.
                Action<Card, Personnel> authorize = (newCardInfo, newPersonnel) =>
                {
                    //创建卡授权信息对象
                    Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                    S7AuthorizeParamsInfo paramsInfo = new S7AuthorizeParamsInfo();
                    paramsInfo.AuthorizeType = 0x31;
                    paramsInfo.PermissionLimit = 0x00;
                    paramsInfo.HolidayLimit = 0x31;
                    // Validity is fixed at 30 years from the moment of the swipe. The other
                    // parameter values are fixed constants.
                    paramsInfo.ValidityTime = DateTime.Now.AddYears(30);

                    //查询授权.
                    string strCmdText = string.Format("select ID from CardAuthorize where DoorID = {0} and DoorTypeID={1} and CardID={2}",
                        record.DoorGuid.ID, (int)record.DoorGuid.TypeID, newCardInfo.ID);
                    // Cmd0x0008 runs the query and returns a DataTable. A matching row means this
                    // card already has an authorization for this door and door type.
                    YKTCmdHelper.Cmd0x0008((dataTable) =>
                    {
                        CardAuthorize tmpInfo = new CardAuthorize();
                        tmpInfo.AuthorizeParams = paramsInfo;
                        tmpInfo.PersonnelName = newPersonnel.Name;
                        tmpInfo.DeviceGuid = record.DeviceGuid;
                        tmpInfo.DoorGuid = record.DoorGuid;
                        tmpInfo.PersonnelID = newPersonnel.ID;
                        tmpInfo.CardID = newCardInfo.ID;
                        tmpInfo.CardNo = newCardInfo.CardNo;
                        tmpInfo.Name = newPersonnel.Name;
                        // With an existing row, its first column becomes the CardAuthorize ID, so
                        // the existing entry is reused instead of a new one being added.
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            tmpInfo.ID = dataTable.Rows[0][0].GetData<int>();
                            // The authorization dictionary is keyed by device IP. The callback
                            // receives the card number.
                            cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>());
                            cardAuthorizeDic[(record.MJDevice as MJNetDevice).IP].Add(tmpInfo);
                            // Only a non-empty result list is forwarded, and only the first
                            // record's code is passed on, reported against the swiped card number.
                            this.Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                            {
                                if (rsultRecordList.Count > 0)
                                {
                                    resultAction(cardNo, rsultRecordList[0].ResultCode);
                                }
                            });
                        }
                        else
                        {
                            // No existing row: the ID keeps its default value, and the same
                            // device-IP dictionary is sent through Authorize.
                            cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>());
                            cardAuthorizeDic[(record.MJDevice as MJNetDevice).IP].Add(tmpInfo);
                            this.Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                            {
                                if (rsultRecordList.Count > 0)
                                {
                                    resultAction(cardNo, rsultRecordList[0].ResultCode);
                                }
                            });
                        }
                    }, strCmdText);
                };
                // Known card path. Authorization happens directly when a person is already bound
                // to the card; otherwise a placeholder person is created and bound first.
                if (tmpCard != null)
                {
                    // The bound person is found by the card's stored card number, not by a
                    // personnel ID.
                    BaseViewNode tmpPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel((tmpCard.ObjectInfo as Card).CardNo);
                    if (tmpPersonnel != null)
                    {
                        authorize(tmpCard.ObjectInfo as Card, tmpPersonnel.ObjectInfo as Personnel);
                    }
                    else
                    {
                        Card existCardInfo = tmpCard.ObjectInfo as Card;
                        Personnel newPersonnelInfo = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        // The placeholder name is a localized prefix followed by the swiped card
                        // number. The placeholder gets a 200x200 default head image from the image
                        // resources.
                        newPersonnelInfo.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        newPersonnelInfo.HeadPortraitBuff = Selnetix.Comm.Helper.ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                        // The person is created with a default IdentityGUID. Binding the card
                        // happens only after creation reports OK.
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnelInfo, (resultCode2, newPersonnel) =>
                        {
                            if (resultCode2.IsOK())
                            {
                                PersonnelTreeHelper.Single.BindingCardInfo(existCardInfo, newPersonnel.ID, (resultCode3) =>
                                {
                                    if (resultCode3.IsOK())
                                    {
                                        authorize(existCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        // Binding failed, so the person just created is removed.
                                        // The existing card is kept, and the bind error is
                                        // returned.
                                        deleteAction(newPersonnel.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(cardNo, resultCode3);
                                    }
                                });
                            }
                            else
                            {
                                // When the placeholder person cannot be created, the card is
                                // marked unbound with CardState 1 and saved. The caller is told
                                // about the failure right away, without waiting for the save.
                                existCardInfo.PersonnelID = 0;
                                existCardInfo.CardState = 1;
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                {
                                    if (resultCode6.IsError()) { Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode6)), LogLevel.Error); }
                                }, existCardInfo);
                                resultAction(cardNo, resultCode2);
                            }
                        }, default(IdentityGUID), true);
                    }
                }
                else
                {
                    // Unknown card path. A card object is created from the swipe record before any
                    // person work starts.
                    CardHelper.Single.CreateCardObject(record, (resultCode, newCardInfo) =>
                    {
                        if (resultCode.IsOK())
                        {
                            {
                                Personnel newPersonnelInfo = BaseObject.Create(ObjectType.Personnel) as Personnel;
                                newPersonnelInfo.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                                newPersonnelInfo.Nationality = 8;
                                newPersonnelInfo.HeadPortraitBuff = Selnetix.Comm.Helper.ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                                // A person whose name matches the placeholder name is reused. If
                                // this card number was swiped before, the same placeholder is
                                // bound instead of a second one being created.
                                var perNode = PersonnelTreeHelper.Single.GetNode(newPersonnelInfo.Name);
                                if (perNode == null)
                                {
                                    PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnelInfo, (resultCode2, newPersonnel) =>
                                    {
                                        if (resultCode2.IsOK())
                                        {
                                            PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, (resultCode3) =>
                                            {
                                                if (resultCode3.IsOK())
                                                {
                                                    authorize(newCardInfo, newPersonnel);
                                                }
                                                else
                                                {
                                                    // On a failed bind, the card created in this flow is
                                                    // rolled back and the bind error is reported.
                                                    deleteAction(newCardInfo.Identity);
                                                    Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                                    resultAction(cardNo, resultCode3);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // Person creation failed: the new card is cleared of
                                            // its person and saved with Cmd0x0005. The save
                                            // callback then deletes the card whatever the save
                                            // result. The caller gets the creation error without
                                            // waiting for either step.
                                            newCardInfo.PersonnelID = 0;
                                            newCardInfo.CardState = 1;
                                            YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                            {
                                                deleteAction(newCardInfo.Identity);
                                            }, newCardInfo);
                                            resultAction(cardNo, resultCode2);
                                        }
                                    }, default(IdentityGUID), true);
                                }
                                else
                                {
                                    // Binds the new card to the existing person found by name. On
                                    // success, that person's Personnel object is authorized.
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, perNode.Identity.ID, (resultCode3) =>
                                    {
                                        if (resultCode3.IsOK())
                                        {
                                            authorize(newCardInfo, perNode.ObjectInfo as Personnel);
                                        }
                                        else
                                        {
                                            deleteAction(newCardInfo.Identity);
                                            Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                            resultAction(cardNo, resultCode3);
                                        }
                                    });
                                }
                            }
                        }
                        else
                        {
                            // Card creation failed, so the flow stops here after logging and
                            // reporting the error against the swiped number.
                            Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                            resultAction(cardNo, resultCode);
                            return;
                        }
                    });
                }
            }
            else
            {
                // The empty string is the card number reported for this failure.
                resultAction(string.Empty, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="record"></param>
        /// <param name="resultAction"></param>
        public override void FastAuthorize(AuthorizeRecord record, Action<string, YKTResultCode> resultAction)
        {
        }

        /// <summary>
        /// 移除授权
        /// </summary>
        /// <param name="authorizeList"></param>
        /// <param name="resultAction"></param>
        public override void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode, AuthorizeRecord>>, bool> resultAction)
        {
            // Maps each device IP to the records that must be removed from that device.
            Dictionary<string, List<AuthorizeRecord>> authorizeDic = new Dictionary<string, List<AuthorizeRecord>>();
            // Holds every F390AuthorizeRecord from the input. Only F390AuthorizeRecord items are
            // added, so the later Cast<F390AuthorizeRecord> cannot meet another type.
            List<AuthorizeRecord> tmpList = new List<AuthorizeRecord>();

            // 把 AuthorizeRecord 依 IP 分组
            authorizeList.ForEach(c =>
            {
                // Records of any other type are ignored entirely: they are not grouped and no
                // command is sent for them.
                if (c is F390AuthorizeRecord)
                {
                    BaseViewNode node = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                    if (node != null && node.ObjectInfo != null)
                    {
                        string ip = (node.ObjectInfo as MJNetDevice).IP;
                        if (!authorizeDic.ContainsKey(ip))
                        {
                            authorizeDic.Add(ip, new List<AuthorizeRecord>() { c });
                        }
                        else
                        {
                            authorizeDic[ip].Add(c);
                        }
                    }
                    // A record whose device node is missing still goes into tmpList, but it joins
                    // no IP group, so no removal is sent for it.
                    tmpList.Add(c);
                }
            });
            // 得一 ip 组
            CommFunction.AsynForeachList<KeyValuePair<string, List<AuthorizeRecord>>>(authorizeDic.ToList(), (keyPair, nextAction) =>
            {
                CommFunction.AsynForeachList<AuthorizeRecord>(keyPair.Value, (record, nextAction2) =>
                {
                    // The person is needed for the device-side MachineID and the personnel ID.
                    // Both are sent with the delete command to the group's IP.
                    BaseViewNode node = PersonnelTreeHelper.Single.GetNode(record.PersonnelID);
                    Personnel personnel = node.ObjectInfo as Personnel;
                    // 从设备清除该人员信息.

                    YKTCmdHelper.Cmd0x000B((resultBag) =>
                    {
                        // 返回数据应该为机内号
                        if (resultBag.MessageData.Count > 0)
                        {
                            // The first returned value is read as the machine-internal number that
                            // the device removed.
                            int machineID = (int)resultBag.MessageData[0];
                            var resultList = new List<Tuple<YKTResultCode, AuthorizeRecord>>();
                            // A result is built only when the command succeeded and the returned
                            // number is positive. Otherwise an empty list is still reported for
                            // this record.
                            if (resultBag.Head.ResultCode.IsOK() && machineID > 0)
                            {
                                // 作为输出参数，取得 AuthorizeRecord
                                // 调用者才知道是什么权限组的
                                F390AuthorizeRecord tmpAuthorizeRecord = tmpList.Cast<F390AuthorizeRecord>().ToList().Find(c => c == record && personnel.MachineID == machineID);

                                var item = new Tuple<YKTResultCode, AuthorizeRecord>(resultBag.Head.ResultCode, tmpAuthorizeRecord);
                                resultList.Add(item);
                            }
                            // Reported per record with isFinished false. The list holds either one
                            // tuple or none.
                            resultAction(resultList, false);
                            nextAction2();
                        }
                        else
                        {
                            // When the device returns no data, nothing is reported for this
                            // record. The failure is logged with the group's IP and the loop moves
                            // on.
                            Log.WriteLog(string.Format("移除F370~391授权时返回的参数为0 ,设备IP：{0}", keyPair.Key), LogLevel.Error);
                            nextAction2();
                        }
                    }, this.DeviceType, keyPair.Key, personnel.MachineID, 0, personnel.ID);
                },
                () =>
                {
                    nextAction();
                });
            }, () =>
                {
                    // The closing call passes null with isFinished true after every IP group is
                    // done.
                    resultAction(null, true);
                });
        }

        /// <summary>
        /// 移除该节点所涉及的所有授权
        /// </summary>
        /// <param name="node"></param>
        public override void RemoveAuthorize(BaseViewNode node)
        { }

        /// <summary>
        /// 创建通行授权记录
        /// </summary>
        /// <param name="cardInfo"></param>
        /// <returns></returns>
        public AuthorizeRecord CreateAuthorizeRecord(CardInfo cardInfo)
        {
            // Builds an S7AuthorizeRecord from the card fields. The door and device identities
            // come from CurrentNode rather than from the card.
            S7AuthorizeRecord record = new S7AuthorizeRecord();
            record.AuthorizeType = cardInfo.CardType;
            record.CardNo = cardInfo.CardNo;
            record.PermissionLimit = cardInfo.PassAuthority;
            record.UseHolidayLimit = cardInfo.UseHolidayLimit;
            // The validity time is kept only for user cards. All other card types get
            // MinValue.
            record.ValidityTime = cardInfo.CardType == UserCardTypeS7.User ? cardInfo.ValidityTime : DateTime.MinValue;
            // A count of zero is shown as "-"; any other count is shown as its number, for example
            // 5 becomes "5".
            record.NumOfTime = cardInfo.NumOfTime == 0 ? "-" : cardInfo.NumOfTime.ToString();
            record.PersonnelName = cardInfo.Name;
            // Door and device are filled in only when CurrentNode, its ObjectInfo and its Parent
            // are all set. Otherwise both keep their default values.
            if (CurrentNode != null
                && CurrentNode.ObjectInfo != null
                && CurrentNode.Parent != null)
            {
                record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                // The device identity is taken from ObjectInfo.Parent. CurrentNode.Parent is only
                // checked for null.
                record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
            }
            return record;
        }
    }
}
