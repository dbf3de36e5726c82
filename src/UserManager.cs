/*
 * A lazily created singleton, not a MonoBehaviour, holding the current User and wrapping
 * PlayerPrefs string storage. SetUser replaces the held User with one parsed from JSON by
 * JsonUtility. Below it are the data classes: User with flat account fields for two robots and
 * their two child profiles each, nested UserRobots and UserGames lists, GameData entries, and
 * BinaryData bundling bytes with a file name and type.
 */
using UnityEngine;
using System.Collections.Generic;
public class UserManager
{
    static UserManager _instance;
	User user = new User ();

	public bool isFirstTime = true;

    /// <summary>
    /// The instance is created on first access and reused on every later call.
    /// </summary>
    public static UserManager sharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UserManager();
            }
            return _instance;
        }
    }



    public void storeData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public string getData(string key)
    {
        // PlayerPrefs.GetString returns an empty string when the key has never been stored.
        return PlayerPrefs.GetString(key);
    }

    public void SetUser(string data)
    {
        // Replaces the held User wholesale rather than merging fields into it.
        user = User.CreateFromJSON(data);
    }

    public void GetUser(string data)
    {
    }

	public User USER{
		set{
			user = value;
		}

		get{
			return user;
		}
	}		

	public void SaveUserData(){
	
	}

}


public class User
{

    public string username = string.Empty;

    public string email = string.Empty;

    public string phonenumber = string.Empty;

    public string password = string.Empty;

	public string parent_user_id = string.Empty;

	public string parent_robot_id = string.Empty;

	public string isAutoLogin = string.Empty;

    public string robot1User1Username = string.Empty;

    public string robot1User1Dateofbirth = string.Empty;

    public string robot1User1Password = string.Empty;

	public string robot1User1_child_profile_id = string.Empty;

    public string robot1User2Username = string.Empty;

    public string robot1User2Dateofbirth = string.Empty;

    public string robot1User2Password = string.Empty;

	public string robot1User2_child_profile_id = string.Empty;

    public string robot2User1Username = string.Empty;

    public string robot2User1Dateofbirth = string.Empty;

    public string robot2User1Password = string.Empty;

	public string robot2User1_child_profile_id = string.Empty;

    public string robot2User2Username = string.Empty;

    public string robot2User2Dateofbirth = string.Empty;

    public string robot2User2Password = string.Empty;

	public string robot2User2_child_profile_id = string.Empty;

    public string robot1Robotname = string.Empty;

    public string robot1Robotid = string.Empty;

    public string robot2Robotname = string.Empty;

    public string robot2Robotid = string.Empty;

	public int bootLoaderUpdate;

	public int appUpdate;

	public UserRobots userRobots = new UserRobots (); 

	public UserGames userGames = new UserGames ();

    /// <summary>
    /// JSON keys must match field names exactly, including case, for values to be filled.
    /// </summary>
    public static User CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<User>(jsonString);
    }
}
[System.Serializable]
public class GameData
{
	public string gameName = string.Empty;

    public string data = string.Empty;

    public int flag;

    public int id;

    public int GameVersion;
}

/// <summary>
/// [Serializable] is required for JsonUtility to fill this type when it is nested inside User. The
/// same applies to UserGames and GameData.
/// </summary>
[System.Serializable]
public class UserRobots
{
	public List<string> userRobots = new List<string> ();

}

[System.Serializable]
public class UserGames
{
	public string botName = string.Empty;

	public List<GameData> game = new List<GameData> ();
}
public class BinaryData  
{
    public byte[] bytes;

    public string fileName;

    public string memeType;

    /// <summary>
    /// Stores the given array reference directly, so later changes to the caller's array are
    /// visible through this object.
    /// </summary>
    public BinaryData(byte[] bytes, string fileName, string memeType)
    {
        this.bytes = bytes;

        this.fileName = fileName;

        this.memeType = memeType;
    }
}
