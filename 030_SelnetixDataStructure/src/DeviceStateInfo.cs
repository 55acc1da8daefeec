/*
 * Holds a device's state and its door sensor states, turns them into bytes and back with
 * BaseParseUtility, and compares two instances. Write and Read walk the same field order, State
 * then the sensor list, so a buffer from Write can be read back at the same offset. ValueTuple is
 * left out of both, yet it decides which comparison Equals makes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    public class DeviceStateInfo : IStructSerializable
    {
        /// <summary>
        /// A new instance starts Offline with an empty list, so DoorCount and Write work before
        /// Read runs.
        /// </summary>
        public DeviceStateInfo()
        {
            State = DeviceState.Offline;
            DoorSensorList = new List<DoorSensorState>();
        }

        public DeviceState State { get; set; }
        public List<DoorSensorState> DoorSensorList { get; set; }

        /// <summary>
        /// 门禁数量
        /// </summary>
        public int DoorCount
        {
            // This throws if DoorSensorList has been set to null.
            get { return DoorSensorList.Count; }
        }

        /// <summary>
        /// 八密DS02
        /// </summary>
        public Tuple<byte, string> ValueTuple { get; set; }

        public byte[] Write()
        {
            MemoryStream m = new MemoryStream();
            BaseParseUtility.WriteObject(m, State);
            BaseParseUtility.WriteObject<List<DoorSensorState>, DoorSensorState>(m, DoorSensorList);
            return m.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // State is read back as a 32-bit integer and cast to the enum, and offSet moves past
            // each field.
            State = (DeviceState)BaseParseUtility.ReadInt32(buffer, ref offSet);
            DoorSensorList = BaseParseUtility.ReadObject<List<DoorSensorState>, DoorSensorState>(buffer, ref offSet);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj is DeviceStateInfo)
            {
                DeviceStateInfo temp = obj as DeviceStateInfo;
                // The branch depends on obj's ValueTuple, not this one's. When obj has a tuple,
                // only its byte and string are compared, and State and the sensor lists are
                // ignored.
                if(temp.ValueTuple != null)
                {
                    //八密
                    return this.ValueTuple != null && temp.ValueTuple.Item1 == this.ValueTuple.Item1 && temp.ValueTuple.Item2 == this.ValueTuple.Item2;
                }
                else
                {
                    // Otherwise the lists must match in count and element by element. For example,
                    // two lists of 3 that differ at index 1 give false, as does any State
                    // mismatch.
                    bool doorSenserResult = this.DoorSensorList.Count == temp.DoorSensorList.Count;
                    if (this.DoorSensorList.Count == temp.DoorSensorList.Count)
                    {
                        for (int i = 0; i < this.DoorSensorList.Count; i++)
                        {
                            if (DoorSensorList[i] != temp.DoorSensorList[i])
                            {
                                doorSenserResult = false;
                                break;
                            }
                        }
                    }

                    if (temp.State == this.State)
                        return doorSenserResult;
                    else
                        return false;
                }
            }
            else
                return false;
        }
    }
}
