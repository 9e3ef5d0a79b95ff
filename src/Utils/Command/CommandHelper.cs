/*
 * Adds nothing to HelperExecutionRunner; it only makes it available under Utils.Command.
 */
using eSavca.Command.Util;

namespace Utils.Command
{
    public class CommandHelper : HelperExecutionRunner
    {
    }
}
