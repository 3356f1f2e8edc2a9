/// <summary>
/// The chosen difficulty level (0 to 4, default 2; OptionsMenu saves it as "Difficulty" and
/// TitleMenu reads it back) and the damage scale that level 2 adapts.
/// </summary>
public static class Difficulty
{
	public static int difficultyLevel = 2;
	public static float DifficultyScale = 1;
}
