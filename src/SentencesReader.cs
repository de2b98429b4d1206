using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads the sentences of each language (line N is sentence N) and stays across scene loads. Once they
/// are read, the logo scene opens the menu.
/// </summary>
public class SentencesReader : MonoBehaviour
{
    public static SentencesReader instance;

    public string[] languages = { "English" };
    public int currentLanguage;

    private string[][] m_sentences;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        m_sentences = new string[languages.Length][];
        for (int i = 0; i < languages.Length; i++)
        {
            m_sentences[i] = Resources.Load<TextAsset>("Sentences/" + languages[i]).text.Replace("\r", string.Empty).Split('\n');
        }
    }

    private void Start()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public string Translation(int index)
    {
        return Translation(index, -1);
    }

    /// <summary>
    /// A language of -1 is the current one.
    /// </summary>
    public string Translation(int index, int language)
    {
        return m_sentences[language < 0 ? currentLanguage : language][index];
    }
}
