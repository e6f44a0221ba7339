/*
 * Adapts Unity's EventTrigger into plain delegate fields. Each overridden pointer, drag or move
 * callback forwards its event data to the matching delegate when one is set, and otherwise drops
 * the event. Callers obtain the component through Get and assign handlers to the fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(PointerEventData obj);
    public delegate void VoidAxisDelegate(AxisEventData obj);
    /// <summary>
    /// Each handler is a single field, so assigning with = replaces any earlier handler, while +=
    /// chains them.
    /// </summary>
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onDrag;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public VoidDelegate onStartDrag;
    public VoidDelegate onDraging;
    public VoidDelegate onStopDrag;
    public VoidAxisDelegate OnMoveing;
    /// <summary>
    /// Returns the listener already on the object or adds one, so repeated calls share one instance
    /// and its assigned delegates.
    /// </summary>
    public static EventTriggerListener Get(GameObject obj)
    {
        EventTriggerListener listener = obj.GetComponent<EventTriggerListener>();
        if (listener == null) listener = obj.AddComponent<EventTriggerListener>();
        return listener;
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(eventData);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(eventData);
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(eventData);
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(eventData);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(eventData);
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (onStartDrag != null) onStartDrag(eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (onDraging != null) onDraging(eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (onStopDrag != null) onStopDrag(eventData);
    }
    public override void OnMove(AxisEventData eventData)
    {
        if (OnMoveing != null) OnMoveing(eventData);
    }
}
