namespace Puzzle.Social
{
	/// <summary>
	/// A message received in the message center: a Facebook app request (RequestNode) or a gift
	/// from the game server (GiftCrystal).
	/// </summary>
	public interface IReceptionMessage
	{
	}
}
