/*
 * The attributes that the device application's model (ISAI) gives a variable, as the
 * ParameterAttributes flags they stand for in a parameter's Attributes: a variable that may be
 * simulated is editable, and an alarm action variable, whose field is disabled, is read only.
 */
using System;

namespace ObvaVex.Targeting
{
  [Flags]
  public enum ParameterAttributeKind : uint
  {
    AllowSimulation = ParameterAttributes.Editable,
    DisableFieldFor1x = ParameterAttributes.ReadOnly,
  }
}
