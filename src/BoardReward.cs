/// <summary>
/// A reward placed on a board tile (Tile.Reward, TileConfig.Reward). Nothing reads its members yet.
/// </summary>
[System.Serializable]
public class BoardReward {
}
