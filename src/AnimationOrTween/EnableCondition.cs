namespace AnimationOrTween
{ 
/// <summary>
/// What to do with the objects by default. Doesn't apply to "Toggle" direction.
/// </summary>

public enum EnableCondition
{
	/// <summary>
	/// Zero is the default, so an unset field leaves objects untouched.
	/// </summary>
	DoNothing = 0,
	EnableThenPlay = 1,
}
}
