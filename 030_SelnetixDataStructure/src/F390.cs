/*
 * Device class for the F390 model: it inherits all behaviour from F390CommDevice and overrides
 * only its two type tags.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F390
    /// </summary>
    [Serializable]
    public class F390 : F390CommDevice
    {
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.F390; }
        }

        /// <summary>
        /// 获取门对象类型
        /// </summary>
        public override ObjectType DoorType
        {
            // Its doors are F390CommDoor objects, the same door type the F360, F370 and F380
            // models report.
            get { return ObjectType.F390CommDoor; }
        }
    }
}
