/*
 * Declares state kinds and the events a tween can report.
 */
using UnityEngine;

public enum KStateType
{
    NORMAL,
    PERSISTENT
}

public enum KTweenEventType
{
    FINISHED,
    STOP,
    PAUSE,
    RESUME
}
