/*
 * Defines a class with no members or behavior.
 */
using System.Drawing.Printing;

namespace ElraRex.Utils
{
    public class FastReportUtils
    {
    }
}
