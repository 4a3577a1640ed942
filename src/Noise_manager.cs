/*
 * Tracks a noise level that is shown as a UI fill bar. The owner must call Enable before
 * add_Noise, because the Animator it uses is found there, and must call Update itself each frame,
 * since this is a plain serializable object. The level falls by a fixed step on each call and the
 * bar eases toward it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Noise_manager : System.Object
{
	[HideInInspector]
	public Image image_noise_line;

	public float noise_lvl = 0f;

	public float old_noise_lvl = 0f;

	private Animator anim;

	[HideInInspector]
	public bool isEnable = false;

	public void Update()
	{
		if (isEnable)
		{
			if (noise_lvl > 0f)
			{
				// The drop is per call, not per second: a level of 0.5 reaches 0 after 122 calls.
				noise_lvl -= 0.0041f;
			}
			if (noise_lvl < 0f)
			{
				noise_lvl = 0f;
			}
			if (old_noise_lvl != noise_lvl)
			{
				old_noise_lvl = Mathf.Lerp(old_noise_lvl, noise_lvl, Time.deltaTime * 5f);
				image_noise_line.fillAmount = old_noise_lvl;
			}
		}
	}

	public void add_Noise(float add_value)
	{
		anim.Play("Enter_State");
		noise_lvl += add_value;
	}

	public void Enable(bool t_isEnable)
	{
		isEnable = t_isEnable;
		if (!image_noise_line)
		{
			image_noise_line = Camera.main.GetComponent<UI_element>().image_noise_line;
		}
		if (!anim)
		{
			anim = image_noise_line.transform.parent.GetComponent<Animator>();
		}
		image_noise_line.transform.parent.gameObject.SetActive(t_isEnable);
		image_noise_line.fillAmount = 0f;
		noise_lvl = 0f;
		old_noise_lvl = 0f;
	}
}
