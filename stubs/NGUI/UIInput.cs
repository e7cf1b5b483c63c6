// Stand-in for NGUI: UIInput, a text field; the host types by setting value and calling Submit().
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    public enum KeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7,
    }

    public enum OnReturnKey
    {
        Default,
        Submit,
        NewLine,
    }

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput = false;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public string savedAs;
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;

    string mValue = "";
    string mDefaultText = "";
    bool mDoInit = true;

    public string defaultText
    {
        get
        {
            Init();
            return mDefaultText;
        }
        set
        {
            Init();
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    public string value
    {
        get
        {
            Init();
            return mValue;
        }
        set
        {
            Init();
            string v = Validate(value ?? "");
            if (mValue != v)
            {
                mValue = v;
                UpdateLabel();
                ExecuteOnChange();
            }
        }
    }

    [System.Obsolete("Use UIInput.value instead")]
    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (!value)
            {
                if (isSelected)
                {
                    UICamera.selectedObject = null;
                }
            }
            else
            {
                UICamera.selectedObject = gameObject;
            }
        }
    }

    void Init()
    {
        // Placeholder art has no prefab link: the field shows its text in the label the layout puts
        // below it, else in a label of its own object.
        if (label == null && gameObject.IsPlaceholder)
        {
            foreach (UILabel below in GetComponentsInChildren<UILabel>(true))
            {
                if (below.m_laid_out)
                {
                    label = below;
                    break;
                }
            }
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }
        }
        if (mDoInit && label != null)
        {
            mDoInit = false;
            mDefaultText = label.text;
        }
    }

    void Start()
    {
        Init();
        if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs))
        {
            value = PlayerPrefs.GetString(savedAs);
        }
        else
        {
            UpdateLabel();
        }
    }

    // applies the character limit, the validation and onValidate to the whole text
    public string Validate(string val)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char ch in val)
        {
            if (characterLimit > 0 && sb.Length >= characterLimit)
            {
                break;
            }
            char c = onValidate != null ? onValidate(sb.ToString(), sb.Length, ch) : Validate(sb.ToString(), sb.Length, ch);
            if (c != 0)
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                return (char)0;
            case Validation.Float:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                if (ch == '.' && !text.Contains(".")) return ch;
                return (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
            case Validation.Username:
                return char.IsLetterOrDigit(ch) && ch < 128 ? char.ToLowerInvariant(ch) : (char)0;
            case Validation.Name:
                // This stub only filters; NGUI's Name rule also capitalises the first letter of
                // each word and lowercases the other letters.
                return char.IsLetter(ch) || ch == ' ' || ch == '\'' ? ch : (char)0;
        }
        return ch;
    }

    public void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        // An empty field shows the default text here even while it is selected, whereas NGUI shows
        // an empty field there for typing while it has focus.
        if (string.IsNullOrEmpty(mValue))
        {
            label.text = mDefaultText;
        }
        else if (inputType == InputType.Password)
        {
            label.text = new string('*', mValue.Length);
        }
        else
        {
            label.text = mValue;
        }
    }

    protected void ExecuteOnChange()
    {
        if (current == null && EventDelegate.IsValid(onChange))
        {
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }

    public void Submit()
    {
        if (NGUITools.GetActive(this))
        {
            if (current == null)
            {
                current = this;
                try
                {
                    EventDelegate.Execute(onSubmit);
                }
                finally
                {
                    current = null;
                }
            }
            if (!string.IsNullOrEmpty(savedAs))
            {
                PlayerPrefs.SetString(savedAs, mValue);
            }
        }
    }

    // a tap (or the code) focuses the field
    public void OnClick()
    {
        if (NGUITools.GetActive(this))
        {
            isSelected = true;
        }
    }

    public void RemoveFocus()
    {
        isSelected = false;
    }

    void OnSelect(bool isSelected)
    {
        if (isSelected)
        {
            selection = this;
        }
        else if (selection == this)
        {
            selection = null;
        }
    }

    void OnSubmit()
    {
        Submit();
    }
}
