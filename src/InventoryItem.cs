/// <summary>
/// An item of the inventory bar (InventoryEventArgs); its prefab is Resources/Prefabs/PrefabName.
/// </summary>
public class InventoryItem
{
	public string PrefabName;
}
