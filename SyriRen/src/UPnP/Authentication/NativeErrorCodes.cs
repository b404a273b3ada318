/*
 * Lists native result codes with uint as the underlying type, since some, such as 0x80004005,
 * exceed int.MaxValue.
 */
namespace SyriRen.UPnP.Authentication
{
	/// <summary>
	/// Native C errors.
	/// </summary>
	public enum NativeErrorCodes : uint
	{
		/// <summary>SUCCESS</summary>
		SUCCESS = 0,

		/// <summary>UNDEFINED</summary>
		UNDEFINED = 0x7FFFFFFF,

		ERROR_INSUFFICIENT_BUFFER = 122,

		ERROR_CONTEXT_EXPIRED = 1931,

		E_FAIL = 0x80004005,

		E_INVALIDARG = 0x80070057,

		E_ACCESSDENIED = 0x80070005,

		E_OUTOFMEMORY = 0x8007000E,
	}
}
