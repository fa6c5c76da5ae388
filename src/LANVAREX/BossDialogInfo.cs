/*
 * Dialog entry with an integer playing field plus text and image name strings.
 */
using UnityEngine;

namespace LANVAREX
{
public struct BossDialogInfo
{
	public int playing;
    public string textInfo;
    public string imageName;
}
}
