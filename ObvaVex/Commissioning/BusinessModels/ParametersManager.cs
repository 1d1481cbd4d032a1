/*
 * What holds the parameters of a workspace.
 */
using System.Collections.Generic;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class ParametersManager<T>
    {
        public List<T> Parameters { get; } = new List<T>();
    }
}
