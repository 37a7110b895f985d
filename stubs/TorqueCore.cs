// Stand-in for Torque X's core (GarageGames.Torque.Core): objects, components, the object
// database and events. No scene file is read: objects are built and registered in code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarageGames.Torque.Core
{
    [AttributeUsage(AttributeTargets.All)]
    public class TorqueXmlSchemaType : Attribute
    {
        public string DefaultValue { get; set; }
    }

    public class TorqueObjectType
    {
    }

    public class TorqueObject
    {
        public TorqueObject()
        {
            Components = new TorqueComponentContainer();
        }

        public string Name { get; set; }

        public TorqueComponentContainer Components { get; private set; }

        public TorqueObjectDatabase Manager { get; internal set; }

        public bool IsRegistered { get; internal set; }

        public bool MarkForDelete { get; set; }

        /// <summary>
        /// Runs as the object is registered, before its components are.
        /// </summary>
        internal virtual void OnRegister()
        {
        }

        /// <summary>
        /// An unregistered copy with the same settings; each component is copied through its
        /// CopyTo.
        /// </summary>
        public virtual TorqueObject Clone()
        {
            TorqueObject clone = (TorqueObject)MemberwiseClone();
            clone.Components = new TorqueComponentContainer();
            clone.Manager = null;
            clone.IsRegistered = false;
            clone.MarkForDelete = false;
            foreach (TorqueComponent component in Components.All)
            {
                TorqueComponent copy = (TorqueComponent)Activator.CreateInstance(component.GetType());
                component.CopyTo(copy);
                clone.Components.AddComponent(copy);
            }
            return clone;
        }
    }

    public class TorqueComponentContainer
    {
        private readonly List<TorqueComponent> _components = new List<TorqueComponent>();

        internal TorqueComponent[] All => _components.ToArray();

        public void AddComponent(TorqueComponent component)
        {
            _components.Add(component);
        }

        public T FindComponent<T>() where T : class
        {
            return _components.OfType<T>().FirstOrDefault();
        }
    }

    public class TorqueComponent
    {
        public TorqueObject Owner { get; private set; }

        public virtual void CopyTo(TorqueComponent obj)
        {
        }

        protected virtual bool _OnRegister(TorqueObject owner)
        {
            Owner = owner;
            return true;
        }

        protected virtual void _OnUnregister()
        {
        }

        protected virtual void _RegisterInterfaces(TorqueObject owner)
        {
        }

        internal bool Register(TorqueObject owner)
        {
            _RegisterInterfaces(owner);
            return _OnRegister(owner);
        }

        internal void Unregister()
        {
            _OnUnregister();
        }
    }

    public class TorqueObjectDatabase
    {
        private readonly List<TorqueObject> _objects = new List<TorqueObject>();

        public static TorqueObjectDatabase Instance { get; internal set; } = new TorqueObjectDatabase();

        /// <summary>
        /// Adds the object and registers its components; false when a component refuses its owner.
        /// </summary>
        public bool Register(TorqueObject obj)
        {
            obj.Manager = this;
            obj.IsRegistered = true;
            _objects.Add(obj);
            obj.OnRegister();
            bool accepted = true;
            foreach (TorqueComponent component in obj.Components.All)
            {
                accepted &= component.Register(obj);
            }
            return accepted;
        }

        public void Unregister(TorqueObject obj)
        {
            if (!obj.IsRegistered)
            {
                return;
            }
            obj.IsRegistered = false;
            _objects.Remove(obj);
            foreach (TorqueComponent component in obj.Components.All)
            {
                component.Unregister();
            }
        }

        public T FindObject<T>(string name) where T : class
        {
            return _objects.FirstOrDefault(o => o.Name == name && o is T) as T;
        }

        internal void DeleteMarkedObjects()
        {
            foreach (TorqueObject obj in _objects.Where(o => o.MarkForDelete).ToArray())
            {
                Unregister(obj);
            }
        }
    }

    public class TorqueEvent<T>
    {
        public TorqueEvent(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; private set; }
    }

    public delegate void TorqueEventDelegate<T>(string eventName, T data);

    /// <summary>
    /// A posted event reaches every listener of its name at once.
    /// </summary>
    public class TorqueEventManager
    {
        private readonly List<KeyValuePair<string, Delegate>> _listeners = new List<KeyValuePair<string, Delegate>>();

        public static TorqueEventManager Instance { get; internal set; } = new TorqueEventManager();

        public void MgrListenEvents<T>(TorqueEvent<T> ev, TorqueEventDelegate<T> listener, object listenerObject)
        {
            _listeners.Add(new KeyValuePair<string, Delegate>(ev.EventName, listener));
        }

        public void MgrStopListeningEvents<T>(TorqueEvent<T> ev, TorqueEventDelegate<T> listener, object listenerObject)
        {
            _listeners.Remove(new KeyValuePair<string, Delegate>(ev.EventName, listener));
        }

        public void MgrPostEvent<T>(TorqueEvent<T> ev, T data)
        {
            foreach (KeyValuePair<string, Delegate> listener in _listeners.ToArray())
            {
                if (listener.Key == ev.EventName && listener.Value is TorqueEventDelegate<T> handler)
                {
                    handler(ev.EventName, data);
                }
            }
        }
    }

    public static class Assert
    {
        public static void Fatal(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}

namespace GarageGames.Torque.Core.Xml { internal static class Placeholder { } }
