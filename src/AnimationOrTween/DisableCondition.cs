namespace AnimationOrTween
{
	/// <summary>
	/// What happens when the tweening has finished.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
