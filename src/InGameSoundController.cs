/*
 * An empty component: Start has no body, so attaching it adds no behaviour.
 */
using UnityEngine;

public class InGameSoundController : MonoBehaviour
{
	void Start ()
	{
	}
}
