/*
 * Device class for the F370 model: it inherits all behaviour from F390CommDevice and overrides
 * only its two type tags.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F370
    /// </summary>
    [Serializable]
    public class F370 : F390CommDevice
    {
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.F370; }
        }

        /// <summary>
        /// 获取门对象类型
        /// </summary>
        public override ObjectType DoorType
        {
            // Its doors are F390CommDoor objects, the same door type used by F360, F380 and F390.
            get { return ObjectType.F390CommDoor; }
        }
    }
}
