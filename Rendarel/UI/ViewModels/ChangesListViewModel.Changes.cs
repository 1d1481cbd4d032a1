/*
 * The other part of ChangesListViewModel: the list of the changes to write. Without a configuration
 * they are the values that the user wrote and the device has not read back yet; with one they are
 * the configuration's values that differ from the device's. Values show with their unit.
 */
using System.Collections.Generic;
using ObvaVex.Commissioning.BusinessModels;

namespace Rendarel.UI.ViewModels {

    public partial class ChangesListViewModel {

        private void UpdateChanges(IEnumerable<Parameter> parameters) {
            Changes.Clear();
            if (parameters == null) {
                return;
            }
            foreach (var parameter in parameters) {
                if (currentConfiguration == null) {
                    if (parameter.IsModified) {
                        Changes.Add(new ChangeAdapter(parameter.Description ?? parameter.Name, WithUnit(parameter, parameter.SavedValue?.ToText(parameter.DataKind)), WithUnit(parameter, parameter.Value)));
                    }
                } else if (currentConfiguration.Values.TryGetValue(parameter.Name, out var value) && value != parameter.Value) {
                    Changes.Add(new ChangeAdapter(parameter.Description ?? parameter.Name, WithUnit(parameter, parameter.Value), WithUnit(parameter, value)));
                }
            }
            OnPropertyChanged(nameof(Changes));
        }

        private string WithUnit(Parameter parameter, string value) {
            var symbol = parameter.UoM == null ? null : ConversionService.GetSymbol(parameter.UoM);
            return string.IsNullOrEmpty(symbol) || value == null ? value : $"{value} {symbol}";
        }
    }
}
