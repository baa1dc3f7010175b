using System;

namespace solnerex.core
{
    /// The outcome of an operation: NONE when it succeeded, else a code and the exception that says why.
    public struct ErrorInfo
    {
        public static readonly ErrorInfo NONE = new ErrorInfo { Code = 0 };
        public static readonly ErrorInfo UNDEFINED = new ErrorInfo { Code = -1, Exception = new Exception("Undefined error") };
        public static readonly ErrorInfo FORBIDDEN = new ErrorInfo { Code = 403, Exception = new Exception("Forbidden") };
        public static readonly ErrorInfo NOT_FOUND = new ErrorInfo { Code = 404, Exception = new Exception("Not found") };
        public static readonly ErrorInfo TIMEOUT = new ErrorInfo { Code = 408, Exception = new Exception("Timed out") };

        public int Code;
        public Exception Exception;

        public bool Succeeded { get { return Code == 0 && Exception == null; } }
        public bool Failed { get { return !Succeeded; } }

        /// The error of a code (none for 0).
        public static explicit operator ErrorInfo(int code)
        {
            return code == 0 ? NONE : new ErrorInfo { Code = code, Exception = new Exception("Error code " + code) };
        }

        /// The error of an operation's own error code (an enum value numbered from 1).
        public static implicit operator ErrorInfo(Enum code)
        {
            return (ErrorInfo)Convert.ToInt32(code);
        }

        /// The error an exception tells.
        public static implicit operator ErrorInfo(Exception exception)
        {
            return new ErrorInfo { Code = -1, Exception = exception };
        }

        public override string ToString() { return Succeeded ? "NONE" : Code + ": " + (Exception != null ? Exception.Message : string.Empty); }
    }
}
