/* Keeps the connected devices: the last added is the active one; a device whose link closes or is
 * lost is forgotten. Target messages reset (stop) or start the monitoring of a device. */
using System;
using System.Collections.Generic;
using ObvaVex.Components.Services;
using ObvaVex.Targeting.Messages;
using ObvaVex.Targeting.Operations;

namespace ObvaVex.Targeting.Services
{
  public class TargetsManager : ITargetsManager
  {
    private readonly List<RuntimeTarget> targets = new List<RuntimeTarget>();

    public event EventHandler<RuntimeTarget> TargetConnected;

    public event EventHandler<RuntimeTarget> TargetDisconnected;

    public RuntimeTarget ActiveTarget { get; private set; }

    public TargetsManager()
    {
      // Each Reset message stops the device's monitoring; any other operation starts it (see
      // OnTargetMessage).
      Messenger.Instance.Register<TargetMessage>(this, OnTargetMessage);
    }

    public void AddTarget(RuntimeTarget target)
    {
      // The list is locked because RemoveTarget also changes it, and RemoveTarget runs from the
      // link's close and lost handlers rather than from the caller of AddTarget.
      lock (targets)
        targets.Add(target);
      ActiveTarget = target;
      // Close and lost may both fire for one link; the second call finds the target already gone
      // and returns early, so TargetDisconnected is raised once.
      target.Master.OnConnectionClose += (sender, e) => RemoveTarget(target);
      target.Master.OnConnectionLost += (sender, e) => RemoveTarget(target);
      TargetConnected?.Invoke(this, target);
    }

    public void ClearTargets()
    {
      RuntimeTarget[] all;
      // Disconnect runs over a copy taken under the lock, so if Disconnect raises the close event,
      // RemoveTarget can shrink the list without breaking this loop.
      lock (targets)
        all = targets.ToArray();
      foreach (RuntimeTarget target in all)
        target.Disconnect();
    }

    private void RemoveTarget(RuntimeTarget target)
    {
      lock (targets)
      {
        if (!targets.Remove(target))
          return;
        // The most recently added remaining device becomes active: with A, B, C added and C
        // active, removing C makes B active; removing the last one leaves null.
        if (ActiveTarget == target)
          ActiveTarget = targets.Count > 0 ? targets[targets.Count - 1] : null;
      }
      // The event is raised after the lock is released, so its handlers don't run while the list
      // is held.
      TargetDisconnected?.Invoke(this, target);
    }

    private void OnTargetMessage(TargetMessage message)
    {
      if (message.Operation == TargetOperation.Reset)
        message.Target.Memory.Stop();
      else
        message.Target.Memory.Start();
    }
  }
}
