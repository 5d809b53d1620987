namespace AnimationOrTween
{
	/// <summary>
	/// Let the tweening logic know what direction animation should play.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	};
}
