using System.Collections;

/// <summary>
/// Command window view: a command line input and the label with the last answer.
/// </summary>
public class CMDView : WindowBaseView
{
    public void view_run_btn(Hashtable hash_param)
    {
        m_ui_container["answer_lb"].text = (string)hash_param["answer"];
    }

    public void view_answer(Hashtable hash_param)
    {
        m_ui_container["answer_lb"].text += "\r\n" + (string)hash_param["answer"];
    }
}
