/*
 * Declares a serializable four-value hook state enum whose zero default is Painting.
 */
using System;
[Serializable]
public enum V5HookState{
	Painting,
	Picking,
	Placing,
	Inspecting
};
