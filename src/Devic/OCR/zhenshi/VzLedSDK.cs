/*
 * Declares an empty public class with no fields, methods or behaviour of its own.
 */
namespace ElraRex.Devic.OCR.zhenshi
{
    public class VzLedSDK
    {
    }
}
