/*
 * Dialog play states with implicit values: Begin 0, End 1, None 2.
 */
using UnityEngine;

namespace LANVAREX
{
public enum BossDialogPlayingState
{
    Begin,
    End,
    None
}
}
