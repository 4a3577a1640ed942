/*
 * Shows a popup with two overlapping fill bars whenever a stored stat changes, and decays stats
 * over time. Each configured entry with a positive period and a non-empty key loses remove_value
 * from its float in PlayerPrefs once per period while the value is above zero. Show is called on
 * each decay and can also be called from outside; it keeps the popup visible for 8 seconds, and
 * Update hides it afterwards. The first entry also drives blend shape 0 on the player's body mesh.
 */
using UnityEngine;
using UnityEngine.UI;

public class Characteristic : MonoBehaviour
{
    public GameObject disable_obj;

    public Image line_new;
    public Image line_old;
    public Text text_name;

    public Color[] colors;
    float disable_time;

    [System.Serializable]
    public class GYM_characteristic {
        public string name;
        public float removed_time;
        public float remove_value;
        [HideInInspector]
        public float time_value;
        public string pprefs_key;
        public int id_in_localisation = -1;
    }

    public GYM_characteristic[] gym_characteristics;

    void Start()
    {
        if (disable_obj.activeSelf)
        {
            disable_obj.SetActive(false);
        }

        for (int i = 0; i < gym_characteristics.Length; i++)
        {
            if (gym_characteristics[i].removed_time > 0 & gym_characteristics[i].pprefs_key != string.Empty)
            {
                // Time.time starts near zero, so the first decay happens one full period after the
                // scene loads.
                gym_characteristics[i].time_value = gym_characteristics[i].removed_time;
            }
        }
    }

    void Update()
    {
        if (disable_obj.activeSelf && disable_time < Time.time)
        {
            disable_obj.SetActive(false);
            Debug.Log("Disable_characteristic");
        }

        for (int i = 0; i < gym_characteristics.Length; i++)
        {
            if (gym_characteristics[i].removed_time > 0 & gym_characteristics[i].pprefs_key != string.Empty)
            {
                if (Time.time >= gym_characteristics[i].time_value)
                {
                    // The next decay is scheduled before the value check, so a stat at zero keeps
                    // its timer running without changing.
                    gym_characteristics[i].time_value = Time.time + gym_characteristics[i].removed_time;
                    if (PlayerPrefs.GetFloat(gym_characteristics[i].pprefs_key) > 0)
                    {
                        PlayerPrefs.SetFloat(gym_characteristics[i].pprefs_key, PlayerPrefs.GetFloat(gym_characteristics[i].pprefs_key) - gym_characteristics[i].remove_value);
                        // Adding remove_value back rebuilds the value from before the subtraction.
                        // Example: period 60, remove_value 0.1, stored 0.5: after 60 s the stored
                        // value becomes 0.4 and Show(0.5, 0.4, i) runs.
                        Show(PlayerPrefs.GetFloat(gym_characteristics[i].pprefs_key) + gym_characteristics[i].remove_value, PlayerPrefs.GetFloat(gym_characteristics[i].pprefs_key), i);
                        if (i == 0)
                        {
                            Camera.main.GetComponent<StartGame>().Player.GetComponent<GTA_Controller>().body_renderer.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, PlayerPrefs.GetFloat(gym_characteristics[i].pprefs_key));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pushes every decaying entry a full period into the future, counted from now.
    /// </summary>
    public void Refresh_timers() {
        for (int i = 0; i < gym_characteristics.Length; i++)
        {
            if (gym_characteristics[i].removed_time > 0 & gym_characteristics[i].pprefs_key != string.Empty)
            {
                gym_characteristics[i].time_value = Time.time + gym_characteristics[i].removed_time;
            }
        }
    }

    public void Show(float _old, float _new, int id_name)
    {
        disable_time = Time.time + 8f;
        disable_obj.SetActive(true);

        // On a gain the colors[1] bar reaches the new value over the old colors[0] bar; on a loss
        // the colors[2] bar keeps the old length behind the shorter colors[0] bar. The colors
        // array needs at least three entries. Values are used directly as 0 to 1 fill amounts.
        if (_new > _old)
        {
            line_old.color = colors[0];
            line_old.fillAmount = _old;

            line_new.color = colors[1];
            line_new.fillAmount = _new;
        }
        else
        {
            line_old.color = colors[0];
            line_old.fillAmount = _new;

            line_new.color = colors[2];
            line_new.fillAmount = _old;
        }
        // Entries with a localisation id of 0 or more leave the label text unchanged here.
        if (gym_characteristics[id_name].id_in_localisation < 0)
        {
            text_name.text = gym_characteristics[id_name].name;
        }
    }
}
