using System;
using UnityEngine;

/// <summary>
/// The device's account: its rid (made once), mail and password, kept in PlayerPrefs, and the
/// account replacement the login waits on.
/// </summary>
public class AccountUtil
{
    private const string KEY_RID = "account_rid";
    private const string KEY_MAIL = "account_mail";
    private const string KEY_PASSWORD = "account_password";

    // The account that held the device before the last replacement.
    public static string curHolder = string.Empty;
    public static string lastPassword = string.Empty;

    public static string AccountRid
    {
        get
        {
            string rid = PlayerPrefs.GetString(KEY_RID, string.Empty);
            if (string.IsNullOrEmpty(rid))
            {
                rid = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(KEY_RID, rid);
            }
            return rid;
        }
    }

    public static string AccountMail
    {
        get { return PlayerPrefs.GetString(KEY_MAIL, string.Empty); }
        set { PlayerPrefs.SetString(KEY_MAIL, value ?? string.Empty); }
    }

    public static string AccountPassword
    {
        get { return PlayerPrefs.GetString(KEY_PASSWORD, string.Empty); }
        set { PlayerPrefs.SetString(KEY_PASSWORD, value ?? string.Empty); }
    }

    // Set while the player is asked to change account; the account input clears it.
    public static bool IsAccountReplace { get; set; }

    public static void ReplaceAccount()
    {
        curHolder = AccountMail;
        lastPassword = AccountPassword;
        IsAccountReplace = true;
    }
}
