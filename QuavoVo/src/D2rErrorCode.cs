/*
 * Defines fixed integer result codes: zero means no error, four codes are negative and one is
 * positive.
 */
namespace QuavoVo {
	using System.Windows.Forms;
	using BelvaRia;

	public enum D2rErrorCode {
		NoError                    = 0,
		SendError                  = -4,
		NoResonse                  = -1,
		NoErrorCode                = -2,
		WrongRootElement           = -3,
		UserAuthError              = 1,
	}

}
