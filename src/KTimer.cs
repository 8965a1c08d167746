using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timers, advanced every frame by KTween's runner whatever state is current, until the scene ends.
/// </summary>
public class KTimer
{
	static readonly List<KTimerNode> _nodes = new List<KTimerNode>();

	public static KTimerNode WaitSeconds(float p_seconds, System.Action p_action)
	{
		KTween.StartRunner();
		KTimerNode node = new KTimerNode(p_seconds, p_action);
		_nodes.Add(node);
		return node;
	}

	public static void Clear()
	{
		_nodes.Clear();
	}

	public static void KUpdate(float p_deltaTime)
	{
		foreach (KTimerNode node in _nodes.ToArray())
		{
			if (!node.KUpdate(p_deltaTime))
			{
				_nodes.Remove(node);
			}
		}
	}
}
