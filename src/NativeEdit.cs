using UnityEngine;

/// <summary>
/// The native keyboard edit box of an input. Without a native box the typing goes through the
/// UIInput itself: the text is its value and "done" is its submit.
/// </summary>
public class NativeEdit
{
    private UIInput m_input;

    public NativeEdit(UIInput input)
    {
        m_input = input;
    }

    /// <summary>
    /// Where the native box would be laid over the input; there is no native box to place.
    /// </summary>
    public void SetRectNative(Transform rect)
    {
    }

    public void SetTextNative(string text)
    {
        if (m_input != null)
        {
            m_input.value = text;
        }
    }

    public void SetClickDoneEvent(EventDelegate.Callback callback)
    {
        if (m_input != null)
        {
            EventDelegate.Add(m_input.onSubmit, callback);
        }
    }
}
