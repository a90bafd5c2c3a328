/*
 * Pairs a Guid Token with a ConnectionData value of type T for a web service call.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities
{
    public class WebServiceRequest<T> : Serializable<T>
    {
        public Guid Token { get; set; }

        public T ConnectionData { get; set; }


    }
}
