/*
 * Shows and hides the view of a view model. The view is found by name: the view model's type name
 * (or that of a base type) with "ViewModel" replaced by "View", among the loaded assemblies, the
 * entry assembly first. A new view is made each time the view model appears, and the view model's
 * BindId is handed on to it.
 */
using ObvaVex.Components.ViewModels;
using ObvaVex.Mobile.Views.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents the navigation between view models and their views
    /// </summary>
    public class Navigator
    {
        #region Fields / Attributes

        private static readonly Navigator instance = new Navigator();
        private readonly Dictionary<INavigableViewModel, INavigableView> views = new Dictionary<INavigableViewModel, INavigableView>();

        #endregion

        #region Getter / Setters

        public static Navigator Instance
        {
            get { return instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the view of the view model (nothing if it is already shown)
        /// </summary>
        public void Appear(INavigableViewModel viewModel)
        {
            INavigableView view;
            lock (views)
            {
                if (views.ContainsKey(viewModel))
                    return;
                Type type = FindViewType(viewModel.GetType());
                if (type == null)
                    return;
                view = (INavigableView)Activator.CreateInstance(type);
                view.BindId = viewModel.BindId;
                views.Add(viewModel, view);
            }
            view.Appear(viewModel);
        }
        /// <summary>
        /// Hides the view of the view model
        /// </summary>
        public void Disappear(INavigableViewModel viewModel)
        {
            INavigableView view;
            lock (views)
            {
                if (!views.TryGetValue(viewModel, out view))
                    return;
                views.Remove(viewModel);
            }
            view.Disappear();
        }

        private static Type FindViewType(Type viewModelType)
        {
            IEnumerable<Assembly> assemblies = new[] { IoC.Instance.EntryAssembly }.Where(item => item != null)
                .Concat(AppDomain.CurrentDomain.GetAssemblies());
            for (Type type = viewModelType; type != null; type = type.BaseType)
            {
                if (!type.Name.EndsWith("ViewModel"))
                    continue;
                string name = type.Name.Substring(0, type.Name.Length - "Model".Length);
                foreach (Assembly assembly in assemblies.Distinct())
                {
                    Type view = SafeTypes(assembly).FirstOrDefault(item => item.Name == name && !item.IsAbstract &&
                        typeof(INavigableView).IsAssignableFrom(item) && item.GetConstructor(Type.EmptyTypes) != null);
                    if (view != null)
                        return view;
                }
            }
            return null;
        }
        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(item => item != null);
            }
        }

        #endregion
    }
}
