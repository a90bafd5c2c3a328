/*
 * Exception type with only a parameterless constructor, so it carries no message of its own.
 */
using System;

namespace BridaDor.Exceptions
{
    public class NotFoundException : Exception
    {
        public NotFoundException()
        { 
        }
    }
}
