using UnityEngine;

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
