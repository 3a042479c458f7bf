/*
 * Scrolls the main texture sideways in cycles. It waits stopTime seconds, then moves the offset by
 * offsetSpeed per second until it is one unit past originOffset, snaps back and pauses again.
 */
using UnityEngine;

public class TextureOffset : MonoBehaviour {
	
	public float originTilingX = 1;
	public float originTilingY = 1;
	public float originOffset;
	public float offsetSpeed = 1;
	public float stopTime = 2;

	private float offset;
	private float currentStopTime;
	private bool stopped = true;

	void Start()
	{
		offset = originOffset;
		renderer.material.SetTextureScale("_MainTex", new Vector2(originTilingX, originTilingY));
	}

	void Update () 
	{
		if(stopped)
		{
			currentStopTime += Time.deltaTime;
			if(currentStopTime >= stopTime)
			{
				currentStopTime = 0;
				stopped = false;
			}
		}
		else
		{
			offset+= Time.deltaTime * offsetSpeed;
			
			renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
			
			// With offsetSpeed 1, each scroll lasts about one second before the two-second stop.
			if(offset >= originOffset + 1)
			{
				offset = originOffset;
				stopped = true;
			}
		}
	}
}
