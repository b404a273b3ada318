/*
 * Enumerates bit-rate kinds; -1 marks an undefined kind.
 */
namespace SyriRen.Evrotec
{
    public enum BitRateType
    {
        BitRate_Undefined = -1,

        BitRate_CBR = 0,

        BitRate_VBR = 1
    }
}
