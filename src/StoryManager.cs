/*
 * Plays a linear dialogue as numbered screens, grouped into segments chosen by perso, and loads
 * another scene after the last segment. ShowNextScreen and BtResponse are the only ways forward:
 * each advances crtIdx and starts ShowScreen as a coroutine. A typical screen fades out the
 * previous text, swaps which portrait is visible, fades in one new line, then re-enables nextBt or
 * shows the choice panel. oldOnes is the state shared between the text fade-in and fade-out
 * coroutines. The last screen of each segment increments perso and resets crtIdx, so the next
 * segment starts without a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The Inspector lists must cover every index used here: bgSprites needs entries 0 to 4 and 12,
/// zodiacSigns needs 0 to 3, and chineseSigns needs whatever index Utils.GetChineseSignIdx returns.
/// A shorter list throws when that screen is reached.
/// </summary>
public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Each text line is a new instance of this prefab under canvas, and AddTextAndFadeIn reads its
    /// TextMeshProUGUI without a null check, so the prefab must carry that component.
    /// </summary>
    [SerializeField] Transform textPrefab;
    [SerializeField] Transform canvas;

    /// <summary>
    /// ShowNextScreen disables this button, and a screen re-enables it only after all of its fades
    /// finish, so a click cannot start a second ShowScreen while one is running.
    /// </summary>
    [SerializeField] Button nextBt;

    [SerializeField] Image playerImg;

    [SerializeField] Image otherImg;
    /// <summary>
    /// chineseSigns is used only for the player's portrait, and zodiacSigns supplies the other
    /// character's portrait at the start of each segment.
    /// </summary>
    [SerializeField] List<Sprite> chineseSigns;
    [SerializeField] List<Sprite> zodiacSigns;
    /// <summary>
    /// Portrait of the speaker in the final segment, used in place of a zodiac sprite.
    /// </summary>
    [SerializeField] Sprite qui;

    [SerializeField] Image bgImage;
    [SerializeField] List<Sprite> bgSprites;

    /// <summary>
    /// Choice panel. Choice screens show it instead of enabling nextBt, and BtResponse hides it
    /// again before advancing.
    /// </summary>
    [SerializeField] GameObject btPanel;
    [SerializeField] TextMeshProUGUI bt1Text, bt2Text, bt3Text;
    /// <summary>
    /// Third choice button. It is hidden for the two-option question in the second segment and
    /// shown again on the screens that follow.
    /// </summary>
    [SerializeField] GameObject bt3;

    /// <summary>
    /// Screen index within the current segment. It starts at -1 because ShowNextScreen
    /// pre-increments it, so the first screen shown is 0.
    /// </summary>
    private int crtIdx = -1;
    /// <summary>
    /// RGB of every text line. The fades replace only the alpha.
    /// </summary>
    private Color color = new Color(0.25F, 0.25F, 0.25F, 1F);

    /// <summary>
    /// Shared duration in seconds of all four fades. With 0.01 steps this gives about 36 steps per
    /// fade.
    /// </summary>
    private float fadeTime = 0.36f;

    /// <summary>
    /// Current segment, from 0 to 3. ShowScreen increments it at the end of segments 0, 1 and 2,
    /// and segment 3 ends by loading another scene.
    /// </summary>
    private int perso = 0;

    /// <summary>
    /// Text objects of the screen currently shown. The field is null until the first screen assigns
    /// a list.
    /// </summary>
    private List<GameObject> oldOnes;

    // Start is called before the first frame update
    void Start()
    {
        // The panel stays hidden until the first choice screen.
        btPanel.SetActive(false);

        crtIdx = -1;

        // Both portraits start fully transparent so the first screen can fade in the one it needs.
        // The player sprite is picked once here and kept for the whole scene.
        playerImg.color = new Color(1, 1, 1, 0);
        playerImg.sprite = chineseSigns[Utils.GetChineseSignIdx(Infos.GetInstance().astrologyInfos.chinese_sign)];
        otherImg.color = new Color(1, 1, 1, 0);
        // Starts screen 0 of segment 0.
        ShowNextScreen();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// respIdx changes the route in only one place; every other answer leads to the same next
    /// screen.
    /// </summary>
    public void BtResponse(int respIdx)
    {
        // In segment 1, screen 3, answer 0 sets crtIdx to 5, and ShowNextScreen raises it to 6,
        // which continues the helping path. Any other answer goes to screen 4 and then 5, which
        // ends the segment and skips screens 6 to 17.
        if(perso==1 && crtIdx==3 && respIdx == 0)
        {
            crtIdx = crtIdx + 2;
        }

        // The panel is hidden before advancing so it cannot be clicked again during the
        // transition.
        btPanel.SetActive(false);
        ShowNextScreen();
    }

    /// <summary>
    /// Also called from inside ShowScreen after a segment resets crtIdx to -1, in which case the
    /// pre-increment yields screen 0 of the next segment.
    /// </summary>
    public void ShowNextScreen()
    {
        nextBt.interactable = false;
        StartCoroutine(ShowScreen(++crtIdx));
    }

    /// <summary>
    /// Requires oldOnes to be non-null. Every ShowScreen branch assigns a new list before calling
    /// this.
    /// </summary>
    IEnumerator AddTextAndFadeIn(string text)
    {
        Transform textObj = Instantiate(textPrefab, canvas);
        TextMeshProUGUI tmp = textObj.GetComponent<TextMeshProUGUI>();
        tmp.text = text;

        // The alpha rises in steps of 0.01 over fadeTime, about 36 steps. Each WaitForSeconds
        // resumes no earlier than a following frame, so the real duration is at least that many
        // frames.
        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01F)
        {
            tmp.color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01F);
        }

        // Accumulated float steps end just below full opacity, so the text is set to exactly
        // opaque here.
        tmp.color = new Color(color.r, color.g, color.b, 1);

        // The object is registered so the next screen's FadeOutAndDestroyOldOnes removes it.
        oldOnes.Add(tmp.gameObject);
    }

    /// <summary>
    /// Fades all text lines of the current screen together with one shared timer, then removes
    /// them.
    /// </summary>
    IEnumerator FadeOutAndDestroyOldOnes()
    {
        // oldOnes is null only before the very first screen. Yielding one frame keeps the caller's
        // yield return waiting on a real coroutine step.
        if(oldOnes == null)
        {
            yield return null;
            yield break;
        }

        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01F)
        {
            foreach(GameObject old in oldOnes)
            {
                TextMeshProUGUI tmp = old.GetComponent<TextMeshProUGUI>();
                if(tmp != null)
                {
                    // The alpha goes from 1 down to roughly 1/36 on the last step.
                    tmp.color = new Color(color.r, color.g, color.b, (fadeTime - crtTime) / fadeTime);
                }
            }
            yield return new WaitForSeconds(0.01F);
        }

        // After the fade, objects carrying text are destroyed and any others are only deactivated.
        // The list itself is not cleared; callers replace it with a new one right after this
        // returns.
        foreach (GameObject old in oldOnes)
        {
            if (old.GetComponent<TextMeshProUGUI>() != null)
            {
                Destroy(old);
            }
            else
            {
                old.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Always starts from alpha 0, whatever the current opacity, and forces the colour to white, so
    /// it is meant for an image that is currently hidden.
    /// </summary>
    IEnumerator FadeInImage(Image image)
    {
        for (float crtTime = 0; crtTime < fadeTime;)
        {
            image.color = new Color(1, 1, 1, crtTime / fadeTime);

            yield return new WaitForSeconds(0.01F);

            crtTime += 0.01F;
        }

        // Ends exactly opaque to absorb the float drift of the step counter.
        image.color = new Color(1, 1, 1, 1);
    }

    IEnumerator FadeOutImage(Image image)
    {
        // Starts from the current opacity, so an image that is already hidden stays hidden.
        float alpha = image.color.a;
        for (float crtTime = 0; crtTime < fadeTime;)
        {
            // For a starting alpha of 1, this gives 1, then about 0.97, and so on. No value is
            // assigned after the loop, so the image keeps the last step's alpha, roughly 1/36 of
            // where it started.
            image.color = new Color(1, 1, 1, alpha * (fadeTime - crtTime) / fadeTime);

            yield return new WaitForSeconds(0.01F);

            crtTime += 0.01F;
        }

        
    }

    /// <summary>
    /// Dispatches on perso, then on idx. An idx with no branch does nothing and leaves nextBt
    /// disabled.
    /// </summary>
    IEnumerator ShowScreen(int idx)
    {
        if (perso == 0)
        {
            if (idx == 0)
            {
                // The old text is faded out before the new list is assigned, since the fade-out
                // walks the previous list.
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // The background and the other character's sprite are swapped while that portrait
                // is still transparent, so the change is not visible.
                bgImage.sprite = bgSprites[0];
                otherImg.sprite = zodiacSigns[0];

                // The player speaks first, so only the player portrait fades in.
                yield return FadeInImage(playerImg);

                yield return AddTextAndFadeIn("Oh, c'est joli ici... Y'a quelqu'un?");

                nextBt.interactable = true;
            }
            else if (idx == 1)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // The speaker changes in sequence: one portrait fades out completely before the
                // other fades in.
                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Oh, mais bonjour! Bienvenue sur ma planète! Je m'appelle Bélicendre, et ici, c'est Mars! ");

                nextBt.interactable = true;
            }
            else if (idx == 2)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Y'a des gens qui ont donné le nom de ma planète à du chocolat. Et y'a des autres gens qui pensent que c'est plein de bonshommes verts, ici. Mais comme tu peux le voir, c'est plutôt calme en fait.");

                nextBt.interactable = true;
            }
            else if (idx == 3)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // The player's name is read from Infos each time a screen is shown, not cached.
                yield return AddTextAndFadeIn("Tu es " + Infos.GetInstance().userInfos.name + ", pas vrai? Serein m'a dit qu'on viendrait peut-être me rendre visite. ");

                nextBt.interactable = true;
            }
            else if (idx == 4)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Je n'ai pas beaucoup de visiteurs ces temps-ci. \nLa dernière fois que quelqu'un est venu, c'était un petit robot. Je ne sais pas trop ce qu'il cherche, d'ailleurs. ");

                nextBt.interactable = true;
            }
            else if (idx == 5)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Alors comme ça tu es sur le chemin de l'Illumination Intérieure? C'est super!\nVu que tu es en plein Pélerinage Astral, peut-être que tu sauras m'aider!");

                nextBt.interactable = true;
            }
            else if (idx == 6)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Tu comprends, j'ai plein d'ambitions, mais j'ai très peur de ne pas y arriver. Je ne pense pas toujours être à la hauteur. \nToi qui viens de loin, et qui as vu plein de choses, dis-moi:");

                nextBt.interactable = true;
            }
            else if (idx == 7)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // This is a choice screen: the line is shown, then the button texts are filled and
                // the panel is shown while nextBt stays disabled. Any answer continues to screen
                // 8.
                yield return AddTextAndFadeIn("Que faire quand un objectif nous semble hors d'atteinte?");

                bt1Text.text = "Travailler d'arrache-pied. Tu es le seul obstacle à ton succès. Si tu veux, tu peux atteindre le sommet.";
                bt2Text.text = "S'entourer des bonnes personnes. Si tu arrives à trouver les gens qui pourront t'aider, tu as déjà presque gagné.";
                bt3Text.text = "Si tu n'y crois plus, c'est que tu sais au fond de toi que tu n'en es pas capable. Conserve ton énergie et trouve d'autres projets.";

                btPanel.SetActive(true);
            }
            else if (idx == 8)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Oh? C'est vraiment ce que tu penses, " + Infos.GetInstance().userInfos.name + "?\nMerci beaucoup de m'avoir apporté tes précieux conseils. Je ne les oublierai pas.");

                nextBt.interactable = true;
            }
            else if (idx == 9)
            {
                // Ends the segment: with crtIdx at -1, the ShowNextScreen call below opens screen
                // 0 of the next segment without a click. The text of screen 8 stays visible until
                // that screen fades it out.
                perso++;
                crtIdx = -1;

                // The player portrait has been hidden since screen 1, so its fade keeps it hidden.
                yield return FadeOutImage(otherImg);
                yield return FadeOutImage(playerImg);

                ShowNextScreen();
            }
        }
        else if (perso == 1)
        {
            if (idx == 0)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // The new background and sprite are set while otherImg is transparent from the
                // previous segment's end.
                bgImage.sprite = bgSprites[1];
                otherImg.sprite = zodiacSigns[1];

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Coucou! Dis-nous, tu n'aurais pas vu une grande pante verte se balader dans le coin? On cherche notre amie Virgalierre. On faisait une balade, et d’un coup elle est partie. Et depuis, impossible de la retrouver. Ah, au fait, t'es qui?");

                nextBt.interactable = true;
            }
            else if (idx == 1)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);


                yield return AddTextAndFadeIn("Salut! Moi c'est " + Infos.GetInstance().userInfos.name +  "! Je n’ai pas vu de plante verte. Au milieu de tout ce rouge, je pense que je m’en souviendrais. Pouvez-vous m’en dire plus sur Virgolierre?");

                nextBt.interactable = true;
            }
            else if (idx == 2)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);


                yield return AddTextAndFadeIn("Virgaaaaaaaalierre! C’est pas compliqué, elle est grande et verte, et elle a tendance à se mettre en colère contre elle-même pour un rien. C’est fatiguant, c’est pas parce qu’il y de la poussière sur le chemin que notre balade est un échec.");

                nextBt.interactable = true;
            }
            else if (idx == 3)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);


                // This question has only two answers, so the third button is hidden. No line is
                // added, so the next screen has no text to fade out.
                bt1Text.text = "Je vais vous aider";
                bt2Text.text = "J'ai pas le temps, je dois continuer mon Voyage Astral";
                bt3.SetActive(false);

                btPanel.SetActive(true);
            }
            else if (idx == 4)
            {
                // The third button is shown again on the decline path so that later choice screens
                // have all three buttons.
                bt3.SetActive(true);
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Oh? D'accord. On comprend. Fais bonne route alors!");

                nextBt.interactable = true;
            }
            else if(idx == 5)
            {
                // Reached only through the decline path. Ends segment 1 and skips the helping
                // story in screens 6 to 17.
                perso++;
                crtIdx = -1;

                yield return FadeOutImage(otherImg);
                yield return FadeOutImage(playerImg);

                ShowNextScreen();
            }
            else if (idx == 6)
            {
                // Reached only through BtResponse's jump from screen 3. The background changes and
                // the third button is restored before the three-way question at screen 7.
                bgImage.sprite = bgSprites[2];
                bt3.SetActive(true);
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Tu sais elle est vraiment pas facile à vivre, Virgalierre. Des jours elle arrive à s’énerver contre elle même 5 à 8 fois, et toujours pour un rien. Même si c'est notre amie, c'est vraiment fatigant. Et en plus, quand elle part, ça nous énerve, des fois on a juste envie d'abandonner.");

                nextBt.interactable = true;
            }
            else if (idx == 7)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);


                // Any of the three answers continues to screen 8.
                bt1Text.text = "Elle veut faire de son mieux pour vous. Soyez patients, et aidez-la à être moins critique envers elle-même. ";
                bt2Text.text = "Elle est comme elle est,  et vous êtes comme vous êtes, l'important c'est d'être amis malgré nos différences";
                bt3Text.text = "C'est une grande planète, si vous en avez marre, peut-être qu'il serait plus simple de rester entre vous?";

                btPanel.SetActive(true);
            }
            else if (idx == 8)
            {
                bt3.SetActive(true);
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Oh, tu as raison, " + Infos.GetInstance().userInfos.name + "! On voit que ton Voyage t'a donné beaucoup de Sagesse! On devrait se séparer pour mieux chercher Virgalierre.\nSi tu la retrouves, dis-lui qu'on la cherche, d'accord? Bon voyage!");

                nextBt.interactable = true;
            }
            else if (idx == 9)
            {
                // A narration screen: the other portrait fades out, and the player was already
                // hidden at screen 8, so no portrait is visible.
                yield return FadeOutAndDestroyOldOnes();
                yield return FadeOutImage(otherImg);
                oldOnes = new List<GameObject>();

                // The next character's sprite is swapped in while hidden, so screen 10 fades it in
                // fresh.
                bgImage.sprite = bgSprites[3];
                otherImg.sprite = zodiacSigns[2];

                yield return AddTextAndFadeIn("(Après vous être séparés pour chercher Virgalierre, tu finis par la retrouver dans une grotte)");

                nextBt.interactable = true;
            }
            else if (idx == 10)
            {
                bt3.SetActive(true);
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // The player portrait is already hidden here, so this fade keeps it hidden.
                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("LAISSEZ-MOI TRANQUILLE!");

                nextBt.interactable = true;
            }
            else if (idx == 11)
            {
                yield return FadeOutAndDestroyOldOnes();
                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);

                // The list can be assigned after the portrait swap because nothing is added to
                // oldOnes in between.
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Bonjour! Je suis " + Infos.GetInstance().userInfos.name + ". Je suis en Voyage Astral, et Géminions m'a dit que si je te trouvais, je devais te dire qu'ils te cherchaient.");

                nextBt.interactable = true;
            }
            else if (idx == 12)
            {
                bt3.SetActive(true);

                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Oh. Pardon. Je pensais que tu étais Géminions. Salut, " + Infos.GetInstance().userInfos.name + ". Désolée, mais je ne veux vraiment pas ressortir.");

                nextBt.interactable = true;
            }
            else if (idx == 13)
            {
                yield return FadeOutAndDestroyOldOnes();
                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);

                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Mais que s’est-il passé?");

                nextBt.interactable = true;
            }
            else if (idx == 14)
            {
                bt3.SetActive(true);

                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Ben on faisait une balade comme on adore en faire tout les 3, quand je me suis rendue compte que je n’avais pas mis de cornichons dans nos sandwichs beurre de cacahuètes-marmelade de pives. TU IMAGINES?! OUBLIER les cornichons? Je suis la pire amie du monde. Alors je ne pouvais que courir me cacher, tu comprends?");

                nextBt.interactable = true;
            }
            else if (idx == 15)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);


                yield return FadeInImage(playerImg);

                // Any answer continues to screen 16.
                bt1Text.text = "Tu as raison, oublier les cornichons c'est vraiment pas terrible. J'aurais aussi pris la fuite à ta place. Essaie de ne pas les oublier la prochaine fois.";
                bt2Text.text = "Je comprends, mais les Géminions se sont inquiétés pour toi. Tu sais, passer du temps ensemble, c'est bien plus important que quelques cornichons";
                bt3Text.text = "Je comprends. La prochaine fois, dis-leur que c'est une nouvelle recette. Et comme ça, pas besoin de te cacher";

                btPanel.SetActive(true);
            }
            else if (idx == 16)
            {
                bt3.SetActive(true);
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Merci pour tes conseils. Je vais aller retrouver mes amis. Fais bonne route, et que tes Chakras restent toujours alignés!");

                nextBt.interactable = true;
            }

            else if (idx == 17)
            {
                // Ends segment 1 on the helping path and chains into segment 2.
                perso++;
                crtIdx = -1;

                yield return FadeOutImage(otherImg);
                yield return FadeOutImage(playerImg);

                ShowNextScreen();
            }
        }
        else if (perso == 2)
        {
            if (idx == 0)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // Segment 2 opens with its own background and character sprite and fades in the
                // player first.
                bgImage.sprite = bgSprites[4];
                otherImg.sprite = zodiacSigns[3];

                yield return FadeInImage(playerImg);

                yield return AddTextAndFadeIn("Oah! C'est beau!! Si j'avais meilleure vue, peut-être que j'arriverais à voir ma maison d'ici! ");

                nextBt.interactable = true;
            }
            else if (idx == 1)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Et ben moi, ma maison, je la porte toujours avec moi! ");

                nextBt.interactable = true;
            }
            else if (idx == 2)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);

                yield return AddTextAndFadeIn("OH! T'es qui, toi? ");

                nextBt.interactable = true;
            }
            else if (idx == 3)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Coucou! Je suis Torrentcer! Je suis le Crabe Astral! Et toi? Comment tu t'appelles? Tu fais ton Voyage Astral?");

                nextBt.interactable = true;
            }
            else if (idx == 4)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);

                yield return AddTextAndFadeIn("Salut, Torrentcer! Moi c'est " + Infos.GetInstance().userInfos.name +  "! Et oui, je suis en vadrouille!");

                nextBt.interactable = true;
            }
            else if (idx == 5)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Alors, comment tu trouves ma planète, " + Infos.GetInstance().userInfos.name + "? Elle te plaît? Et ma maison, t'en penses quoi? C'est super de pouvoir se balader avec! En plus, elle est très très solide, alors personne peut la casser pour pouvoir rentrer dedans.");

                nextBt.interactable = true;
            }
            else if (idx == 6)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);

                yield return AddTextAndFadeIn("Oh? Mais comment tu fais si tu veux avoir des invités alors?");

                nextBt.interactable = true;
            }
            else if (idx == 7)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Bah justement, j'en ai jamais. Je préfère pas trop laisser les gens rentrer. Mais j'aimerais bien pouvoir être plus proche des gens. Dis-moi, toi qui est en Voyage, t'en penses quoi? ");

                nextBt.interactable = true;
            }
            else if (idx == 8)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(otherImg);

                yield return FadeInImage(playerImg);

                // Any answer continues to screen 9.
                bt1Text.text = "L'avantage quand tu gardes les autres à distance, c'est que personne ne peut s'approcher d'assez près pour te blesser. En plus, pouvoir rester tout le temps à la maison, ça a l'air très chouette!";
                bt2Text.text = "Si tu veux te faire des amis, c'est important de les faire rire. L'humour, c'est une solution à tout!";
                bt3Text.text = "Des fois, il faut savoir prendre des risques. Etre proches, c'est aussi savoir être vulnérable.";

                btPanel.SetActive(true);
            }
            else if (idx == 9)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Oh, je ne voyais pas les choses sous cet angle, " + Infos.GetInstance().userInfos.name + "! Merci d'avoir pris le temps de partager ta Sagesse avec moi!\nEt que les Astres te soient Favorables pour la suite!");

                nextBt.interactable = true;
            }
            else if (idx == 10)
            {
                // Ends segment 2 and chains into the final segment.
                perso++;
                crtIdx = -1;

                yield return FadeOutImage(otherImg);
                yield return FadeOutImage(playerImg);

                ShowNextScreen();
            }
        }
        else if (perso == 3)
        {
            if (idx == 0)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // The final segment uses the qui portrait instead of a zodiac sprite, and
                // background entry 12.
                otherImg.sprite = qui;
                bgImage.sprite = bgSprites[12];

                yield return FadeInImage(otherImg);

                yield return AddTextAndFadeIn("Alors, " + Infos.GetInstance().userInfos.name + ", après toutes ces rencontres lors de ton Voyage Parmi Les Corps Célestes Qui Gouvernent Nos Vies Et Nos Destinées, je dois t'annoncer quelque chose: Tu en es à la dernière étape");

                nextBt.interactable = true;
            }
            else if (idx == 1)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Vers Quoi? Vers le Nirvana! Eh oui, il semblerait que tu aies perdu la notion du temps lors de ton Voyage, et que du coup tu ne puisses plus retourner dans ton ancienne enveloppe charnelle.");

                nextBt.interactable = true;
            }
            else if (idx == 2)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Du coup voilà le topo: je te défie en combat, et si tu me bats, tu pourras passer à la suite. Sinon, tu seras réincarné dans une autre Enveloppe Terrestre, et tu devras débuter un nouveau Voyage.");

                nextBt.interactable = true;
            }
            else if (idx == 3)
            {
                yield return FadeOutAndDestroyOldOnes();

                yield return FadeOutImage(otherImg);
                yield return FadeInImage(playerImg);

                // As in segment 1, the new list is assigned after the portrait swap, which is fine
                // because no text is added before it.
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("La Suite? Réincarné? Attends, QUOI? Euh... T'as dit \"combat\"?");

                nextBt.interactable = true;
            }
            else if (idx == 4)
            {
                yield return FadeOutAndDestroyOldOnes();

                yield return FadeOutImage(playerImg);

                yield return FadeInImage(otherImg);

                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("En Combat de Zodiac, bien entendu! Tu as rencontré les Zodimaux lors de ton Voyage Astral, les gentils habitants des Plans que tu as visité.");

                nextBt.interactable = true;
            }
            else if (idx == 5)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("Eh bien figure-toi que certains d'entre eux font partie intégrante de Ton Moi, de Ta Vérité Profonde, de Ton Identité Céleste.");

                nextBt.interactable = true;
            }
            else if (idx == 6)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                
                yield return AddTextAndFadeIn("Et c'est à leur côtés que tu combattras contre moi et mes Zodimaux. Mais ne te méprends pas, ce n'est pas un vulgaire combat de Mascottes de Poche: les Zodimaux sont des Avatars Célestes, et ce combat déterminera le sort de ton Essence, ainsi que de la mienne.");

                nextBt.interactable = true;
            }
            else if(idx == 7)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                yield return AddTextAndFadeIn("J'espère que tu as fait preuve de sagesse lors de tes interactions précédentes avec les Zodimaux. Allez, assez parlé! En avant!");

                nextBt.interactable = true;
            }
            else if (idx == 8)
            {
                // Loads the scene at build index 3, replacing this one. nextBt is not re-enabled,
                // and unloading this scene's objects ends their coroutines.
                SceneManager.LoadScene(3);
            }
        }
    }

}
