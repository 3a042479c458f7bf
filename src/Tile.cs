/*
 * Plain data for one board tile: its state, rewards, display text and game object name.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Tile
{
	public enum TileState{ Clue, Reward, Treasure}
	public TileState State;
	public BoardReward[] Reward;
	public string Text;
	public string GameObjectName;
}
