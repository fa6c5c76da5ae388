using UnityEngine;
using System.Timers;

/// <summary>
/// In app billing I OS manager.
/// </summary>
public class InAppBillingIOSManager : UnitySingleton<InAppBillingIOSManager>
{
}
