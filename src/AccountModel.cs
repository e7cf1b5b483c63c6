/// <summary>
/// Login choices of the account pages. AccountNewGame asks the next "init" request to start a new
/// game on this account; it is cleared once the models are set up after login.
/// </summary>
public class AccountModel
{
    public static bool AccountNewGame { get; set; }

    public static void Init()
    {
        AccountNewGame = false;
    }
}
