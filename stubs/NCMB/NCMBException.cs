// Replaces the NCMB SDK: the backend's error. Not the SDK itself.
using System;

namespace NCMB
{
    public class NCMBException : Exception
    {
        /// <summary>The backend's code for a taken name.</summary>
        public const string DUPPLICATION_ERROR = "E409001";

        public NCMBException(string errorCode, string errorMessage) : base(errorMessage)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }

        public string ErrorMessage => Message;
    }
}
