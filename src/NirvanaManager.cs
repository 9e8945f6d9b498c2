/*
 * Steps through a fixed series of congratulation captions, one per press of the Next button.
 * ShowNextScreen disables the button and runs ShowScreen with the next index; each screen fades
 * out the previous caption, fades in its own and then re-enables the button. The text set depends
 * on the konami flag of the Infos singleton: there are four screens when it is set and three
 * otherwise, and some captions insert the stored user name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NirvanaManager : MonoBehaviour
{
    [SerializeField] Transform textPrefab;
    [SerializeField] Transform canvas;
    [SerializeField] Button nextBt;
    List<GameObject> oldOnes;

    /// <summary>
    /// Dark grey at full alpha, used for every caption.
    /// </summary>
    Color color = new Color(0.25f, 0.25f, 0.25f, 1);
    float y = 180;
    float fadeTime = 0.36f;
    float normalSize = 36;
    /// <summary>
    /// Index of the screen last requested; -1 means none yet, so the first ShowNextScreen shows
    /// screen 0.
    /// </summary>
    int crtIdx = -1;

    void Start()
    {
        crtIdx = -1;
        ShowNextScreen();
    }

    /// <summary>
    /// Clicks stay disabled until the screen's caption has fully appeared, so presses cannot start
    /// overlapping screens. Past the last screen, ShowScreen matches no branch and the button stays
    /// disabled.
    /// </summary>
    public void ShowNextScreen() {
        nextBt.interactable = false;
        StartCoroutine(ShowScreen(++crtIdx));
    }

    /// <summary>
    /// Uses the same caption spawn and fade-in as the meditation screen; oldOnes must be assigned
    /// first, because the object is added to it at the end.
    /// </summary>
    private IEnumerator AddTextAndFadeIn(string text, float width, float height, float fontSize) {
        Transform clone = Instantiate(textPrefab, canvas);
        clone.localPosition = new Vector3(0, y);
        clone.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        clone.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        TextMeshProUGUI cloneText = clone.GetComponent<TextMeshProUGUI>();
        cloneText.text = text;
        cloneText.fontSize = fontSize;
        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f) {
            cloneText.color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);
        }
        cloneText.color = new Color(color.r, color.g, color.b, 1);
        oldOnes.Add(cloneText.gameObject);
    }

    /// <summary>
    /// Every tracked object is taken to carry a TextMeshProUGUI and is destroyed after the fade.
    /// While oldOnes is null, it only waits a frame.
    /// </summary>
    private IEnumerator FadeOutAndDestroyOldOnes() {
        if (oldOnes == null) {
            yield return null;
        } else {
            for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f) {
                foreach (GameObject g in oldOnes) {
                    g.GetComponent<TextMeshProUGUI>().color = new Color(color.r, color.g, color.b, (fadeTime - crtTime)/fadeTime);
                }
                yield return new WaitForSeconds(0.01f);
            }
            foreach (GameObject g in oldOnes) {
                Destroy(g);
            }
        }
    }

    /// <summary>
    /// Screen 0 creates the first list without fading, since nothing is on screen yet; every later
    /// screen fades the previous caption out before replacing the list.
    /// </summary>
    private IEnumerator ShowScreen(int idx) {
        // The flag is read on each screen, so the branch follows its current value.
        if (Infos.GetInstance().konami) {
            if (idx==0) {
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Bravo!", 960, 540, normalSize*3);
                nextBt.interactable = true;
            }
            else if (idx==1) {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Tu as réussi à te libérer de Ta Boucle Eternelle De Résurrection Infinie!", 960, 540, normalSize);
                nextBt.interactable = true;
            }
            else if (idx==2) {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Nous sommes fiers de tout ce que tu as accompli, et du chemin que tu as parcouru, et des rencontres que tu as faites au cours de Ce Voyage Initiatique Et Tranformateur Afin De Devenir Autre. ", 960, 540, normalSize);
                nextBt.interactable = true;
            }
            else if (idx==3) {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Bienvenue, " + Infos.GetInstance().userInfos.name + ". Bienvenue au Nirvanargh", 960, 540, normalSize);
                nextBt.interactable = true;
            }
        }
        else {
            if (idx==0) {
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Félicitations! ", 960, 540, normalSize*3);
                nextBt.interactable = true;
            }
            else if (idx==1) {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("En donnant sa chance à celle qui semblait être la plus faible de tes capacités, et en réusissant à relever pleinement le défi qu'elle présentait, tu as pu prouver aux Entités Supérieures d'Eveil Absolu que tu avais atteint le Stade Ultime de Conscience et de Résonnance Karmique.", 960, 540, normalSize);
                nextBt.interactable = true;
            }
            if (idx==2) {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("A cet effet, nous avons le plaisir de te libérer du Cycle Infini des Vies Redondantes. Tu es désormais un être Suprême et Complet. Bienvenue, " + Infos.GetInstance().userInfos.name + ". Bienvenue au Nirvaaaaana!", 960, 540, normalSize);
                nextBt.interactable = true;
            }
        }
    }
}
