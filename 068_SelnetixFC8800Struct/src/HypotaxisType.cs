/*
 * Marks a unit as slave (0x00) or main engine (0x01).
 */
namespace Selnetix.FC8800.Struct
{
    public enum HypotaxisType
    {
        Slave=0x00,/*从机*/
        MainEngine = 0x01/*主机*/
    }
}
