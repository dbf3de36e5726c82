/*
 * Compile-time string constants collected in one class so other code can refer to them by name.
 * The class derives from MonoBehaviour but declares no behaviour of its own.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    /// <summary>
    /// Each value is used exactly as written. Two of them contain a comma followed by a space, so
    /// any lookup against them must match that exact text.
    /// </summary>
    public const string PLAY_OR_SELECTION = "Play,Selection_SFX_Converted_Compressed";

    public const string REWIND_OR_BACK = "Rewind, Back_SFX_Converted_Compressed";

    public const string STOP_OR_PAUSE = "Stop, Pause_SFX_Converted_Compressed";

    public const string PAGE_TURN = "Page_Turn_New_SFX_Converted_Compressed";

    public const string AMBIENT_SOUND_1 = "AmbientSound1";

    public const string AMBIENT_SOUND_2 = "AmbientSound2";

    public const string CLIP_VOL = "clipvol";

    public const string AMB_VOL = "ambvol";

    public const string FIRST_TIME = "firsttime";

    public const string SESSION_PLAYED_COUNT = "Number of times played";

    public const string DURATION = "Played Duration";

}
