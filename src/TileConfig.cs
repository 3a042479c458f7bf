using UnityEngine;

public class TileConfig : MonoBehaviour {
		
	/// <summary>
	/// Index is the index in the 2D array [N, M], value of the 1D index K = (N * M) - 1
	/// </summary>
	public int Index = 0;
	
	/// <summary>
	/// Kept in the same order as Tile.TileState so a cast by number maps Clue, Reward and Treasure
	/// alike.
	/// </summary>
	public enum TileState{ Clue, Reward, Treasure}
	/// <summary>
	/// Content type is the tile's type
	/// </summary>
	public TileState ContentType = TileState.Clue;
	
	/// <summary>
	/// Rewards are the BoardReward that are on the table and have been found.
	/// </summary>
	public BoardReward[] Reward = null;
	
	public enum ObjectKind{ Blanc, Map_Costume, Map_Game}
	/// <summary>
	/// RewardKind enumerates the different types of rewards that can be obtained when you reach this tile
	/// </summary>
	public ObjectKind RewardKind = ObjectKind.Blanc;
	
	/// <summary>
	/// Object to spawn.
	/// </summary>
	public string ObjectToSpawn = null;
	
	/// <summary>
	/// Returns the enum member name, so renaming a member changes the string callers get.
	/// </summary>
	public string GetKindAsString()
	{
		return RewardKind.ToString();	
	}
}
