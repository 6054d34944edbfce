/*
 * Declares a void callback signature that takes one CommandInfo argument.
 */
namespace BradaTia.Protocols.SCPI
{
    public delegate void OnCommandEventHandler(CommandInfo commandInfo);
}
