namespace AnimationOrTween
{ 
/// <summary>
/// Whether the animation will disable the game object after it's done playing.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// Values follow Direction: -1 goes with Reverse, 1 with Forward.
	/// </summary>
	DisableAfterReverse = -1,
	/// <summary>
	/// Zero is the default, so an unset field never disables the object.
	/// </summary>
	DoNotDisable = 0,
	DisableAfterForward = 1,
}
}
