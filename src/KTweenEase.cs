/*
 * Lists the easing curves a tween can choose from: linear and spring, then in, out and in-out
 * forms of each curve family from quad through back.
 */
using UnityEngine;

public enum KTweenEase
{
    LINEAR,
    SPRING,
    QUAD_IN,
    QUAD_OUT,
    QUAD_IN_OUT,
    CUBIC_IN,
    CUBIC_OUT,
    CUBIC_IN_OUT,
    BOUNCE_IN,
    BOUNCE_OUT,
    ELASTIC_IN,
    ELASTIC_OUT,
    ELASTIC_IN_OUT,
		QUART_IN,
		QUART_OUT,
		QUART_IN_OUT,
    QUINT_IN,
    QUINT_OUT,
    QUINT_IN_OUT,
    SINE_IN,
    SINE_OUT,
    SINE_IN_OUT,
    EXPO_IN,
    EXPO_OUT,
    EXPO_IN_OUT,
    CIRC_IN,
    CIRC_OUT,
    CIRC_IN_OUT,
    BACK_IN,
    BACK_OUT,
    BACK_IN_OUT
}
