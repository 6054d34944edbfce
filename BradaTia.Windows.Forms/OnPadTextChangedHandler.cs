/*
 * Defines a void handler type that receives the sender object and a string value.
 */
namespace BradaTia.Windows.Forms {
	public delegate void OnPadTextChangedHandler(object sender, string value);
}
