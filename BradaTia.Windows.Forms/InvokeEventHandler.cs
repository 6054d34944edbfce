/*
 * Defines a callback type that takes no arguments and returns nothing.
 */
namespace BradaTia.Windows.Forms {
	public delegate void InvokeEventHandler();
}
