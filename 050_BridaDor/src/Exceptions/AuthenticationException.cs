/*
 * Exception type whose only constructor passes a caller-supplied message to the base Exception.
 */
using System;

namespace BridaDor.Exceptions
{
    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message)
        {
        }
    }
}
