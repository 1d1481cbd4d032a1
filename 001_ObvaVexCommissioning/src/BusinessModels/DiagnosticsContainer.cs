/*
 * The issues found while a configuration was applied (values that could not be set).
 */
using System.Collections.Generic;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class DiagnosticsContainer
    {
        public List<Diagnostic> Issues { get; } = new List<Diagnostic>();
    }
}
