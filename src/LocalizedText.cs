/*
 * Loads the UI strings for the system language from an XML file in Resources into a static
 * dictionary that other scripts read by key. GetSystemLanguage maps the OS language to a file name
 * and records it in currentLanguage, which sprite localization also reads, so loading sets both.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class LocalizedText : MonoBehaviour {
    public static Dictionary<string, string> strings = new Dictionary<string, string>();
    public static string currentLanguage;

    public static void LoadLanguageFile() {
        string languageFile = GetSystemLanguage();
        Debug.Log("Loading " + languageFile + ".xml");
        // Clearing first lets a reload replace the table; Dictionary.Add throws if the file
        // repeats an id.
        strings.Clear();
        XmlDocument stringOutput = new XmlDocument();
        // A null resolver keeps the parser from fetching external entities or DTDs.
        stringOutput.XmlResolver = null;
        TextAsset xml = Resources.Load<TextAsset>(languageFile);
        stringOutput.LoadXml(xml.text);

        // Each /data-set/string element needs id and value child elements, whose inner text
        // becomes the key and the entry.
        XmlNodeList list = stringOutput.SelectNodes("/data-set/string");
        foreach(XmlNode thisString in list) {
            string theValue = thisString["value"].InnerText;
            strings.Add(thisString["id"].InnerText, theValue);
        }
    }

    public static string GetSystemLanguage() {
        string languageFile = "english";

        switch(Application.systemLanguage) {
            case SystemLanguage.English:
                Debug.Log("System Language: English");
                languageFile = "english";
                break;
            case SystemLanguage.Japanese:
                Debug.Log("System Language: Japanese");
                languageFile = "japanese";
                break;
            case SystemLanguage.German:
                Debug.Log("System Language: German");
                languageFile = "german";
                break;
            case SystemLanguage.Spanish:
                Debug.Log("System Language: Spanish");
                languageFile = "spanish";
                break;
            case SystemLanguage.Korean:
                Debug.Log("System Language: Korean");
                // Korean maps to "koreana", every Chinese variant maps to "tchinese", and
                // languages not listed fall back to English.
                languageFile = "koreana";
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                Debug.Log("System Language: Chinese");
                languageFile = "tchinese";
                break;
            default:
                Debug.Log("System Language Not Detected. Defaulting to English.");
                languageFile = "english";
                break;
        }

        currentLanguage = languageFile;
        return languageFile;
    }
}
