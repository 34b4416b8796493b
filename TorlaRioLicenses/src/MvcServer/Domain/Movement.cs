/*
 * Represents one logged change: its MovementType plus the entity it concerns, stored in the
 * property that matches that entity's type and serialized as a data contract for replay.
 */
using System.Runtime.Serialization;
using TorlaRio.Licenses.Models;

namespace TorlaRio.Licenses.MvcServer.Domain
{
    [DataContract]
    class Movement
    {
        [DataMember]
        public string Signature { get; set; }
        [DataMember]
        public MovementType MovementType { get; set; }
        [DataMember]
        public License License { get; set; }
        [DataMember]
        public PersistedSession Session { get; set; }
        [DataMember]
        public LockedUser LockedUser { get; set; }
    }

}
