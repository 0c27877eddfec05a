/*
 * Contracts for resolving services by type and for registering implementation types or factory
 * methods.
 */
using System;

namespace DalviVia.CE.Windows.IoC
{
    public interface IServiceLocator
    {
        T Resolve<T>();
    }    
    
    public interface IServiceRegister
    {
        bool IsRegistered(Type type);
        void Register<T>(Type serviceType);
        void RegisterFactoryMethod<T>(Type factoryType, string methodName);
    }
}
