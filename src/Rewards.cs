using UnityEngine;

/// <summary>
/// Shows a pickup only inside a window after the last claim. Claims advance a day counter that
/// indexes the money array.
/// </summary>
public class Rewards : MonoBehaviour {

    int years, months, days, hours, minutes, seconds, day, hour, minute, second, time, CurrentTime, Duration;

    [System.Serializable]
    public class RewardsDuration {
        public int Days, Hours, Minutes, Seconds;
    }
    public RewardsDuration DurationTime;
    public int[] money;

	// Use this for initialization
	void Start () {
        UpdateTime();
        CheckReward();
	}

    void UpdateTime() {
        // Example: 1 day gives 86400 seconds.
        Duration = ((DurationTime.Days * 24 + DurationTime.Hours) * 60 + DurationTime.Minutes) * 60 + DurationTime.Seconds;
        // One reading of the clock, so the parts cannot straddle a change of second, day or year.
        System.DateTime now = System.DateTime.Now;
        years = now.Year;
        months = now.Month;
        days = now.Day;
        hours = now.Hour;
        minutes = now.Minute;
        seconds = now.Second;

        day = 0;
        // Counts seconds from the start of 2000, using full years and months before this one plus
        // the elapsed days, so a claim late in a year still lies before the new year's times. A
        // year has 337 days besides February.
        for (int y = 2000; y < years; y++) { day += 337 + getNumberOfDays(2, y); }
        if (months != 1) { for (int i = 1; i < months; i++) { day += getNumberOfDays(i, years); } }
        day += days - 1;
        CurrentTime = (((day * 24 + hours - 1) * 60 + minutes - 1) * 60 + seconds);    
    }

    public static int getNumberOfDays(int m, int y) {
        // leap is 1 in leap years and 0 otherwise. For example, 2024 and 2000 give 1, while 1900 and
        // 2023 give 0.
        int leap = (((1 - (((y % 4) + 2) % ((y % 4) + 1))) * (((y % 100) + 2) % ((y % 100) + 1))) + (1 - (((y % 400) + 2) % ((y % 400) + 1))));
        // Example: February gives 29 when leap is 1 and 28 when it is 0, and January gives 31.
        return (28 + (((m + (m / 8)) % 2) + ((2 % m) + ((1 + leap) / m)) + (1 / m) - (leap / m)));
    }

    void CheckReward() {
        // && binds tighter than ||, so a missing RewardTime key shows the pickup by itself.
        // Otherwise it shows only between Duration and 2 * Duration after the last claim.
        if (CurrentTime > PlayerPrefs.GetInt("RewardTime") + Duration && CurrentTime < PlayerPrefs.GetInt("RewardTime") + 2 * Duration || !PlayerPrefs.HasKey("RewardTime")) {
            transform.GetChild(0).GetComponent<RadarTarget>().enabled = true;
            gameObject.SetActive(true);
            Debug.Log("disable reward for " + (2 * Duration - (CurrentTime - PlayerPrefs.GetInt("RewardTime"))) + "sec");
        } else if (CurrentTime > PlayerPrefs.GetInt("RewardTime") + 2 * Duration) {
            transform.GetChild(0).GetComponent<RadarTarget>().enabled = true;
            gameObject.SetActive(true);
            // Once more than 2 * Duration has passed, the streak restarts from day one.
            PlayerPrefs.DeleteKey("RewardTime");
            PlayerPrefs.DeleteKey("RewardDay");
            Debug.Log("restart rewards");
        } else {
            transform.GetChild(0).GetComponent<RadarTarget>().enabled = false;
            gameObject.SetActive(false);
            Debug.Log("wait for reward for " + (Duration - (CurrentTime - PlayerPrefs.GetInt("RewardTime"))) + "sec");
        }    
    }

    public void TakeReward() {
        UpdateTime();
        PlayerPrefs.SetInt("RewardTime", CurrentTime);
        // The counter stops at money.Length, so the last entry keeps repeating.
        PlayerPrefs.SetInt("RewardDay", PlayerPrefs.GetInt("RewardDay") < money.Length ? PlayerPrefs.GetInt("RewardDay") + 1 : PlayerPrefs.GetInt("RewardDay"));
        transform.GetChild(0).GetComponent<RadarTarget>().enabled = false;
        gameObject.SetActive(false);
        Debug.Log(PlayerPrefs.GetInt("RewardDay"));
        // The reward for day n is money[n - 1], so money needs at least one entry.
        PlayerPrefs.SetInt("pl_m", PlayerPrefs.GetInt("pl_m") + money[PlayerPrefs.GetInt("RewardDay") - 1]);
        Camera.main.GetComponent<UI_element>().pl_m += money[PlayerPrefs.GetInt("RewardDay") - 1];
    }
}
