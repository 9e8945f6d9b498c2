/*
 * Runs an onboarding dialogue as a numbered series of screens. ShowNextScreen and IdkButtonClicked
 * move crtIdx forward and start the ShowScreen coroutine. ShowScreen fades out the previous
 * screen's objects, fades in new text and input fields, and stores confirmed answers in the
 * UserInfos held by Infos.GetInstance(). Update runs every frame and enables the next button on
 * the input screens only while their fields hold valid values. The list oldOnes hands the objects
 * on display from one ShowScreen call to the next, so each screen can remove what the previous one
 * showed. After the time question, two web requests fetch astrology data, a summary is shown, and
 * another scene is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataInputManager : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every text line. AddTextAndFadeIn and FadeOutAndDestroyOldOnes both look
    /// for a TextMeshProUGUI on its root, so the component has to sit there.
    /// </summary>
    [SerializeField] private Transform textPrefab;
    [SerializeField] private Transform canvas;
    [SerializeField] private Button nextBt;
    /// <summary>
    /// Start hides all the input fields, and TextFieldFadeIn shows them only on the screens that
    /// ask for them. Their text is read back when the following screen stores the answer.
    /// </summary>
    [SerializeField] private TMP_InputField nameInputField;
    [SerializeField] private TMP_InputField cityInputField;
    [SerializeField] private TMP_InputField countryInputField;
    [SerializeField] private TMP_InputField dayInputField;
    [SerializeField] private TMP_InputField monthInputField;
    [SerializeField] private TMP_InputField yearInputField;
    [SerializeField] private TMP_InputField hourInputField;
    [SerializeField] private TMP_InputField minutesInputField;
    /// <summary>
    /// Offered only on the place and time screens when reincarnation is off. Clicking it calls
    /// IdkButtonClicked, which leads to the alternative screen 9 or 12.
    /// </summary>
    [SerializeField] private Button idkBt;

    /// <summary>
    /// Objects shown on the current screen, which the next screen fades out and removes. It stays
    /// null until the first screen creates it.
    /// </summary>
    private List<GameObject> oldOnes;
    /// <summary>
    /// Index of the screen on display. It starts at -1 so the first ShowNextScreen shows screen 0.
    /// It is raised before ShowScreen starts, so Update already validates the fields of the screen
    /// that is fading in.
    /// </summary>
    private int crtIdx = -1;

    private Color color = Color.white;

    /// <summary>
    /// Length in seconds of every fade. With the 0.01 step, each fade loop runs about 36 times.
    /// </summary>
    private float fadeTime = 0.36f;
    private float normalSize = 36;
    /// <summary>
    /// Local vertical position given to every text clone.
    /// </summary>
    private float y = 180;

    // Start is called before the first frame update
    void Start()
    {
        // Every field and the extra button start hidden, so only the screens that need them show
        // them.
        nameInputField.gameObject.SetActive(false);
        cityInputField.gameObject.SetActive(false);
        countryInputField.gameObject.SetActive(false);
        dayInputField.gameObject.SetActive(false);
        monthInputField.gameObject.SetActive(false);
        yearInputField.gameObject.SetActive(false);
        hourInputField.gameObject.SetActive(false);
        minutesInputField.gameObject.SetActive(false);
        idkBt.gameObject.SetActive(false);

        // With reincarnation set, the index starts at 0, so the first call lands on screen 1 and
        // the Hello screen is skipped.
        if (Infos.GetInstance().reincarnation)
        {
            crtIdx = 0;
        }

        ShowNextScreen();
    }

    private void Update()
    {
        // Name screen: any non-empty name is accepted.
        if (crtIdx == 3)
        {
            nextBt.interactable = nameInputField.text != "";
        }
        else if (crtIdx == 5)
        {
            // Date screen: the next button stays off until all three fields are filled and
            // together form a real calendar date.
            if (dayInputField.text == "" || monthInputField.text == "" || yearInputField.text == "")
            {
                nextBt.interactable = false;
                return;
            }

            int day = int.Parse(dayInputField.text);
            int month = int.Parse(monthInputField.text);
            int year = int.Parse(yearInputField.text);

            // Coarse bounds come first (day 1 to 31, month 1 to 12, year 1 to 3002), and month
            // lengths are checked below.
            if (day < 1 || day > 31 || month < 1 || month > 12 || year < 1 || year > 3002)
            {
                nextBt.interactable = false;
                return;
            }

            // April, June, September and November allow only 30 days, so for example 31/4 is
            // rejected here.
            switch (month)
            {
                case 4:
                case 6:
                case 9:
                case 11:                                        
                    if (day <= 30) break;
                    nextBt.interactable = false;
                    return;
            }

            // Gregorian leap rule: 2024 and 2000 are leap years (2000 because it is divisible by
            // 400), and 1900 is not (divisible by 100 but not 400).
            bool isLeap = (year % 4 == 0 && year % 100 != 0) || (year % 400 == 0);

            // As a result, 29/2/1900 is rejected while 29/2/2000 passes.
            if (month == 2)
            {
                if ((isLeap && day > 29) || (!isLeap && day > 28))
                {
                    nextBt.interactable = false;
                    return;
                }
            }

            nextBt.interactable = true;
        }
        else if (crtIdx == 8 || crtIdx == 9)
        {
            // Place screens 8 and 9 need a city and a country code of exactly two characters, such
            // as FR.
            nextBt.interactable = cityInputField.text != "" && countryInputField.text.Length == 2;
        }
        else if (crtIdx == 11 || crtIdx == 12)
        {
            // Time screens 11 and 12 need an hour from 0 to 23 and a minute from 0 to 59.
            if (minutesInputField.text == "" || hourInputField.text == "")
            {
                nextBt.interactable = false;
                return;
            }

            int hour = int.Parse(hourInputField.text);
            int minute = int.Parse(minutesInputField.text);

            nextBt.interactable = hour >= 0 && hour <= 23 && minute >= 0 && minute <= 59;
        }
    }

    public void ShowNextScreen()
    {
        // The button is disabled first so it can't be pressed again during the transition. Either
        // the new screen or Update turns it back on.
        nextBt.interactable = false;

        // From screens 8 and 11, the normal path skips the alternative screen kept for
        // IdkButtonClicked, so 8 goes to 10 and 11 goes to 13.
        if (crtIdx == 8 || crtIdx == 11)
        {
            crtIdx++;
        }

        StartCoroutine(ShowScreen(++crtIdx));
    }

    public void IdkButtonClicked()
    {
        // Both buttons are disabled to stop double clicks. The index moves by one only, so 8 leads
        // to 9 and 11 leads to 12, and those continue to 10 and 13 through ShowNextScreen.
        nextBt.interactable = false;
        idkBt.interactable = false;

        StartCoroutine(ShowScreen(++crtIdx));
    }

    /// <summary>
    /// Clones the text prefab at height y, sizes it, then raises its alpha from 0 toward 1 in 0.01
    /// s steps. The fade lasts at least fadeTime, and longer when a frame takes more than 0.01 s.
    /// The clone is added to oldOnes only after the fade, so the list must already exist.
    /// </summary>
    private IEnumerator AddTextAndFadeIn(string text, float width, float height, float fontSize)
    {
        Transform clone = Instantiate(textPrefab, canvas);
        clone.localPosition = new Vector3(0, y);
        clone.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        clone.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

        TextMeshProUGUI tmp = clone.GetComponent<TextMeshProUGUI>();
        tmp.text = text;
        tmp.fontSize = fontSize;

        for(float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f)
        {
            tmp.color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);
        }

        // The loop stops just short of full opacity, so alpha is set to 1 here.
        tmp.color = new Color(color.r, color.g, color.b, 1);

        oldOnes.Add(tmp.gameObject);
    }

    /// <summary>
    /// Applies the same fade as the text, but to the field's Image. The field is activated first
    /// because an earlier fade-out may have deactivated it.
    /// </summary>
    private IEnumerator TextFieldFadeIn(TMP_InputField inputField)
    {
        inputField.gameObject.SetActive(true);

        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f)
        {
            inputField.GetComponent<Image>().color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);
        }

        inputField.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 1);

        oldOnes.Add(inputField.gameObject);
    }

    /// <summary>
    /// Reactivates the button and makes it clickable again, since IdkButtonClicked switched it off,
    /// then fades in its label.
    /// </summary>
    private IEnumerator ButtonFadeIn(Button button)
    {
        button.gameObject.SetActive(true);
        button.interactable = true;

        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f)
        {
            button.GetComponentInChildren<TextMeshProUGUI>().color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);
        }

        button.GetComponentInChildren<TextMeshProUGUI>().color = new Color(color.r, color.g, color.b, 1);

        oldOnes.Add(button.gameObject);
    }

    /// <summary>
    /// Fades every object in oldOnes that has a TextMeshProUGUI on its root, then destroys those
    /// clones. All other objects, such as the input fields and the button, are only deactivated so
    /// later screens can show them again. Those objects vanish at the end without fading.
    /// </summary>
    private IEnumerator FadeOutAndDestroyOldOnes()
    {
        if (oldOnes == null)
        {
            // On the first transition there is no list yet, so one frame is yielded and nothing is
            // removed.
            yield return null;
            yield break;
        }

        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f)
        {
            foreach (GameObject textObject in oldOnes)
            {
                TextMeshProUGUI textmpro = textObject.GetComponent<TextMeshProUGUI>();

                if (textmpro != null)
                {
                    textmpro.color = new Color(color.r, color.g, color.b, (fadeTime - crtTime) / fadeTime);
                }
            }

            yield return new WaitForSeconds(0.01f);
        }

        foreach (GameObject textObject in oldOnes)
        {
            if (textObject.GetComponent<TextMeshProUGUI>() != null)
            {
                Destroy(textObject);
            }
            else
            {
                textObject.SetActive(false);
            }            
        }
    }

    /// <summary>
    /// Sends two JSON POST requests one after the other, the first built from userInfos and the
    /// second from userQui, and stores each parsed reply on Infos. A failed request is only logged
    /// and leaves the matching field unchanged.
    /// </summary>
    private IEnumerator GetAstrologyInfos()
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Post("https://astro-api.example/astrology/", JsonUtility.ToJson(Infos.GetInstance().userInfos), "application/json"))
        {
            // Request and wait for the astrology infos
            yield return webRequest.SendWebRequest();

            // Check the result
            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(": Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(": HTTP Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.Success:
                    Infos.GetInstance().astrologyInfos = JsonUtility.FromJson<AstrologyInfos>(webRequest.downloadHandler.text);
                    break;
            }
        }

        using (UnityWebRequest webRequest = UnityWebRequest.Post("https://astro-api.example/astrology/", JsonUtility.ToJson(Infos.GetInstance().userQui), "application/json"))
        {
            // Request and wait for the astrology infos
            yield return webRequest.SendWebRequest();

            // Check the result
            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(": Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(": HTTP Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.Success:
                    Infos.GetInstance().astrologyQui = JsonUtility.FromJson<AstrologyInfos>(webRequest.downloadHandler.text);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds one screen per index. Most branches follow the same order: fade out the previous
    /// objects, start a new oldOnes list, fade in text and fields, then enable the next button. The
    /// new list is made after the fade-out because the fade-out walks the old one.
    /// </summary>
    private IEnumerator ShowScreen(int idx)
    {
        if (idx == 0)
        {
            // The first screen waits two seconds and has no previous objects, so it creates the
            // list without a fade-out.
            yield return new WaitForSeconds(2f);

            oldOnes = new List<GameObject>();

            // Triple-size font, 108 with normalSize at 36.
            yield return AddTextAndFadeIn("Hello", 960, 540, normalSize * 3);

            nextBt.interactable = true;
        }
        else if (idx == 1)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            if (Infos.GetInstance().reincarnation)
            {
                yield return AddTextAndFadeIn("Ton Essence Cosmique va à nouveau recevoir un Vaisseau Charnel, afin de te permettre de vivre un Nouveau Voyage.", 960, 540, normalSize);
            }
            else
            {
                // Reincarnation changes only the wording here, and this title uses double size,
                // 72.
                yield return AddTextAndFadeIn("Merci d'avoir choisi\n<i>Find Your Zen</i>", 960, 540, normalSize * 2);
            }

            nextBt.interactable = true;
        }
        else if (idx == 2)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();
            if (Infos.GetInstance().reincarnation)
            {
                yield return AddTextAndFadeIn("Comme toutes les Histoires de Vie sont différentes, nous t'invitons à prendre un instant afin de laisser aux Vibrations Energétiques du Cosmos le temps de t'insuffler Qui tu seras lors de ton Prochain Voyage.", 960, 540, normalSize);
            }
            else
            {
                yield return AddTextAndFadeIn("Avant de pouvoir commencer à te recentrer en préparation de ton voyage à travers le temps et l'espace, nous avons besoin d'en apprendre d'avantage sur toi, afin de pouvoir t'aider au mieux à aligner tes chakras.", 960, 540, normalSize);
            }
            
            nextBt.interactable = true;
        }
        else if (idx == 3)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().reincarnation ? " Tu es désormais une Âme Expérimentée. Tu peux choisir ton Nom." : "Tout d'abord, comment t'appelles-tu?", 960, 140, normalSize);
            yield return TextFieldFadeIn(nameInputField);

            nextBt.interactable = true;
        }
        else if (idx == 4)
        {
            // A new UserInfos is created here, so any earlier answers are dropped when the name is
            // confirmed.
            Infos.GetInstance().userInfos = new UserInfos();
            Infos.GetInstance().userInfos.name = nameInputField.text;

            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().reincarnation ? "Très bien, " + Infos.GetInstance().userInfos.name + ". " : "Bonjour, " + Infos.GetInstance().userInfos.name + ". ", 960, 540, normalSize);

            nextBt.interactable = true;
        }
        else if (idx == 5)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().reincarnation ? Infos.GetInstance().userInfos.name + ", Très bien. Dis-moi, " + Infos.GetInstance().userInfos.name + ", quand souhaites-tu venir au monde? Le temps est une boucle, tu peux aussi choisir une date dans le passé." : "Pour pouvoir accéder aux Vérités Profondes Que Tu Détiens Au Fond De Toi: dis-moi, " + Infos.GetInstance().userInfos.name + ", quelle est ta date de naissance? ", 960, 240, normalSize);
            // This screen does not enable the next button itself: Update turns it on once the date
            // is valid.
            yield return TextFieldFadeIn(dayInputField);
            yield return TextFieldFadeIn(monthInputField);
            yield return TextFieldFadeIn(yearInputField);
        }
        else if (idx == 6)
        {
            // Update checked these values on screen 5 before the button could be pressed.
            Infos.GetInstance().userInfos.day = int.Parse(dayInputField.text);
            Infos.GetInstance().userInfos.month = int.Parse(monthInputField.text);
            Infos.GetInstance().userInfos.year = int.Parse(yearInputField.text);

            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().reincarnation ? "Super, " + Infos.GetInstance().userInfos.name + ", merci! " : "Merci.", 960, 540, normalSize);
            
            nextBt.interactable = true;
        }
        else if (idx == 7)
        {
            DateTime now = DateTime.Now;

            // Only day and month are compared, so the greeting appears on the anniversary in any
            // year.
            if (now.Day == Infos.GetInstance().userInfos.day && now.Month == Infos.GetInstance().userInfos.month)
            {
                yield return FadeOutAndDestroyOldOnes();

                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Oh, c'est ton anniversaire. Joyeux Anniversaire, " + Infos.GetInstance().userInfos.name + ". Que les astres puissent purifier ton âme et alléger ton coeur en cette belle journée", 960, 540, normalSize);
                nextBt.interactable = true;
            }
            else
            {
                // When it is not a birthday, the screen advances straight to 8 without waiting for
                // a click. The previous thank-you text stays until screen 8 fades it out.
                ShowNextScreen();
            }
        }
        else if (idx == 8)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().reincarnation ? "Dis-moi maintenant, " + Infos.GetInstance().userInfos.name + ", quel sera ton point de départ?" : "Dis-moi, " + Infos.GetInstance().userInfos.name + ", quel est ton lieu de naissance?", 960, 240, normalSize);
            yield return TextFieldFadeIn(cityInputField);
            yield return TextFieldFadeIn(countryInputField);

            // The button is offered only when reincarnation is off, so alternative screen 9 can
            // only be reached then.
            if (!Infos.GetInstance().reincarnation)
            {
                yield return ButtonFadeIn(idkBt);
            }
        }
        else if (idx == 9)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn("Aucun problème. Après tout, ne sommes-nous pas tous citoyens du monde, ce vaisseau en forme de globe qui nous porte dans son voyage dans l'univers au gré des vents cosmiques? Respire, connecte-toi à ta Vérité intérieure, et dis-moi, " + Infos.GetInstance().userInfos.name + ": Si tu avais pu choisir ton lieu de naissance, dans quelle ville de cette magnifique planète aurais-tu vu le jour?", 960, 240, normalSize);
            // The same fields are shown again after the fade-out just above deactivated them.
            yield return TextFieldFadeIn(cityInputField);
            yield return TextFieldFadeIn(countryInputField);
        }
        else if (idx == 10)
        {

            // Screen 10 is reached both from 9 and through the skip from 8, so city and country
            // are read the same way on either path.
            Infos.GetInstance().userInfos.city = cityInputField.text;
            Infos.GetInstance().userInfos.country = countryInputField.text;

            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().reincarnation ? "Une dernière question, " + Infos.GetInstance().userInfos.name + ", et tu commenceras enfin ton Nouveau Voyage" : "Merci, " + Infos.GetInstance().userInfos.name + ". \nNous avons bientôt terminé.\nUne dernière question. ", 960, 540, normalSize);
            
            nextBt.interactable = true;
        }
        else if (idx == 11)
        {

            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().reincarnation ? "À quelle heure veux-tu naître?" : "Dis-moi, " + Infos.GetInstance().userInfos.name + ", à quelle heure as-tu rejoint le Peuple des Terriens?", 960, 240, normalSize);
            yield return TextFieldFadeIn(hourInputField);
            yield return TextFieldFadeIn(minutesInputField);

            if (!Infos.GetInstance().reincarnation)
            {
                yield return ButtonFadeIn(idkBt);
            }
        }
        else if (idx == 12)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn("Pas de soucis, " + Infos.GetInstance().userInfos.name + ". Tu peux prendre le temps de demander à tes ancêtres, si tu le souhaites. Ou alors, tu peux à nouveau écouter ta Vérité Intérieure, et me donner l'heure que tu trouves la plus appropritée à ta venue en ce monde.", 960, 240, normalSize);
            yield return TextFieldFadeIn(hourInputField);
            yield return TextFieldFadeIn(minutesInputField);
        }
        else if (idx == 13)
        {
            // Screens 13 and 14 both store the time from the same two fields.
            Infos.GetInstance().userInfos.hour = int.Parse(hourInputField.text);
            Infos.GetInstance().userInfos.minute = int.Parse(minutesInputField.text);

            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn("Merci, " + Infos.GetInstance().userInfos.name + ". ", 960, 240, normalSize);
            nextBt.interactable = true;
        }
        else if (idx == 14)
        {
            Infos.GetInstance().userInfos.hour = int.Parse(hourInputField.text);
            Infos.GetInstance().userInfos.minute = int.Parse(minutesInputField.text);

            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            // Three messages appear in a row, each held for two seconds before the next fade-out.
            // Only the last one waits for a click.
            yield return AddTextAndFadeIn("Un instant, s'il te plaît", 960, 240, normalSize);
            yield return new WaitForSeconds(2f);
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();


            yield return AddTextAndFadeIn("As-tu eu le temps de te préparer à rencontrer ton avatar céleste? ", 960, 240, normalSize);
            yield return new WaitForSeconds(2f);
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn("Prépare-toi. Respire.", 960, 240, normalSize);
            nextBt.interactable = true;
        }
        else if (idx == 15)
        {
            // Both requests finish before the summary is built. The summary reads astrologyInfos,
            // so the sun, moon and first_house values come from the first request.
            yield return GetAstrologyInfos();

            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn(Infos.GetInstance().userInfos.name + ", voici ton profil céleste:\n - Signe solaire: " + Utils.GetSignName(Infos.GetInstance().astrologyInfos.sun) + "\n - Signe lunaire:" + Utils.GetSignName(Infos.GetInstance().astrologyInfos.moon) + "\n - Ascendant:" + Utils.GetSignName(Infos.GetInstance().astrologyInfos.first_house), 960, 240, normalSize);
            nextBt.interactable = true;
        }
        else if (idx == 16)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            yield return AddTextAndFadeIn("Et maintenant, nous pouvons commencer.", 960, 240, normalSize);
            nextBt.interactable = true;
        }
        else if (idx == 17)
        {
            yield return FadeOutAndDestroyOldOnes();

            oldOnes = new List<GameObject>();

            // Leaves the sequence by loading the scene at build index 1.
            SceneManager.LoadScene(1);
        }
    }
}
