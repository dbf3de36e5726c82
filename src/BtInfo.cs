/// <summary>
/// Robot connection figures; ConnectionSuccess counts the game's starts on a connected robot.
/// </summary>
public class BtInfo
{
    static BtInfo _instance;

    public int ConnectionSuccess;

    public static BtInfo INSTANCE
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BtInfo();
            }
            return _instance;
        }
    }
}
