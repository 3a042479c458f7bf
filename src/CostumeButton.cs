/*
 * Tags a button object with a costume name and has no behaviour of its own.
 */
using UnityEngine;

public class CostumeButton : MonoBehaviour {
	public string costumeName;
}
