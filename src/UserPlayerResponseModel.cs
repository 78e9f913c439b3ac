/// <summary>
/// Holds a player's numbers (rate, stamina, scenario, gold and five color fields) and keeps one
/// instance in memory. Parse reads every field from JSON as a long and casts it to int. Create
/// starts a record with only userId set. Save stores a non-null model, and Load returns that same
/// reference.
/// </summary>
public class UserPlayerResponseModel
{
    public int userId;
    public int rate;
    public int stamina;
    public int scenario;
    public int gold;
    public int white;
    public int blue;
    public int black;
    public int red;
    public int green;

    /// <summary>
    /// Shared by all callers; it stays null until Save succeeds, so Load returns null before then.
    /// </summary>
    private static UserPlayerResponseModel savedata = null;

    public static UserPlayerResponseModel Create(int userId)
    {
        return new UserPlayerResponseModel{
            userId = userId,
        };
    }

    public static UserPlayerResponseModel Parse(JSONObject json)
    {
        return new UserPlayerResponseModel
        {
            userId      = (int)json.GetField("user_id").i,
            rate        = (int)json.GetField("rate").i,
            stamina     = (int)json.GetField("stamina").i,
            scenario    = (int)json.GetField("scenario").i,
            gold        = (int)json.GetField("gold").i,
            white       = (int)json.GetField("white").i,
            blue        = (int)json.GetField("blue").i,
            black       = (int)json.GetField("black").i,
            red         = (int)json.GetField("red").i,
            green       = (int)json.GetField("green").i,
        };
    }

    public static bool Save(UserPlayerResponseModel target)
    {
        if( target == null ){
            return false;
        }
        // A later Save replaces the stored model, and Load returns the newest one.
        savedata = target;
        return true;
    }

    public static UserPlayerResponseModel Load()
    {
        return savedata;
    }
}
