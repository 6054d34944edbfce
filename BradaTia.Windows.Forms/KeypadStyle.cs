namespace BradaTia.Windows.Forms {
	/// <summary>
	/// Normal is value 0, so it is the default for an uninitialised field.
	/// </summary>
	public enum KeypadStyle {
		Normal,
		HartPackedASCII,
		// The names other versions' callers use.
		Full = Normal,
		Ascii = HartPackedASCII,
	}
}
