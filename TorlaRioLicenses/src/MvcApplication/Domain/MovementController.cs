/*
 * Records changes to licenses, sessions and locked users as numbered XML files in one folder, and
 * reads the files back in write order so the changes can be replayed. EntityCollection calls
 * PersistMovement through IMovementPersister and uses MovementObjectType to find which Movement
 * property carries its entity type.
 */
using System;
using System.IO;
using System.Linq;
using TorlaRio.Licenses.Models;
using TorlaRio.Licenses.MvcServer;
using TorlaRio.Licenses.MvcServer.Domain;

namespace TorlaRio.Licenses.MvcApplication.Domain
{
    public class MovementController : IMovementPersister
    {
        readonly string _folder;
        int _nextNumber;

        public MovementController(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(_folder);
            // Numbering resumes after the files already present, so three existing files make the
            // next file 0000000003.xml.
            _nextNumber = Directory.GetFiles(_folder, "*.xml").Length;
        }

        Type IMovementPersister.MovementObjectType
        {
            get { return typeof(Movement); }
        }

        void IMovementPersister.PersistMovement(MovementType movementType, object obj)
        {
            var movement = new Movement
            {
                MovementType = movementType,
                License = obj as License,
                Session = obj as PersistedSession,
                LockedUser = obj as LockedUser
            };
            // D10 pads the number with zeros to ten digits, so 42 becomes 0000000042.xml and the
            // ordinal name sort in GetMovements matches numeric order.
            string path = Path.Combine(_folder, (_nextNumber++).ToString("D10") + ".xml");
            XmlSerializeHelper.StreamObjectAndClose(File.Create(path), movement);
        }

        internal Movement[] GetMovements()
        {
            return Directory.GetFiles(_folder, "*.xml").OrderBy(path => path, StringComparer.Ordinal)
                .Select(path =>
                {
                    using (var stream = File.OpenRead(path))
                        return XmlSerializeHelper.GetObjectFromStream<Movement>(stream);
                })
                .ToArray();
        }
    }
}
