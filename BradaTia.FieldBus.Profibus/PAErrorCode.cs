/*
 * One-byte result codes for PA operations, from None (0x00) to UnDefined (0xFF).
 */
namespace BradaTia.FieldBus.Profibus
{
	public enum PAErrorCode : byte
	{
		None = 0X00,
		DatalinkNotReady = 0X01,
		NoResponse = 0X02,
		PAResponse = 0X03,
		NotRequest = 0X05,
		CommandParse = 0X10,
		ParamParse = 0X11,
		ArgumentNull = 0x20,
		DDParseError = 0x30,
		UnDefined = 0XFF
	}
}
