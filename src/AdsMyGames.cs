/*
 * Shows a cross-promotion banner, fetched from a remote server, at most on some app launches, and
 * reports clicks on it. The very first launch only sets a flag. Later launches count down a stored
 * skip counter and fetch once it reaches zero. The fetch is a chain of coroutines, each starting
 * the next only on success: a connectivity check, then the current ad number, then a store id,
 * then the banner image, which finally shows the panel. The two button handlers close the chain:
 * clicking stores the ad number so the same ad is not offered again, and closing rearms the skip
 * counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsMyGames : MonoBehaviour
{
    public GameObject PanelBaner;
    Texture2D textureAds;
    public Image imageBanerAds;
    /// <summary>
    /// Launches left to skip before the next fetch; persisted under "tempClose" so the countdown
    /// survives restarts.
    /// </summary>
    int tempClose;

    /// <summary>
    /// Ad number from the server; compared with the stored "numberAds" and saved when the banner is
    /// clicked.
    /// </summary>
    int numberAdsServer;

    public int closeAds = 5; // Количество игр до первого показа (5).
    public string comGame;

    /// <summary>
    /// 1 when the system language is Russian, otherwise 0; sent with each request and used in the
    /// banner image name, so each language gets its own ad line.
    /// </summary>
    int numberLine;

    /// <summary>
    /// Store id of the promoted game; empty means ButtonAds does nothing.
    /// </summary>
    string urlGames = string.Empty;

    private void Start() {
        // GetInt returns 0 for a missing key, so only a launch with no saved flag takes this
        // branch and shows nothing.
        if (PlayerPrefs.GetInt("firstStartGame") == 0)
        {
            PlayerPrefs.SetInt("firstStartGame", 1);
        }
        else {
            tempClose = PlayerPrefs.GetInt("tempClose");
            // The counter stays at 0 until ButtonClose rearms it, so every launch fetches while
            // the banner is ignored or the ad number has not changed.
            if (tempClose <= 0) {
                if (Application.systemLanguage.ToString() == "Russian")
                {
                    numberLine = 1;
                }
                else {
                    numberLine = 0;
                }
                StartCoroutine(GetOnline());
            }
            else {
                // Example: after ButtonClose sets 5, the next five launches store 4, 3, 2, 1, 0,
                // and the sixth launch fetches.
                tempClose -= 1;
                PlayerPrefs.SetInt("tempClose", tempClose);
            }
        }
    }

    IEnumerator GetOnline()
    {
        WWWForm form = new WWWForm();

        form.AddField("command", "internetConnect");


        WWW www = new WWW("http://ads.example/myAds/sendClickAds.php", form); // запрос на сервер
                                                                    // выполняем запрос и ждем ответ
        yield return www;
        if (www.error != null)
        {
            print("Ошибка: " + www.error); // если есть ошибка то выводим ее в консоль
            yield break;
        }
        // Any reply other than exactly "online", including an empty one, silently ends the chain.
        if (www.text == "online")
        {
            StartCoroutine(GetLinkOnGame());
        }
    }

    IEnumerator GetLinkOnGame()
    {
        WWWForm form = new WWWForm();

        form.AddField("command", "checkNewAds");
        form.AddField("numberLine", numberLine.ToString());


        WWW www = new WWW("http://ads.example/myAds/sendClickAds.php", form); // запрос на сервер
                                                                    // выполняем запрос и ждем ответ
        yield return www;
        if (www.error != null)
        {
            print("Ошибка: " + www.error); // если есть ошибка то выводим ее в консоль
            yield break;
        }

        // The reply is read as a plain integer ad number.
        numberAdsServer = int.Parse(www.text);



        int getNumberAds = PlayerPrefs.GetInt("numberAds");
        // A matching number means this ad was already clicked, so nothing is fetched or shown.
        if (getNumberAds != numberAdsServer)
        {

            // Получаем ссылку.

            form = new WWWForm();

            form.AddField("command", "checkLinkGame");
            form.AddField("numberLine", numberLine.ToString());


            www = new WWW("http://ads.example/myAds/sendClickAds.php", form); // запрос на сервер
                                                                        // выполняем запрос и ждем ответ
            yield return www;
            if (www.error != null)
            {
                print("Ошибка: " + www.error); // если есть ошибка то выводим ее в консоль
                yield break;
            }

            urlGames = www.text;


            if (urlGames != string.Empty)
            {
                StartCoroutine(GetBanerAds());
            }
        }

    }
    IEnumerator GetBanerAds()
    {

        WWW www = new WWW("http://ads.example/myAds/AdsBaner_" + numberLine + ".png"); // запрос на сервер
                                                                       // выполняем запрос и ждем ответ
        yield return www;
        if (www.error != null)
        {
            print("Ошибка: " + www.error); // если есть ошибка то выводим ее в консоль
            yield break;
        }

        textureAds = www.texture;
        // Wraps the whole downloaded texture in a sprite with a centered pivot at 100 pixels per
        // unit.
        imageBanerAds.sprite = Sprite.Create(textureAds, new Rect(0, 0, textureAds.width, textureAds.height), new Vector2(0.5f, 0.5f), 100.0f);
        PanelBaner.SetActive(true);
    }

    IEnumerator SendLinkClick()
    {
        WWWForm form = new WWWForm();

        form.AddField("command", "clickAds");
        form.AddField("fromGame", comGame);
        // The ad number sent here is the one fetched during this launch.
        form.AddField("numberAdsServer", numberAdsServer);
        form.AddField("numberLine", numberLine);

        WWW www = new WWW("http://ads.example/myAds/sendClickAds.php", form); // отправляем клик на рекламу
        yield return www;
    }

    public void ButtonAds() {
        if (urlGames != string.Empty)
        {
            Application.OpenURL("market://details?id=" + urlGames);
            // Saving the number makes later fetches skip this ad until the server reports a
            // different one.
            PlayerPrefs.SetInt("numberAds", numberAdsServer);
            StartCoroutine(SendLinkClick());

            PanelBaner.SetActive(false);
        }
    }

    public void ButtonClose() {
        PanelBaner.SetActive(false);
        // Rearms the countdown, so the banner is skipped for the next closeAds launches.
        tempClose = closeAds;
        PlayerPrefs.SetInt("tempClose", tempClose);
    }
}
