/*
 * Contract for objects that record a create, update or delete movement.
 */
using System;

namespace TorlaRio.Licenses.MvcServer.Domain
{
	interface IMovementPersister
	{
		void PersistMovement( MovementType movementType, object obj );
		Type MovementObjectType
		{
			get;
		}

	}
}
