/*
 * The application's service locator, over a Unity container. Register maps a type (or a contract
 * to its implementation) as a singleton or as a new instance per Resolve; a later registration of
 * the same type replaces the earlier one. Resolve also builds classes that were never registered
 * and injects their constructor arguments from the container.
 */
using System;
using System.Reflection;
using Unity;
using Unity.Lifetime;

namespace ObvaVex
{
    /// <summary>
    /// Inversion of control container of the application
    /// </summary>
    public class IoC
    {
        #region Fields / Attributes

        private static IoC instance;
        private readonly IUnityContainer container = new UnityContainer();

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the current container
        /// </summary>
        public static IoC Instance
        {
            get { return instance ?? (instance = new IoC()); }
        }
        /// <summary>
        /// Gets the assembly that started the application
        /// </summary>
        public Assembly EntryAssembly { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Drops every registration and singleton
        /// </summary>
        public static void Reset()
        {
            instance?.container.Dispose();
            instance = null;
        }
        /// <summary>
        /// Sets the assembly that started the application
        /// </summary>
        public void SetEntryAssembly(Assembly assembly)
        {
            EntryAssembly = assembly;
        }
        /// <summary>
        /// Registers a type, resolved as itself
        /// </summary>
        /// <param name="singleton">True to share one instance</param>
        public void Register<T>(bool singleton)
        {
            container.RegisterType<T>(Lifetime(singleton));
        }
        /// <summary>
        /// Registers the implementation of a contract
        /// </summary>
        /// <param name="singleton">True to share one instance</param>
        public void Register<TFrom, TTo>(bool singleton) where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(Lifetime(singleton));
        }
        /// <summary>
        /// Gets an instance of the type
        /// </summary>
        public T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        private static ITypeLifetimeManager Lifetime(bool singleton)
        {
            return singleton ? (ITypeLifetimeManager)new ContainerControlledLifetimeManager() : new TransientLifetimeManager();
        }

        #endregion
    }
}
