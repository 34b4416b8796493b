/*
 * Data-contract enum naming the three kinds of movement: create, update or delete.
 */
using System.Runtime.Serialization;

namespace TorlaRio.Licenses.MvcServer
{
	[DataContract]
	enum MovementType
	{
		[EnumMember]
		Create,

		[EnumMember]
		Update,

		[EnumMember]
		Delete
	}
}
