/// <summary>
/// Declares an event hub keyed either by a string name or an int ID, with two handler delegate
/// types, EventHandlerFunction and DataEventHandlerFunction. Listeners are added and removed per
/// key and handler; dispatchEvent fires a key with or without a data object, dispatch repeats its
/// four signatures, and clearEvents takes no arguments.
/// </summary>
public interface IDispatcher
{
    //Init
    void addEventListener(string eventName, EventHandlerFunction handler);
    void addEventListener(int eventID, EventHandlerFunction handler);

    void addEventListener(string eventName, DataEventHandlerFunction handler);
    void addEventListener(int eventID, DataEventHandlerFunction handler);

    //Remove
    void removeEventListener(string eventName, EventHandlerFunction handler);
    void removeEventListener(int eventID, EventHandlerFunction handler);

    void removeEventListener(string eventName, DataEventHandlerFunction handler);
    void removeEventListener(int eventID, DataEventHandlerFunction handler);

    //Dispatch
    void dispatchEvent(int eventID);
    void dispatchEvent(int eventID, object data);

    void dispatchEvent(string eventName);
    void dispatchEvent(string eventName, object data);

    //short
    void dispatch(int eventID);
    void dispatch(int eventID, object data);
    void dispatch(string eventName);
    void dispatch(string eventName, object data);

    //Clear
    void clearEvents();
}
