using UnityEngine;

/// <summary>
/// One running tween. It advances on the frames after the one that made it; the last update gives
/// exactly the end value, then onFinished is raised. Stop cancels without callbacks.
/// </summary>
public class KTweenNodule
{
	public event System.Action onFinished;

	readonly float _duration;
	readonly KTweenEase _ease;
	readonly System.Action<float> _apply;
	readonly int _frame;
	float _elapsed;
	bool _stopped;

	public bool paused { get; private set; }

	/// <summary>p_apply gets the eased fraction; exactly 1 at the end.</summary>
	public KTweenNodule(float p_duration, KTweenEase p_ease, System.Action<float> p_apply)
	{
		_duration = p_duration;
		_ease = p_ease;
		_apply = p_apply;
		_frame = Time.frameCount;
	}

	public void Stop()
	{
		_stopped = true;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	/// <summary>Advances by p_deltaTime; false once the tween is over.</summary>
	public bool KUpdate(float p_deltaTime)
	{
		if (_stopped)
		{
			return false;
		}
		if (paused || Time.frameCount <= _frame)
		{
			return true;
		}
		_elapsed += p_deltaTime;
		bool end = _elapsed >= _duration;
		_apply(end ? 1f : KTween.Ease(_ease, _elapsed / _duration));
		if (!end || _stopped)
		{
			return !_stopped;
		}
		_stopped = true;
		if (onFinished != null)
		{
			onFinished();
		}
		return false;
	}
}
