/*
 * Declares a void callback that takes one CommandInfo argument, the same shape as the command
 * handler.
 */
namespace BradaTia.Protocols.SCPI
{
    public delegate void OnResponseEventHandler(CommandInfo commandInfo);
}
