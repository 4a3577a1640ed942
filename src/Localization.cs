/*
 * Selects the active SmartLocalization language and copies its strings into public static fields
 * so other code can read them without a reference to this component. Awake restores the saved
 * language index and fills the fields. change_lang moves to the next language in the list, saves
 * the choice and fills them again. Both call paths switch LanguageManager before reading, because
 * select_lang only reads text from whichever language is active at that moment.
 */
using UnityEngine;
using SmartLocalization;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Language codes passed to LanguageManager.ChangeLanguage; the saved "language" value is an
    /// index into this list, so changing the order changes which language existing saves load.
    /// </summary>
    public string[] langs = new string[] { "en", "ru", "ja", "ko", "pt", "zh-CN", "fr", "de", "es", "id", "it", "tr" };

    /// <summary>
    /// Index into langs; PlayerPrefs returns 0 when nothing is saved, so a first run starts with
    /// "en".
    /// </summary>
    int language;

    /// <summary>
    /// Static strings are shared by every instance and keep the values from the last select_lang
    /// call made by any instance.
    /// </summary>
    public static string menu_start_game;
    public static string menu_continue_game;

    public static string menu_options;
    public static string menu_options_sound;
    public static string menu_options_language;
    public static string menu_options_reset_game;
    public static string menu_options_info;
    public static string menu_language_name;
    public static string menu_language_choose;
    public static string back;
    public static string yes;
    public static string no;
    public static string text_free_money_info;
    public static string text_traffic_density;
    public static string rate_game;
    public static string rate_start;
    public static string rate_thanks;
    public static string rate_confirm;
    public static string store_text_Starter_Kit;
    public static string store_text_Money;
    public static string store_text_Weapon;
    public static string store_text_Ammo;
    public static string game_continue;
    public static string game_quit;
    public static string Text_Timer;
    public static string Text_lvl_mission;
    public static string Text_Free_Place;
    public static string pizzeria_for_eat_click;
    public static string pizzeria_food;
    public static string pizzeria_meal;
    public static string pizzeria_cost;
    public static string pizzeria_hotdog;
    public static string pizzeria_burger;
    public static string pizzeria_pizza;
    public static string pizzeria_menu;
    public static string pizzeria_are_you_wanted;
    public static string pizzeria_exit;
    public static string gym_amount;
    public static string gym_power;
    public static string gym_speed;
    public static string gym_muscles;
    public static string gym_move_speed;

    /// <summary>
    /// Array sizes match the highest index select_lang fills plus one: 6, 51 and 37 entries.
    /// </summary>
    public static string[] mission_if = new string[6];
    public static string[] mission_text = new string[51];
    public static string[] mission_task = new string[37];

    void Awake()
    {
        language = PlayerPrefs.GetInt("language");
        // The language must be changed before select_lang runs, or the fields would be filled from
        // the previous language.
        LanguageManager.Instance.ChangeLanguage(langs[language]);

        // Running in Awake fills the static strings before any Start method in the scene runs.
        select_lang();
    }

    public void change_lang() {
        // Cycles through the list and wraps to the first entry after the last. Example with 12
        // codes: index 2 ("ja") becomes 3 ("ko"), and index 11 ("tr") becomes 0 ("en").
        if (language != langs.Length - 1)
        {
            language++;
        }
        else {
            language = 0;
        }
        // Switch first, then save, then refresh the strings, so the fields always match the active
        // language.
        LanguageManager.Instance.ChangeLanguage(langs[language]);
        PlayerPrefs.SetInt("language", language);
        select_lang();
    }

    /// <summary>
    /// Every field is reassigned on each call, so all strings follow a language change together.
    /// Field names do not always match their keys, so check the key string when editing a line.
    /// </summary>
    public void select_lang() {
        // Reads key "menu_new_game", not a key with the field's own name.
        menu_start_game = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_new_game");
        menu_continue_game = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_continue_game");

        menu_options = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_options");
        menu_options_sound = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_options_sound");
        // The language-related fields read the shortened keys "menu_options_lang",
        // "menu_lang_name" and "menu_lang_choose".
        menu_options_language = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_options_lang");
        menu_language_name = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_lang_name");
        menu_language_choose = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_lang_choose");
        menu_options_reset_game = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_reset_game");
        // menu_options_info reads key "menu_delete_saves".
        menu_options_info = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_delete_saves");

        back = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_back");
        yes = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_yes");
        no = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_no");
        text_free_money_info = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_free_money");

        rate_game = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_rate");
        rate_start = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_rate_please");
        rate_thanks = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_rate_thanks");
        rate_confirm = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_rate_confirm");

        store_text_Starter_Kit = SmartLocalization.LanguageManager.Instance.GetTextValue("store_starter");
        store_text_Money = SmartLocalization.LanguageManager.Instance.GetTextValue("store_money");
        store_text_Weapon = SmartLocalization.LanguageManager.Instance.GetTextValue("store_weapon");
        store_text_Ammo = SmartLocalization.LanguageManager.Instance.GetTextValue("store_ammo");

        // Reads the same key as menu_continue_game, so both fields always hold the same text.
        game_continue = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_continue_game");
        // game_quit reads key "menu_menu".
        game_quit = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_menu");

        Text_Timer = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_conf_timer");
        Text_lvl_mission = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_conf_lvl");
        Text_Free_Place = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_conf_place");

        pizzeria_for_eat_click = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_for_eat");
        pizzeria_food = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_food");
        pizzeria_meal = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_meal");
        pizzeria_cost = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_cost");
        pizzeria_hotdog = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_hotdog");
        pizzeria_burger = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_burger");
        pizzeria_pizza = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_pizza");
        pizzeria_menu = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_menu");
        pizzeria_are_you_wanted = SmartLocalization.LanguageManager.Instance.GetTextValue("piz_are_you");
        // Uses the key "exit" without the "piz_" prefix the other pizzeria keys have.
        pizzeria_exit = SmartLocalization.LanguageManager.Instance.GetTextValue("exit");

        gym_amount = SmartLocalization.LanguageManager.Instance.GetTextValue("gym_amount");
        gym_power = SmartLocalization.LanguageManager.Instance.GetTextValue("gym_power");
        gym_speed = SmartLocalization.LanguageManager.Instance.GetTextValue("gym_speed");
        gym_muscles = SmartLocalization.LanguageManager.Instance.GetTextValue("gym_muscles");
        gym_move_speed = SmartLocalization.LanguageManager.Instance.GetTextValue("gym_move_speed");

        // Array index and key number are not the same. Indexes 0 to 10 read mis_text000 to
        // mis_text010, indexes 11 to 25 read mis_text300 to mis_text314, and indexes 26 to 50 read
        // mis_text400 to mis_text424. Example: mission_text[30] holds mis_text404.
        mission_text[0] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text000");
        mission_text[1] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text001");
        mission_text[2] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text002");
        mission_text[3] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text003");
        mission_text[4] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text004");
        mission_text[5] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text005");
        mission_text[6] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text006");
        mission_text[7] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text007");
        mission_text[8] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text008");
        mission_text[9] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text009");
        mission_text[10] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text010");
        // Key numbering jumps from 010 to 300 here while the array index keeps counting up.
        mission_text[11] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text300");
        mission_text[12] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text301");
        mission_text[13] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text302");
        mission_text[14] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text303");
        mission_text[15] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text304");
        mission_text[16] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text305");
        mission_text[17] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text306");
        mission_text[18] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text307");
        mission_text[19] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text308");
        mission_text[20] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text309");
        mission_text[21] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text310");
        mission_text[22] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text311");
        mission_text[23] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text312");
        mission_text[24] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text313");
        mission_text[25] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text314");
        // Key numbering jumps from 314 to 400 here.
        mission_text[26] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text400");
        mission_text[27] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text401");
        mission_text[28] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text402");
        mission_text[29] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text403");
        mission_text[30] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text404");
        mission_text[31] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text405");
        mission_text[32] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text406");
        mission_text[33] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text407");
        mission_text[34] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text408");
        mission_text[35] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text409");
        mission_text[36] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text410");
        mission_text[37] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text411");
        mission_text[38] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text412");
        mission_text[39] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text413");
        mission_text[40] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text414");
        mission_text[41] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text415");
        mission_text[42] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text416");
        mission_text[43] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text417");
        mission_text[44] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text418");
        mission_text[45] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text419");
        mission_text[46] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text420");
        mission_text[47] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text421");
        mission_text[48] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text422");
        mission_text[49] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text423");
        mission_text[50] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_text424");

        // mission_if and mission_task use keys whose numbers equal the array index, with three
        // digits.
        mission_if[0] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_if000");
        mission_if[1] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_if001");
        mission_if[2] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_if002");
        mission_if[3] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_if003");
        mission_if[4] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_if004");
        mission_if[5] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_if005");
        mission_task[0] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task000");
        mission_task[1] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task001");
        mission_task[2] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task002");
        mission_task[3] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task003");
        mission_task[4] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task004");
        mission_task[5] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task005");
        mission_task[6] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task006");
        mission_task[7] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task007");
        mission_task[8] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task008");
        mission_task[9] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task009");
        mission_task[10] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task010");
        mission_task[11] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task011");
        mission_task[12] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task012");
        mission_task[13] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task013");
        mission_task[14] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task014");
        mission_task[15] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task015");
        mission_task[16] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task016");
        mission_task[17] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task017");
        mission_task[18] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task018");
        mission_task[19] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task019");
        mission_task[20] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task020");
        mission_task[21] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task021");
        mission_task[22] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task022");
        mission_task[23] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task023");
        mission_task[24] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task024");
        mission_task[25] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task025");
        mission_task[26] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task026");
        mission_task[27] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task027");
        mission_task[28] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task028");
        mission_task[29] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task029");
        mission_task[30] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task030");
        mission_task[31] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task031");
        mission_task[32] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task032");
        mission_task[33] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task033");
        mission_task[34] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task034");
        mission_task[35] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task035");
        mission_task[36] = SmartLocalization.LanguageManager.Instance.GetTextValue("mis_task036");
        // Read after the mission arrays, but the order has no effect because each line only reads
        // from the current language.
        text_traffic_density = SmartLocalization.LanguageManager.Instance.GetTextValue("menu_traffic_density");

    }
}
