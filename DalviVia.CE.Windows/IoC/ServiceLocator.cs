/*
 * Resolves a service type either to a registered concrete type, built with its parameterless
 * constructor, or to a registered static factory method. Each service is created on its first
 * Resolve and cached, so later calls return the same object. A type can be registered only once,
 * by either route, and an unregistered type resolves to default(T).
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DalviVia.CE.Windows.IoC
{
    class ServiceLocator : IServiceLocator, IServiceRegister
    {
        /// <summary>
        /// Cache of created instances, one per service type. Entries are never removed.
        /// </summary>
        private Dictionary<Type, Object> _services = new Dictionary<Type, object>(); 
        private Dictionary<Type, Type> serviceTypes = new Dictionary<Type, Type>(); 
        private Dictionary<Type, MethodInfo> factoryMethods = new Dictionary<Type, MethodInfo>();

        public bool IsRegistered(Type type)
        {
            return serviceTypes.ContainsKey(type) || factoryMethods.ContainsKey(type);
        }

        public void Register<T>(Type serviceType)
        {
            var type = typeof (T);
            // A type not assignable to T, or a T already registered by either method, is ignored
            // without error, so the first registration wins.
            if (type.IsAssignableFrom(serviceType) && !IsRegistered(type))
            {
                serviceTypes.Add(type, serviceType);
            }
        }

        public void RegisterFactoryMethod<T>(Type factoryType, string methodName)
        {
            var type = typeof(T);
            // GetMethod finds only public methods by name. An unknown name gives null, so the next
            // line throws, and overloaded names raise an ambiguous match error.
            var methodInfo = factoryType.GetMethod(methodName);
            var retType = methodInfo.ReturnType;
            if (type.IsAssignableFrom(retType) && !IsRegistered(type))
            {
                factoryMethods.Add(type, methodInfo);
            }
        }

        public T Resolve<T>()
        {
            var type = typeof (T);
            if (serviceTypes.ContainsKey(type))
            {
                if (!_services.ContainsKey(type))
                {
                    // Needs a public parameterless constructor on the registered type.
                    _services.Add(type, Activator.CreateInstance(serviceTypes[type]));
                }
                return (T) _services[type];
            }
            if (factoryMethods.ContainsKey(type))
            {
                if (!_services.ContainsKey(type))
                {
                    // Invoked with no target and no arguments, so the factory method must be
                    // static and parameterless.
                    _services.Add(type, factoryMethods[type].Invoke(null, null));
                }
                return (T)_services[type];                
            }
            return default(T);
        }

    }
}
