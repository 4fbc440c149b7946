/*
 * Enums for the direction a model-view binding flows and which side supplies its initial value.
 */
using UnityEngine;

public enum NguiBindingDirection
{
	TwoWay, ModelToViewOnly, ViewToModelOnly,
}

public enum NguiBindingInitialValue
{
	TakeFromModel, TakeFromView
}
