/*
 * Holds the active menu language and a table of UI strings, keyed first by code and then by
 * language, with English, Russian and Lithuanian text for each code. GetTranslation resolves a
 * code against ActiveLanguage and returns a readable not-found message rather than throwing.
 * UpdateUI tells every TextTranslator found in the scene to refresh. ItemDropdown sets
 * ActiveLanguage before calling it, so the new language is the one shown.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MenuTranslator {

    /// <summary>
    /// Starts as English until ItemDropdown reads the saved lang preference or a language choice
    /// changes it.
    /// </summary>
    public static Language ActiveLanguage = Language.EN;
    /// <summary>
    /// Quality levels are looked up as 'menu_' plus the lowercased level name, so codes such as
    /// menu_fastest and menu_fantastic must match QualitySettings.names to be found.
    /// </summary>
    public static Dictionary<string,Dictionary<Language, string>> translations = new Dictionary<string, Dictionary<Language, string>>(){
        {"menu_settings",new Dictionary<Language, string>(){{Language.EN,"Settings"},{Language.RU,"настройки"},{Language.LT,"nustatymai"}}},
        {"menu_play",new Dictionary<Language, string>(){{Language.EN,"play"},{Language.RU,"играть"},{Language.LT,"žaisti"}}},
        {"menu_exit",new Dictionary<Language, string>(){{Language.EN,"exit"},{Language.RU,"Выход"},{Language.LT,"išėjimas"}}},
        {"menu_episodes",new Dictionary<Language, string>(){{Language.EN,"episodes"},{Language.RU,"эпизоды"},{Language.LT,"epizodai"}}},
        {"menu_episode",new Dictionary<Language, string>(){{Language.EN,"episode"},{Language.RU,"эпизод"},{Language.LT,"epizodas"}}},
        {"menu_controls",new Dictionary<Language, string>(){{Language.EN,"Controls"},{Language.RU,"управления"},{Language.LT,"valdymas"}}},
        {"menu_keyboardmouse",new Dictionary<Language, string>(){{Language.EN,"Keyboard'N'Mouse"},{Language.RU,"Клавиатура'и'мышь"},{Language.LT,"klaviatūra ir pelė"}}},
        {"menu_joystick",new Dictionary<Language, string>(){{Language.EN,"Joystick"},{Language.RU,"Джойстик"},{Language.LT,"vairalazdė"}}},
        {"menu_locked",new Dictionary<Language, string>(){{Language.EN,"locked"},{Language.RU,"запертый"},{Language.LT,"užrakintas"}}},
        {"menu_sound",new Dictionary<Language, string>(){{Language.EN,"Sound"},{Language.RU,"звук"},{Language.LT,"garsas"}}},
        {"menu_graphics",new Dictionary<Language, string>(){{Language.EN,"Graphics"},{Language.RU,"Графика"},{Language.LT,"grafika"}}},
        {"menu_motion_blur",new Dictionary<Language, string>(){{Language.EN,"Motion blur"},{Language.RU,"Размытость"},{Language.LT,"judėjimo išplovimas"}}},
        {"menu_ambient_occlusion",new Dictionary<Language, string>(){{Language.EN,"Ambient occlusion"},{Language.RU,"Окружающая окклюзия"},{Language.LT,"geometrijos patamsėjimas"}}},
        {"menu_language",new Dictionary<Language, string>(){{Language.EN,"Language"},{Language.RU,"язык"},{Language.LT,"kalba"}}},
        {"menu_high",new Dictionary<Language, string>(){{Language.EN,"high"},{Language.RU,"высокая"},{Language.LT,"aukštas"}}},
        {"menu_medium",new Dictionary<Language, string>(){{Language.EN,"medium"},{Language.RU,"средний"},{Language.LT,"vidutinis"}}},
        {"menu_low",new Dictionary<Language, string>(){{Language.EN,"low"},{Language.RU,"низкий"},{Language.LT,"žemas"}}},
        {"menu_continue",new Dictionary<Language, string>(){{Language.EN,"continue"},{Language.RU,"продолжить"},{Language.LT,"tęsti"}}},
        {"menu_newgame",new Dictionary<Language, string>(){{Language.EN,"new game"},{Language.RU,"новая игра"},{Language.LT,"naujas žaidimas"}}},
        {"menu_sure",new Dictionary<Language, string>(){{Language.EN,"confirm"},{Language.RU,"подтвердить"},{Language.LT,"patvirtinti"}}},
        {"menu_comming_soon",new Dictionary<Language, string>(){{Language.EN,"coming soon"},{Language.RU,"скоро"},{Language.LT,"greitu metu"}}},

        {"menu_fastest",new Dictionary<Language, string>(){{Language.EN,"fastest"},{Language.RU,"мгновенный"},{Language.LT,"greičiausias"}}},
        {"menu_fast",new Dictionary<Language, string>(){{Language.EN,"fast"},{Language.RU,"быстрое"},{Language.LT,"greitas"}}},
        {"menu_simple",new Dictionary<Language, string>(){{Language.EN,"simple"},{Language.RU,"простое"},{Language.LT,"paprastas"}}},
        {"menu_good",new Dictionary<Language, string>(){{Language.EN,"good"},{Language.RU,"харошая"},{Language.LT,"geras"}}},
        {"menu_beautiful",new Dictionary<Language, string>(){{Language.EN,"beautiful"},{Language.RU,"красивая"},{Language.LT,"gražus"}}},
        {"menu_fantastic",new Dictionary<Language, string>(){{Language.EN,"fantastic"},{Language.RU,"фантастическое"},{Language.LT,"fantastiškas"}}},

        {"control_up",new Dictionary<Language, string>(){{Language.EN,"up"},{Language.RU,"вверх"},{Language.LT,"į viršų"}}},
        {"control_submit",new Dictionary<Language, string>(){{Language.EN,"select"},{Language.RU,"Выбрать"},{Language.LT,"parinkti"}}},
        {"control_back",new Dictionary<Language, string>(){{Language.EN,"back"},{Language.RU,"назад"},{Language.LT,"atgal"}}},
        {"control_increase",new Dictionary<Language, string>(){{Language.EN,"increase"},{Language.RU,"увеличение"},{Language.LT,"padidinimas"}}},
        {"control_decrease",new Dictionary<Language, string>(){{Language.EN,"decrease"},{Language.RU,"снижение"},{Language.LT,"pažeminimas"}}},
        {"control_down",new Dictionary<Language, string>(){{Language.EN,"down"},{Language.RU,"вниз"},{Language.LT,"žemyn"}}}


    };


    public static void UpdateUI()
    {
        // FindObjectsOfType returns only active objects. Translators on inactive objects keep
        // their old text until refreshed, which ItemProgress does before showing its
        // notifications.
        TextTranslator[] translators = GameObject.FindObjectsOfType<TextTranslator>();
        foreach (TextTranslator ttr in translators)
        {
            ttr.UpdateUI();
        }
    }

    public static string GetTranslation(string transCode)
    {
        // Default for an unknown code: 'menu_foo' gives 'Translation Not Found: menu_foo'.
        string result = "Translation Not Found: " + transCode;
		Dictionary<Language, string> t1;
		if (translations.TryGetValue(transCode, out t1)){
			// A failed TryGetValue sets result to null, so the message below keeps the return
			// non-null when a code lacks the active language.
			if (!t1.TryGetValue(GetLanguage(), out result)) {
				result = "Translation Not Found for "+GetLanguage()+" : " + transCode;
			}	
		}
        return result;
    }

    /// <summary>
    /// Single accessor for ActiveLanguage, used to pick the language entry in GetTranslation.
    /// </summary>
    public static Language GetLanguage()
    {
        return ActiveLanguage;
    }
	
}
