using UnityEngine;

/// <summary>
/// One state of a KScene. The scene calls KInitialize once, KOnEnable and KOnDisable as it enters
/// and leaves the state, and KUpdate and KOnGUI each frame while the state is current.
/// </summary>
public class KState<T> : MonoBehaviour
{
	public virtual void KInitialize()
	{
	}

	public virtual void KOnEnable()
	{
	}

	public virtual void KOnDisable()
	{
	}

	public virtual void KUpdate()
	{
	}

	public virtual void KOnGUI()
	{
	}
}
