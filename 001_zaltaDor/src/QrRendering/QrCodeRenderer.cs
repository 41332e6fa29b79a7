/*
 * Declares an empty internal class with no members or behavior.
 */
namespace QrRendering
{
    internal class QrCodeRenderer
    {
    }
}
