using System.Collections.Generic;
using System.Linq;

using ObvaVex.Communication;
using ObvaVex.Targeting;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.ViewModels;

namespace ObvaVex.Commissioning.ViewModels
{
    /// <summary>
    /// ViewModel for a dialog showing parameters that have been updated due to the import
    /// </summary>
    public class UpdateWorkspaceViewModel :BaseDialogViewModel
    {
        /// <summary>
        /// All results in the parameter import process
        /// </summary>
        public IEnumerable<ParameterChangeViewModel> Changes
        {
            get => changes;
            set => SetProperty(ref changes, value);
        }
        private IEnumerable<ParameterChangeViewModel> changes = Enumerable.Empty<ParameterChangeViewModel>();
    }

    /// <summary>
    /// Status of a parameter update
    /// </summary>
    public class ParameterChangeViewModel
    {
        /// <summary>
        /// Changed parameter
        /// </summary>
        public ParameterData Parameter { get; }

        /// <summary>
        /// Describes what changes where done to the parameter
        /// </summary>
        public ParameterChangeKind Change { get; }

        /// <summary>
        /// Parameter name
        /// </summary>
        public string Name => Parameter.Name;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterChangeViewModel(ParameterData parameter, ParameterChangeKind change)
        {
            Parameter = parameter;
            Change = change;
        }
    }
}
