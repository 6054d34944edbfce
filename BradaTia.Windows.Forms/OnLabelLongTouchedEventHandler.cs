/*
 * Defines a void handler type that receives the sender object and standard EventArgs.
 */
using System;

namespace BradaTia.Windows.Forms {
	public delegate void OnLabelLongTouchedEventHandler(object sender, EventArgs e);
}
