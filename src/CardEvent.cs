/*
 * Registers card events, then removes one at once when its card is already enabled.
 */
using UnityEngine;

abstract class CardEvent : Event
{
    protected void Start()
    {
        base.Start();

        if (IsCardEnabled())
        {
            EventManager.Singleton.RemoveEvent(this);
        }
    }

    protected abstract bool IsCardEnabled();
}
