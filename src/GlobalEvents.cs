/*
 * Relays Unity's Update, LateUpdate and FixedUpdate to static events, so plain classes can
 * subscribe without being components. DontDestroyOnLoad keeps the relay alive across scene loads.
 */
using UnityEngine;
using System;

public class GlobalEvents : MonoBehaviour
{
    /// <summary>
    /// Static events keep their subscribers reachable until those subscribers unsubscribe.
    /// </summary>
    public static event Action    onUpdate;
    public static event Action<float> onUpdateDelta;

    public static event Action    onLateUpdate;
    public static event Action<float> onLateUpdateDelta;

    public static event Action    onFixedUpdate;


    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        if (onUpdate != null)
        { onUpdate(); }

        if (onUpdateDelta != null)
        { onUpdateDelta(Time.deltaTime); }
    }

    void LateUpdate()
    {
        if (onLateUpdate != null)
        { onLateUpdate(); }

        if (onLateUpdateDelta != null)
        { onLateUpdateDelta(Time.deltaTime); }
    }

    void FixedUpdate()
    {
        if (onFixedUpdate != null)
        { onFixedUpdate(); }
    }
}
