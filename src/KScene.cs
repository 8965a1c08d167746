using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scene made of states, one for each value of T: states[i] is the state of the value i, as the
/// scene's inspector lists them. At start every state is initialized in the enum's order, then the
/// state of value 0 is entered. Only the current state gets KUpdate and KOnGUI.
/// </summary>
public class KScene<T> : MonoBehaviour where T : struct, System.Enum
{
	public static KScene<T> instance;

	public List<KState<T>> states;

	KState<T> _current;

	public T currentState { get; private set; }

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		for (int i = 0; i < states.Count; i++)
		{
			states[i].KInitialize();
		}
		currentState = default(T);
		_current = states[0];
		_current.KOnEnable();
	}

	public void ChangeToState(T p_state)
	{
		KState<T> next = states[System.Convert.ToInt32(p_state)];
		if (next == _current)
		{
			return;
		}
		if (_current != null)
		{
			_current.KOnDisable();
		}
		_current = next;
		currentState = p_state;
		_current.KOnEnable();
	}

	void Update()
	{
		if (_current != null)
		{
			_current.KUpdate();
		}
	}

	void OnGUI()
	{
		if (_current != null)
		{
			_current.KOnGUI();
		}
	}
}
