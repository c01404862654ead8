/// <summary>
/// The views that GameManager.ShowView switches between.
/// </summary>
public enum UI_VIEW_TYPE
{
	LOADING,
	MAIN_MENUS,
	IN_GAME,
	CAR_SHOP,
	MORE_GAMES,
	SCORE,
	GAME_OVER,
	GAME_PAUSE
}
