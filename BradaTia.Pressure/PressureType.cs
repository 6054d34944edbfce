namespace BradaTia.Pressure
{
	/// <summary>
	/// 压力类型
	/// </summary>
	public enum PressureType
	{
		/// <summary>
		/// 计量压力
		/// </summary>
		G,

		/// <summary>
		/// 绝对压力
		/// </summary>
		A,

		/// <summary>
		/// 压差
		/// </summary>
		D,

		/// <summary>
		/// 仪表压力
		/// </summary>
		S,

		// The names other versions' callers use.
		Gauge = G,
		Absolute = A,
		// AutoStep's two spellings: points on the vacuum (absolute) scale, atmosphere added.
		Vacuum = A,
		Vaccum = A,
		Differential = D
	}
}
