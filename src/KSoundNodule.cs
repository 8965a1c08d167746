using UnityEngine;

/// <summary>
/// One sound played by KSound on a layer. Nothing is heard; the state is kept.
/// </summary>
public class KSoundNodule
{
	public AudioClip clip;
	public bool loop;
	public int layer;

	public bool isPlaying { get; private set; }

	public KSoundNodule(AudioClip p_clip, bool p_loop, int p_layer)
	{
		clip = p_clip;
		loop = p_loop;
		layer = p_layer;
		isPlaying = true;
	}

	/// <summary>Plays again, resuming a paused track.</summary>
	public void Play()
	{
		isPlaying = true;
	}

	public void Pause()
	{
		isPlaying = false;
	}

	public void Stop()
	{
		isPlaying = false;
		KSound.Forget(this);
	}
}
