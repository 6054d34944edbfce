namespace BradaTia.Windows.Forms {
	/// <summary>
	/// Double is value 0, so it is the default for an unset field.
	/// </summary>
	public enum PadStyle {
		Double,
		Integer,
		Password,
		// The names other versions' callers use: every key, or digits only.
		AllKeys = Double,
		EngineerMode = Double,
		NormalMode = Integer,
		LongStyle = Integer,
		INTLocation = Integer,
	}
}
