/*
 * Defines a class whose only member is an empty parameterless constructor.
 */
namespace ElraRex.Utils
{
    public class EvalUtils
    {
        public EvalUtils()
        {
        }
    }
}
