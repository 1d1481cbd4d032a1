/*
 * The issues met while a configuration was applied (the values that were not written).
 */
using System.Collections.Generic;

namespace ObvaVex.Commissioning.DataModels
{
    public class DiagnosticsContainer
    {
        private readonly List<Diagnostic> issues = new List<Diagnostic>();

        public IEnumerable<Diagnostic> Issues => issues;

        public void Add(string parameter, string description) => issues.Add(new Diagnostic(parameter, description));
    }
}
