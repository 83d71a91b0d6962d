/*
 * Keeps a single LocalizationManager alive across scene loads. It picks the language from a saved
 * choice, or else from the system language: Russian if the system is Russian, English otherwise.
 * ChangeLanguage stores a new choice and pushes it to every Translation that is currently found.
 */
using UnityEngine;

namespace Survival{

    public enum ELang{
        English,
        Russian,
        Japan,
        Portugal,
        Thailand
    }

    public class LocalizationManager : MonoBehaviour
    {
        private static LocalizationManager instance;
        public static LocalizationManager Instance{
            get{return instance;}
        }

        public ELang language;
        public int lang_count = 2;

        void Awake(){
            // A second copy destroys its own GameObject, so the first instance stays the one
            // reached through Instance.
            if(instance != null){
                Destroy(gameObject);
            }else{
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            // PlayerPrefs.GetInt returns 0 for a missing key, so the system-language path runs
            // until ChangeLanguage has stored "sl" as 1.
            if(PlayerPrefs.GetInt("sl") == 1){
                // The stored int is cast straight to ELang; for example, 1 gives Russian.
                language = (ELang)PlayerPrefs.GetInt("Language");
            }else{
                if(Application.systemLanguage == SystemLanguage.Russian){
                    language = ELang.Russian;
                }else{
                    language = ELang.English;
                }
            }
        }

        public void ChangeLanguage(int l){
            PlayerPrefs.SetInt("sl",1);
            PlayerPrefs.SetInt("Language",l);
            language = (ELang)l;

            // FindObjectsOfType returns only active objects. Inactive Translation components pick
            // up the language in their own Start.
            Translation[] translations = FindObjectsOfType<Translation>();
            for(int i=0;i< translations.Length;i++){
                translations[i].SetTranslation(language);
            }
        }
    }
}
