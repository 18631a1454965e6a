/*
 * Maps the slider value to camera height in reverse: 0 gives worldY and 1 gives 0; for example,
 * 0.25 with worldY 64 gives 48.
 */
using UnityEngine;

public class zslider : MonoBehaviour {

	
	public void vlauechange()
	{
		cameracenter.Instance.transform.position = new Vector3(cameracenter.Instance.transform.position.x,World.Instance.worldY*(1f-GetComponent<UISlider>().value),cameracenter.Instance.transform.position.z);
		Debug.LogError("VAL:"+GetComponent<UISlider>().value);
	}
}
