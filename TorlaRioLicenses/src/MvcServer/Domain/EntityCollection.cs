/*
 * Keeps an in-memory set of one entity type, indexed both by id and by user id, and logs changes
 * through an IMovementPersister. Reflection finds the id and user-id properties from
 * StandardKeyAttribute, and it finds the movement property whose type is T. Public Add and Delete
 * persist a movement. LoadRange and ProcessMovement apply entities without persisting, so
 * replaying stored movements rebuilds the maps without writing them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorlaRio.Licenses.Models;
using System.Reflection;

namespace TorlaRio.Licenses.MvcServer.Domain
{
    class EntityCollection<T>
        : IDisposable
        where T : class
    {
        /// <summary>
        /// Both maps hold the same entities; _userMap is keyed by the user-id property, so each
        /// user maps to one entity.
        /// </summary>
        Dictionary<string, T> _idMap = new Dictionary<string, T>();
        Dictionary<string, T> _userMap = new Dictionary<string, T>();
        PropertyInfo _idPropInfo, _userIdPropInfo;
        PropertyInfo _movementPropInfo;
        IMovementPersister _movementPersister;
        public EntityCollection(
            IMovementPersister movementPersister)
        {
            // Only the KeyName values Id and UserId are recognised, and if several properties
            // carry the same key name, the last one found wins.
            foreach (PropertyInfo prop in typeof(T).GetProperties())
                foreach (StandardKeyAttribute attr in prop.GetCustomAttributes(
                    typeof(StandardKeyAttribute), true))
                {
                    if (attr.KeyName == "Id")
                        this._idPropInfo = prop;
                    else if (attr.KeyName == "UserId")
                        this._userIdPropInfo = prop;
                }

            this._movementPersister = movementPersister;
            // ProcessMovement later uses this property, the one on the movement type whose type is
            // T, to pull this collection's entity out of a movement.
            foreach (PropertyInfo prop in this._movementPersister.MovementObjectType.GetProperties())
            {
                if (prop.PropertyType == typeof(T))
                    this._movementPropInfo = prop;
            }
        }

        public void Add(T entity)
        {
            Add(entity, false);
        }

        public void LoadRange(T[] entityList)
        {
            foreach (T entity in entityList)
                Add(entity, true);
        }

        void Add(T entity, bool loading)
        {
            bool isNew = false;
            string key = _idPropInfo.GetValue(entity, null) as string;

            // A null id marks a new entity: it gets a fresh GUID string, which is written back
            // onto the entity so the caller sees the assigned id.
            if (key == null)
            {
                key = Guid.NewGuid().ToString();
                _idPropInfo.SetValue(entity, key, null);
                isNew = true;
            }
            
            // An entity that already has an id is re-indexed only while loading; outside loading
            // it is logged as an Update without touching the maps.
            if (isNew || loading)
            {
                if (_idMap.ContainsKey(key))
                {
                    // When a later movement replays the same id, the entry is replaced and the
                    // previous user-id entry is dropped first, so a changed user id leaves no old
                    // mapping.
                    _userMap.Remove(_userIdPropInfo.GetValue(_idMap[key], null) as string);
                    _idMap[key] = entity;
                    key = _userIdPropInfo.GetValue(entity, null) as string;
                    _userMap[key] = entity;
                }
                else
                {
                    _idMap.Add(key, entity);
                    key = _userIdPropInfo.GetValue(entity, null) as string;
                    // Dictionary.Add throws ArgumentException if this user id is already indexed.
                    _userMap.Add(key, entity);
                }
            }
            
            if (!loading)
            {
                this._movementPersister.PersistMovement(isNew ? MovementType.Create : MovementType.Update, entity);
            }
        }
        public void Delete(T entity)
        {
            Delete(entity, false);
        }

        void Delete(T entity, bool loading)
        {
            if (_idPropInfo != null)
            {
                string key = _idPropInfo.GetValue(entity, null) as string;
                _idMap.Remove(key);
            }

            if (_userIdPropInfo != null)
            {
                string key = _userIdPropInfo.GetValue(entity, null) as string;
                _userMap.Remove(key);
            }

            if (!loading)
            {
                this._movementPersister.PersistMovement(MovementType.Delete, entity);
            }
        }

        public T GetByUser(string userId)
        {
            return GetByKey(_userMap, userId);
        }

        public T GetById(string id)
        {
            return GetByKey(_idMap, id);
        }

        T GetByKey(Dictionary<string, T> map, string key)
        {
            if (!map.ContainsKey(key))
                return null;

            return map[key];
        }

        public T[] GetAllEntities()
        {
            return _idMap.Values.ToArray();
        }

        public int Count
        {
            get { return _idMap.Count; }
        }

        public bool ProcessMovement(MovementType movementType, object movement)
        {
            // False means the movement was not applied here: the movement type has no property of
            // type T, or that property is null on this movement.
            if (_movementPropInfo == null)
            {
                return false;
            }
            T entity = _movementPropInfo.GetValue(movement, null) as T;
            if (entity == null)
            {
                return false;
            }
            switch (movementType)
            {
                case MovementType.Create:
                case MovementType.Update:
                    this.Add(entity, true);
                    break;

                case MovementType.Delete:
                    this.Delete(entity, true);
                    break;
            }
            return true;
        }

        public void Dispose()
        {
            _idMap.Clear();
            _userMap.Clear();
        }
    }
}
