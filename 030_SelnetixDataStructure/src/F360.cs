/*
 * Device class for the F360 model: it inherits all behaviour from F390CommDevice and overrides
 * only its two type tags.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F360
    /// </summary>
    [Serializable]
    public class F360 : F390CommDevice
    {
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.F360; }
        }

        /// <summary>
        /// 获取门对象类型
        /// </summary>
        public override ObjectType DoorType
        {
            // Its doors are F390CommDoor objects, the same door type used by F370, F380 and F390.
            get { return ObjectType.F390CommDoor; }
        }
    }
}
