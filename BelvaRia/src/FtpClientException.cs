/*
 * Exception type for errors in the FtpClient functionality; it is built from a message and
 * optionally an inner exception, both passed to Exception.
 */
using System;

namespace BelvaRia
{
    /// <summary>
    /// Exception welche bei Fehlern der FtpClient-Funktionalität generiert wird.
    /// </summary>
    public class FtpClientException : Exception
    {
        public FtpClientException(string sMsg)
            : base(sMsg)
        {
        }

        public FtpClientException(string sMsg, Exception ex)
            : base(sMsg, ex)
        {
        }
    }
}
