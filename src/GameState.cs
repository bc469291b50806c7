// GS_NONE (0) means "no pending state"; UIPause tests the paused-from state against GS_Game_Play.
public enum GameState
{
	GS_NONE = 0,
	GS_Battle_Pre = 1,
	GS_Game_Play = 2,
	GS_Select_AttackItem,
	GS_Game_Pause,
	GS_Game_Over,
}
