/*
 * Turns a transform about its vertical axis toward a target while keeping its pitch and roll; a
 * speed of 0 snaps at once, any other speed eases by Time.deltaTime times speed on each call.
 */
using UnityEngine;

public static class LookAt_Rotation
{
	public static void Rotation(Transform me, Transform target, float speed)
	{
		if (speed == 0f)
		{
			me.rotation = Quaternion.Euler(me.rotation.eulerAngles.x, Quaternion.LookRotation(target.position - me.position).eulerAngles.y, me.rotation.eulerAngles.z);
		}
		else
		{
			me.rotation = Quaternion.Lerp(me.rotation, Quaternion.Euler(me.rotation.eulerAngles.x, Quaternion.LookRotation(target.position - me.position).eulerAngles.y, me.rotation.eulerAngles.z), Time.deltaTime * speed);
		}
	}
}
