/*
 * The SDK side of PTZ: whether an SDK client holds a PTZ operation on a camera. No SDK client
 * drives PTZ in this program (the LUKSDK device stack offers video only), so none is in progress.
 */
namespace SyriRen.Evrotec
{
    internal static class dgSDK
    {
        internal static class Ptz
        {
            internal static bool IsPtzOperationInProgressForCamera(sbyte s8CamIndex)
            {
                return false;
            }
        }
    }
}
