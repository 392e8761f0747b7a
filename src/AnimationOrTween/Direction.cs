namespace AnimationOrTween
{ 
/// <summary>
/// Direction the animation will play in for the specified state.
/// </summary>

public enum Direction
{
	/// <summary>
	/// Reverse and Forward are -1 and 1, so a direction can be flipped by negating its value.
	/// </summary>
	Reverse = -1,
	/// <summary>
	/// Toggle is zero, the default, and sits between the two directions.
	/// </summary>
	Toggle = 0,
	Forward = 1,
}
}
