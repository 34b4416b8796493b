/*
 * Wraps a Session together with its LastHeartBeat for storage. Id and UserId forward to the
 * session's SessionId and UserId and carry StandardKey, which lets EntityCollection index sessions
 * by them, so Session must be set before either is read or written.
 */
using System;
using System.Runtime.Serialization;
using TorlaRio.Licenses.Models;

namespace TorlaRio.Licenses.MvcServer.Domain
{
    [DataContract]
    class PersistedSession
    {
        [DataMember]
        public Session Session { get; set; }
        [DataMember]
        public DateTime LastHeartBeat { get; set; }
        [StandardKey(KeyName="Id")]
        public string Id
        {
            get { return this.Session.SessionId; }
            set { this.Session.SessionId = value; }
        }
        [StandardKey(KeyName = "UserId")]
        public string UserId
        {
            get { return this.Session.UserId; }
            set { this.Session.UserId = value; }
        }
    }
}
