using System;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// Clicker that ignores repeated clicks arriving within the interval after the last accepted one
/// </summary>
public class AntiSpamClicker : MonoBehaviour
{
    [SerializeField] private float _interval = 1f;

    private Button _button;
    public event EventHandler Click;

    private float lastClickRealTime;

    public UnityEvent clickEvent;

    void Awake()
    {
        _button = GetComponent<Button>();
        // Without a Button, an EventTrigger is added so pointer clicks still reach OnClick.
        if (_button == null)
        {
            //If no button, add eventtrigger 
            var trigger = gameObject.AddComponent<EventTrigger>();
            EventTrigger.TriggerEvent triggerHandler = new EventTrigger.TriggerEvent();
            triggerHandler.AddListener((data) => { OnClick(); });
            trigger.triggers.Add(new EventTrigger.Entry() { eventID = EventTriggerType.PointerClick, callback = triggerHandler });
        }
        else
        {

            //if there is a button handle like normal
            _button.onClick.AddListener(OnClick);
        }

    }

    void OnClick()
    {
        // Real time keeps throttling working when Time.timeScale is 0. With an interval of 1, taps
        // at 0.0, 0.4 and 1.1 seconds accept the first and third.
        if (Time.realtimeSinceStartup - lastClickRealTime < _interval) return;
        // Only accepted clicks move the timestamp, so steady rapid tapping fires once per
        // interval.
        lastClickRealTime = Time.realtimeSinceStartup;
        if (Click != null) { Click(this, EventArgs.Empty); }
        clickEvent.Invoke();

    }

}
