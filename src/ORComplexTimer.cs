/*
 * Options for when a timer starts, and whether it runs normally or follows a pattern.
 */
using UnityEngine;

public enum ORTimerStart
{
	DontStart,
	Awake,
	Start
}
public enum ORTimerMode
{
	Normal,
	Pattern
}
