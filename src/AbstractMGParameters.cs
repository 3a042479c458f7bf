/*
 * Abstract base component that only carries a parameter set name, editable in the Inspector.
 */
using UnityEngine;

public abstract class AbstractMGParameters : MonoBehaviour {

	public string paramsName = "Parameters Test";
}
