// The host's builders for the prefabs whose scripts the game needs: one call per area.
namespace Player
{
	static partial class Prefabs
	{
		public static void RegisterAll()
		{
			RegisterWorldMap();
			RegisterBoard();
			RegisterStageEnd();
			RegisterPopups();
		}
	}
}
