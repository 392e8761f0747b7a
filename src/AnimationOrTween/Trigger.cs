namespace AnimationOrTween
{
/// <summary>
/// How the tween should be activated.
/// </summary>

public enum Trigger
{
	/// <summary>
	/// Implicit values start at zero here. Serialized settings that store numbers will change
	/// meaning if members are reordered.
	/// </summary>
	OnClick,
	OnHover,
	OnPress,
	/// <summary>
	/// The True and False variants of a trigger respond to one state of it; the plain member above
	/// responds to both.
	/// </summary>
	OnHoverTrue,
	OnHoverFalse,
	OnPressTrue,
	OnPressFalse,
	OnActivate,
	OnActivateTrue,
	OnActivateFalse,
	OnDoubleClick,
	OnSelect,
	OnSelectTrue,
	OnSelectFalse,
}
}
