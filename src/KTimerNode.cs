using UnityEngine;

/// <summary>
/// One waiting timer: its action runs once, on a later frame, when the seconds have passed.
/// </summary>
public class KTimerNode
{
	readonly float _seconds;
	readonly System.Action _action;
	readonly int _frame;
	float _elapsed;
	bool _stopped;

	public bool paused { get; private set; }

	public KTimerNode(float p_seconds, System.Action p_action)
	{
		_seconds = p_seconds;
		_action = p_action;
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

	/// <summary>Advances by p_deltaTime; false once the timer has fired or was stopped.</summary>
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
		if (_elapsed < _seconds)
		{
			return true;
		}
		_stopped = true;
		if (_action != null)
		{
			_action();
		}
		return false;
	}
}
