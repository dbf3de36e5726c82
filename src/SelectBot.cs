/*
 * At start, checks whether the current game is in the user's game list and reports a disabled or
 * missing game. Connect forwards the chosen dropdown caption as the robot name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBot : MonoBehaviour {
    public Text connectingBot;


    
    void Start() {
        bool game_found_flag = false;
        // Every entry is scanned with no early break. A match with flag 0 gets the enable prompt,
        // and no match at all gets the missing-data message.
        for(int i = 0; i <UserManager.sharedInstance.USER.userGames.game.Count ; i++) {
            if(UserManager.sharedInstance.USER.userGames.game[i].gameName == AndroidInterface.INSTANCE.gameName) {
                if (UserManager.sharedInstance.USER.userGames.game[i].flag == 0) {
                    connectingBot.text = "Please enable game from My Miko app.";
                }
                game_found_flag = true;
            }
        }

        if (!game_found_flag) {
            connectingBot.text = "Game data not available.";
        }
    }



    public void OnBotSelected(Dropdown d) {
        print(d.captionText.text);
    }

    public void OnConnect(Dropdown d) {
        print(d.captionText.text);
        AndroidInterface.INSTANCE.RobotConnect(d.captionText.text);
        connectingBot.text = "Connecting " + d.captionText.text;
    }
}
