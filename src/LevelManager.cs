/// <summary>
/// The build index of the level last finished, for the results scene.
/// </summary>
public class LevelManager {
	public static int LastLevel = 0;
}
