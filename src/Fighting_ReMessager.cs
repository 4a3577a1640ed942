/*
 * Forwards aggressor and damage-animation calls unchanged to the assigned Fighting component.
 */
using UnityEngine;

public class Fighting_ReMessager : MonoBehaviour {

	public Fighting scr_Fighting;

	public void Take_Agressor(Transform tr){
		scr_Fighting.Take_Agressor(tr);
	}

	public void Take_dammage_anim(int i){
		scr_Fighting.Take_dammage_anim(i);
	}
}
