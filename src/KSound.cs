using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Layer indices passed to KSound.Play2D as ints, so member order sets the values.
/// </summary>
public enum DefaultSoundLayers
{
    BACKGROUND_MUSIC,
		SFX,
		HUD_EFFECTS
}

/// <summary>
/// Distinguishes one-off effects from background music.
/// </summary>
public enum SoundType
{
    EFFECT,
    BACKGROUND_MUSIC
}

/// <summary>
/// Plays clips on layers (DefaultSoundLayers) with a volume per layer. Nothing is heard; what is
/// playing and each layer's volume are kept.
/// </summary>
public class KSound
{
	static readonly List<KSoundNodule> _playing = new List<KSoundNodule>();
	static readonly Dictionary<int, float> _volumes = new Dictionary<int, float>();

	public static KSoundNodule Play2D(AudioClip p_clip, bool p_loop, int p_layer)
	{
		KSoundNodule nodule = new KSoundNodule(p_clip, p_loop, p_layer);
		_playing.Add(nodule);
		return nodule;
	}

	public static void SetVolume(float p_volume, int p_layer)
	{
		_volumes[p_layer] = p_volume;
	}

	public static float GetVolume(int p_layer)
	{
		float volume;
		return _volumes.TryGetValue(p_layer, out volume) ? volume : 1f;
	}

	public static void StopAllSounds()
	{
		foreach (KSoundNodule nodule in _playing.ToArray())
		{
			nodule.Stop();
		}
	}

	public static void Forget(KSoundNodule p_nodule)
	{
		_playing.Remove(p_nodule);
	}
}
