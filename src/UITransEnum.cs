/// <summary>
/// The common view transitions, named From_2_To, that UIViewObjectList.PerformCommonUITrans carries out.
/// </summary>
public enum UITransEnum
{
    None_2_Loading = 0,
    None_2_AppPolicy,
    AppPolicy_2_Loading,
    Loading_2_MainMenu,
    MainMenu_2_InsertCredits,
    MainMenu_2_MainmenuOptions,
    MainMenu_2_ExternalAd,
    InsertCredits_2_ExternalAd,
    InsertCredits_2_PlayingGame,
    PlayingGame_2_Card,
    Card_2_GameOver,
    InsertCredits_2_MainMenu,
    GameOver_2_MainMenu,
    InsertCredits_2_GameOver,
    Playing_2_PausedView,
    Paused_2_Playing
}
