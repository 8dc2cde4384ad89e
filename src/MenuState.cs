/// <summary>
/// The screens of Menu and MenuSecondary. MainMenu comes first, so a new menu opens on the main menu.
/// </summary>
public enum MenuState
{
	MainMenu,
	LevelSelection,
	LiteLevelSelection,
	Credits,
	LoadLevel
}
