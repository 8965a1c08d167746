/// <summary>
/// One waiting timer: a tween with nothing to move, whose action runs once, on a later frame, when
/// the seconds have passed.
/// </summary>
public class KTimerNode : KTweenNodule
{
	public KTimerNode(float p_seconds, System.Action p_action) : base(p_seconds, KTweenEase.LINEAR, (float p_t) => {})
	{
		onFinished += p_action;
	}
}
