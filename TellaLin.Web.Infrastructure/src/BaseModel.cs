/*
 * Model base class that carries an exception message as a string, and can be serialized by either
 * binary or data-contract serializers.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TellaLin.Web.Infrastructure
{
    /// <summary>
    /// Under the data contract, only members marked DataMember, here the exception text, are
    /// serialized.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BaseModel
    {
        /// <summary>
        /// Gets or sets exception.
        /// </summary>
        [DataMember]
        public string Exception { get; set; }
    }
}
