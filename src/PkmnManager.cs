/*
 * Runs a turn-based duel between three of the player's creatures and three of the opponent's, each
 * picked from astrology signs held in Infos, then plays a win or loss epilogue and loads another
 * scene. ShowScreen is a coroutine state machine keyed by phase and state: each call plays one
 * screen of fades and text, sets the next state, and usually sets interactionOk so the Next button
 * can start the following call. Moves go through DoAttack. It either starts a falling-key QTE,
 * whose hit fraction (qteValue) scales the player's damage, or goes straight to ShowScreen. During
 * a QTE, Update reads the keys and cleanQTE resumes ShowScreen. Text objects on screen are
 * collected in oldOnes and faded out before the next screen adds its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;

/// <summary>
/// Serialized fields are the scene references; the battle state is in the private fields below and
/// is changed by the coroutines, DoAttack and Update.
/// </summary>
public class PkmnManager : MonoBehaviour
{
    /// <summary>
    /// Front and back sprites are indexed by a creature's position in pkmns, so both lists need an
    /// entry for each of its twelve creatures, in the same order.
    /// </summary>
    [SerializeField] private List<Sprite> pkmnsFront;
    [SerializeField] private List<Sprite> pkmnsBack;
    /// <summary>
    /// Only element 0 is used, as the opponent's portrait before and after the creatures.
    /// </summary>
    [SerializeField] private List<Sprite> quiSprites;
    /// <summary>
    /// Indexed by the value Utils.GetChineseSignIdx returns for the user's chinese sign; shown as
    /// the player's portrait in the intro and epilogues.
    /// </summary>
    [SerializeField] private List<Sprite> chineseSignsBack;
    /// <summary>
    /// Damage effect sprites: entries 0 to 7 are chosen by indexForDmgSprite, two per type, and
    /// entry 8 is the trempette success effect.
    /// </summary>
    [SerializeField] private List<Sprite> atkSprites;

    [SerializeField] private GameObject textPrefab;
    [SerializeField] private Image playerImg;
    [SerializeField] private Image quiImg;
    [SerializeField] private Image playerDmgImg;
    [SerializeField] private Image quiDmgImg;
    [SerializeField] private TextMeshProUGUI playerPkmnName;
    [SerializeField] private TextMeshProUGUI quiPkmnName;
    [SerializeField] private TextMeshProUGUI playerPkmnPv;
    [SerializeField] private Image playerPkmnPVImg;
    [SerializeField] private Image quiPkmnPVImg;

    [SerializeField] private GameObject playerTextBox;
    [SerializeField] private GameObject quiTextBox;

    [SerializeField] private Transform canvas;

    /// <summary>
    /// Holds the move buttons; shown on the move-choice screens and hidden as soon as DoAttack
    /// runs.
    /// </summary>
    [SerializeField] private GameObject atkPannel;
    [SerializeField] private Button atk1Bt;
    [SerializeField] private Button atk2Bt;
    [SerializeField] private Button atk3Bt;
    [SerializeField] private Button breathBt;
    /// <summary>
    /// Its interactable flag is copied from interactionOk every frame in Update.
    /// </summary>
    [SerializeField] private Button nextBt;

    //QTE ganja
    [SerializeField] private GameObject qte_panel;
    /// <summary>
    /// Parent of the falling QTE elements; ShowQTE clears its children before spawning a new round.
    /// </summary>
    [SerializeField] private Transform qte_instances_panel;
    [SerializeField] private GameObject qte_elem_prefab;
    /// <summary>
    /// Six key icons in the order A, B, UpArrow, DownArrow, LeftArrow, RightArrow, as mapped in
    /// ShowQTE.
    /// </summary>
    [SerializeField] private List<Sprite> qte_sprites;
    /// <summary>
    /// Progress bar whose width is set to 800 times qteValue, or to a full 800 during a trempette
    /// round.
    /// </summary>
    [SerializeField] private GameObject qte_barre;
    [SerializeField] private TextMeshProUGUI qte_atk_name;

    //Audio
    [SerializeField] private AudioSource audioLowLife;
    [SerializeField] private AudioSource audioClic;

    //Variables QTE
    private List<KeyCode> currentQTEList;
    /// <summary>
    /// Index of the next key the player must press; it also equals the number of keys already hit,
    /// which qteValue is computed from.
    /// </summary>
    private int currentQTEIdx = 0;
    /// <summary>
    /// True while a QTE round is live; Update reads keys only then, and ShowQTE stops spawning once
    /// it turns false.
    /// </summary>
    private bool qtePart = false;
    /// <summary>
    /// Marks the 30-key round of move 0, which scatters elements horizontally, keeps the bar full
    /// and has an effect only if every key is hit.
    /// </summary>
    private bool trempetteQte = false;
    /// <summary>
    /// Spawned elements still on screen, oldest first, so element 0 always belongs to
    /// currentQTEList[currentQTEIdx].
    /// </summary>
    private List<GameObject> qteInstanciedElems = null;
    /// <summary>
    /// Fraction of keys hit, from 0 to 1; it keeps its value after the round ends and multiplies
    /// the player's damage in ShowScreen.
    /// </summary>
    private float qteValue = 0.0f;
    /// <summary>
    /// Seconds a damage sprite stays fully shown, and the pause after the trempette effect fades
    /// out.
    /// </summary>
    private float dmgTime = 0.7f;
    /// <summary>
    /// Both lists are assigned by reference to currentQTEList, which is only read afterwards, so
    /// the same lists serve every round.
    /// </summary>
    private List<KeyCode> easyQTE = new List<KeyCode> { KeyCode.B, KeyCode.B, KeyCode.B, KeyCode.B, KeyCode.B, KeyCode.B, KeyCode.B, KeyCode.B, KeyCode.B, KeyCode.B };
    private List<KeyCode> midQTE = new List<KeyCode> { KeyCode.A, KeyCode.B, KeyCode.A, KeyCode.B, KeyCode.A, KeyCode.B, KeyCode.A, KeyCode.B, KeyCode.A, KeyCode.B };

    /// <summary>
    /// state numbers the screen within a phase; phase 0 is the intro, 1 the battle turns, 3 the
    /// loss epilogue and 4 the win epilogue.
    /// </summary>
    private int state = 0;
    private int phase = 0;
    /// <summary>
    /// RGB used for every text object; the fades change only its alpha.
    /// </summary>
    private Color color = Color.white;
    /// <summary>
    /// Text objects currently on screen. It is null until the first intro screen creates it, and
    /// AddTextAndFadeIn needs it to be non-null.
    /// </summary>
    private List<GameObject> oldOnes = null;
    /// <summary>
    /// Length of every fade, counted in 0.01 steps, so about 36 steps per fade.
    /// </summary>
    private float fadeTime = 0.36f;
    /// <summary>
    /// Set at the end of a screen that waits for Next. ShowNextScreen clears it, so presses are
    /// ignored while a screen is still playing.
    /// </summary>
    bool interactionOk = false;

    /// <summary>
    /// Opponent creatures already knocked out, 0 to 2. It selects the next sign, and a knock-out
    /// while it is 2 sends the duel to phase 4.
    /// </summary>
    private int pkmnNbQui = 0;
    private int crtQuiPkmn = 0;
    /// <summary>
    /// Player creatures already knocked out, 0 to 2. A knock-out while it is 2 sends the duel to
    /// phase 3.
    /// </summary>
    private int pkmnNbPlayer = 0;
    private int crtPlayerPkmn = 0;

    /// <summary>
    /// Max PV is 100 adjusted by the bonus entry at the creature's index: minus for the opponent,
    /// plus for the player. A bonus of 15 gives 85 and 115.
    /// </summary>
    private int crtQuiMaxPV = 100;
    private int crtQuiPV = 100;
    private int crtPlayerMaxPV = 100;
    private int crtPlayerPV = 100;

    /// <summary>
    /// Opponent move drawn in DoAttack from 0 to 3: 3 heals, 1 does nothing, 2 uses its atk2 at
    /// base 10 and 0 its atk3 at base 20.
    /// </summary>
    private int quiChoosedAttack = 0;
    /// <summary>
    /// Player move from DoAttack: 0 is the trempette QTE, 1 is atk2 with the easy QTE, 2 is atk3
    /// with the alternating QTE, 3 heals without a QTE.
    /// </summary>
    private int playerChoosedAttack = 0;

    /// <summary>
    /// Health bar colors, picked in Update by absolute PV: above 50, above 25, otherwise.
    /// </summary>
    private Color pvGood = new Color(0.28f, 0.627f, 0.345f, 1.0f);
    private Color pvMid = new Color(0.815f, 0.627f, 0.0f, 1.0f);
    private Color pvBad = new Color(0.815f, 0.313f, 0.188f, 1.0f);

    //START QTE color dmg
    private Color qteBarreColor = new Color(42.0f / 255.0f, 253.0f / 255.0f, 145.0f / 255.0f);
    /// <summary>
    /// Bar color during a trempette round, used instead of qteBarreColor.
    /// </summary>
    private Color qteBarreColorTrempette = new Color(170.0f / 255.0f, 70.0f / 255.0f, 115.0f / 255.0f);
    //END QTE color dmg
    
    private List<Pkmn> pkmns = new List<Pkmn> { 
        new Pkmn("Torrentcer", "Can", PkmnType.Eau, "Aquamousse", "Pince-d'o"),
        new Pkmn("Scorplash", "Sco", PkmnType.Eau, "Aquamousse", "Hydrodard"),
        new Pkmn("Poasson", "Pis", PkmnType.Eau, "Aquamousse", "Aquaqueue"),
        new Pkmn("Sagibraise", "Sag", PkmnType.Feu, "Feusigual", "Flèche Solaire"),
        new Pkmn("Bélicendre", "Ari", PkmnType.Feu, "Feusigual", "Corne Ardante"),
        new Pkmn("Lioncifer", "Leo", PkmnType.Feu, "Feusigual", "Rugifeu"),
        new Pkmn("Virgalierre", "Vir", PkmnType.Terre, "Kombadbu", "Danse sable"),
        new Pkmn("Taurestre", "Tau", PkmnType.Terre, "Kombadbu", "Chargeterre"),
        new Pkmn("Caprisol", "Cap", PkmnType.Terre, "Kombadbu", "Sabotdroche"),
        new Pkmn("Ventirius", "Aqu", PkmnType.Air, "Chouprout!", "Soufflenjarre"),
        new Pkmn("Balanchou", "Lib", PkmnType.Air, "Chouprout!", "Juge-vent"),
        new Pkmn("Géminions", "Gem", PkmnType.Air, "Chouprout!", "Ballonboum")
    };

    /// <summary>
    /// Type multiplier for damage. Each type doubles against the next in the cycle Air, Terre, Eau,
    /// Feu, Air and halves against the one before it: Eau on Feu is 2.0, Feu on Eau is 0.5.
    /// Same-type hits and the opposite pairs Air–Eau and Terre–Feu fall through to 1.0.
    /// </summary>
    private float getSensibility(PkmnType atk, PkmnType def)
    {
        if ((atk == PkmnType.Air) && (def == PkmnType.Terre))
        {
            return 2.0f;
        }
        else if ((atk == PkmnType.Air) && (def == PkmnType.Feu))
        {
            return 0.5f;
        }

        if ((atk == PkmnType.Eau) && (def == PkmnType.Feu))
        {
            return 2.0f;
        }
        else if ((atk == PkmnType.Eau) && (def == PkmnType.Terre))
        {
            return 0.5f;
        }

        if ((atk == PkmnType.Terre) && (def == PkmnType.Eau))
        {
            return 2.0f;
        }
        else if ((atk == PkmnType.Terre) && (def == PkmnType.Air))
        {
            return 0.5f;
        }

        if ((atk == PkmnType.Feu) && (def == PkmnType.Air))
        {
            return 2.0f;
        }
        else if ((atk == PkmnType.Feu) && (def == PkmnType.Eau))
        {
            return 0.5f;
        }

        return 1.0f;
    }

    /// <summary>
    /// Maps a type to its pair of atkSprites entries: Air 0/1, Eau 2/3, Feu 4/5, Terre 6/7, taking
    /// the odd one when atk2 is true. Callers pass true for the atk2 move. Any other type value
    /// gets 0.
    /// </summary>
    private int indexForDmgSprite(PkmnType type, bool atk2)
    {
        if (type == PkmnType.Air)
        {
            return atk2 ? 1 : 0;
        }
        if (type == PkmnType.Eau)
        {
            return 2 + (atk2 ? 1 : 0);
        }
        if (type == PkmnType.Feu)
        {
            return 4 + (atk2 ? 1 : 0);
        }
        if (type == PkmnType.Terre)
        {
            return 6 + (atk2 ? 1 : 0);
        }

        return 0;
    }

    /// <summary>
    /// Linear search of pkmns by signShort against a sign string from Infos; a sign that matches no
    /// entry returns 0, the first creature. The twelve entries, three per type, also index
    /// pkmnsFront, pkmnsBack and the bonus table, so their order must stay aligned with those.
    /// </summary>
    private int getPkmnIdxForSign(string sign)
    {
        for (int i = 0; i < pkmns.Count; i++)
        {
            if (pkmns[i].signShort == sign)
            {
                return i;
            }
        }

        return 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Everything but the portraits starts hidden, and the portraits are made fully transparent
        // so the first screens can fade them in.
        qte_panel.SetActive(false);
        playerTextBox.SetActive(false);
        quiTextBox.SetActive(false);
        atkPannel.SetActive(false);

        // transparentize images
        playerImg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        quiImg.sprite = quiSprites[0];
        quiImg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        quiDmgImg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        playerDmgImg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        // Plays phase 0, state 0 without waiting for a press.
        ShowNextScreen();
    }

    /// <summary>
    /// Ignored while a screen is still playing or while the move panel is waiting, since
    /// interactionOk is false then.
    /// </summary>
    public void NextBtPressed()
    {
        if (interactionOk)
        {
            ShowNextScreen();
            audioClic.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        nextBt.interactable = interactionOk;
        playerPkmnPv.text = crtPlayerPV + " / " + crtPlayerMaxPV;
        // Width is 120 plus up to 380 in proportion to PV over max. At 50 of 100 it is 120 + 190 =
        // 310, and a full bar is 500 whatever the max.
        playerPkmnPVImg.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 120.0f + (crtPlayerPV * 380.0f /* total*/ / crtPlayerMaxPV));
        // Thresholds use absolute PV, not a fraction of max.
        playerPkmnPVImg.color = crtPlayerPV > 50 ? pvGood : (crtPlayerPV > 25 ? pvMid : pvBad);
        quiPkmnPVImg.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 120.0f + (crtQuiPV * 380.0f / crtQuiMaxPV));
        quiPkmnPVImg.color = crtQuiPV > 50 ? pvGood : (crtQuiPV > 25 ? pvMid : pvBad);

        // The low-life sound is audible below 25 PV and muted otherwise.
        audioLowLife.volume = crtPlayerPV < 25 ? 1 : 0;

        //QTE control
        if (qtePart)
        {
            // Any key other than the expected one ends the round as a failure, with qteValue left
            // at its partial value. This includes a wrong key pressed before the first element
            // spawns.
            if (Input.anyKeyDown)
            {
                if (Input.GetKeyDown(currentQTEList[currentQTEIdx]))
                {
                    // The expected key pressed before its element has spawned is not counted.
                    if (qteInstanciedElems.Count == 0)
                    {
                        return;
                    }

                    //Detruire le plus bas et le supprimer
                    Destroy(qteInstanciedElems[0]);
                    // Elements spawn in sequence order, so the oldest one is the one for the key
                    // just hit.
                    qteInstanciedElems.Remove(qteInstanciedElems[0]);

                    //Avancer
                    currentQTEIdx++;

                    //Mettre à jour la qte Value et barre
                    qteValue = currentQTEIdx * 1.0f / currentQTEList.Count;
                    // A trempette round gives no progress feedback: the bar stays full width in
                    // its own color.
                    if (trempetteQte)
                    {
                        qte_barre.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 800.0f);
                        qte_barre.GetComponent<Image>().color = qteBarreColorTrempette;
                    }
                    else
                    {
                        // With 4 of 10 keys hit, qteValue is 0.4 and the bar is 320 wide.
                        qte_barre.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 800.0f * qteValue);
                        qte_barre.GetComponent<Image>().color = qteBarreColor;
                    }

                    // Every key hit, so qteValue is exactly 1.
                    if (currentQTEIdx == currentQTEList.Count)
                    {
                        //SUCCES
                        cleanQTE();
                    }
                }
                else
                {
                    //ECHEC
                    cleanQTE();
                }
            }

            // Any element below y -470 ends the round with the keys hit so far. Nothing in this
            // class moves the elements.
            foreach (GameObject elem in qteInstanciedElems)
            {
                if (elem.transform.localPosition.y < -470)
                {
                    cleanQTE();
                }
            }
        }
    }

    /// <summary>
    /// Ends a QTE round for every outcome and resumes ShowScreen at phase 1, state 0, where
    /// DoAttack left it. qteValue is kept for the damage calculation.
    /// </summary>
    public void cleanQTE()
    {
        qtePart = false;
        qte_panel.SetActive(false);
        StartCoroutine(ShowScreen());
    }

    /// <summary>
    /// Entry point for each screen; clearing interactionOk first keeps Next disabled until the
    /// screen finishes.
    /// </summary>
    public void ShowNextScreen()
    {
        interactionOk = false;
        StartCoroutine(ShowScreen());
    }

    /// <summary>
    /// Alpha rises by crtTime/fadeTime every 0.01 s of counted time, and RGB is forced to white.
    /// Each wait lasts at least one frame, so the real duration grows with frame time.
    /// </summary>
    IEnumerator FadeInImage(Image image)
    {
        float crtTime = 0.0f;
        while (crtTime < fadeTime)
        {
            image.color = new Color(1.0f, 1.0f, 1.0f, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);

            crtTime += 0.01f;
        }
    }

    /// <summary>
    /// Spawns a text object under the canvas and fades its alpha in using the shared color. It then
    /// sets alpha to 1 and records the object in oldOnes, so the next FadeOutAndDestroyOldOnes
    /// removes it. Because ShowScreen yields on it, the screen continues only after the fade.
    /// </summary>
    IEnumerator AddTextAndFadeIn(string text)
    {
        GameObject obj = GameObject.Instantiate(textPrefab, canvas);
        TextMeshProUGUI tmp = obj.GetComponent<TextMeshProUGUI>();
        tmp.text = text;

        float crtTime = 0.0f;
        while (crtTime < fadeTime)
        {
            tmp.color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);

            crtTime += 0.01f;
        }
        tmp.color = new Color(color.r, color.g, color.b, 1f);
        oldOnes.Add(tmp.gameObject);
    }

    /// <summary>
    /// Mirror of FadeInImage: alpha goes from 1 down toward 0.
    /// </summary>
    IEnumerator FadeOutImage(Image image)
    {
        float crtTime = 0.0f;
        while (crtTime < fadeTime)
        {
            image.color = new Color(1.0f, 1.0f, 1.0f, (fadeTime - crtTime) / fadeTime);
            yield return new WaitForSeconds(0.01f);

            crtTime += 0.01f;
        }
    }

    /// <summary>
    /// Fades all text in oldOnes together, then destroys the text objects and only deactivates
    /// entries without a text component. The list itself is not emptied, so every caller replaces
    /// it with a new one afterwards. With a null list it just waits one frame.
    /// </summary>
    IEnumerator FadeOutAndDestroyOldOnes()
    {
        if (oldOnes != null)
        {
            float crtTime = 0.0f;
            while (crtTime < fadeTime)
            {
                foreach (GameObject go in oldOnes)
                {
                    TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
                    if (tmp != null)
                    {
                        tmp.color = new Color(color.r, color.g, color.b, (fadeTime - crtTime) / fadeTime);
                    }
                }
                yield return new WaitForSeconds(0.01f);

                crtTime += 0.01f;
            }

            foreach (GameObject go in oldOnes)
            {
                if (go.GetComponent<TextMeshProUGUI>() != null)
                {
                    Destroy(go);
                }
                else
                {
                    go.SetActive(false);
                }
            }
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Spawns one element every 0.2 s for each key in currentQTEList. It stops early if qtePart
    /// turns false, which happens when cleanQTE ends the round first.
    /// </summary>
    IEnumerator ShowQTE()
    {
        // Reset before spawning, so a round that ends before any hit leaves the damage factor at
        // 0.
        qteValue = 0.0f;
        qteInstanciedElems = new List<GameObject>();

        qte_panel.SetActive(true);

        for (int i = 0; i < qte_instances_panel.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so the children stay in place and the
            // index loop reaches all of them.
            Destroy(qte_instances_panel.GetChild(i).gameObject);
        }

        int instanciateIdx = 0;
        currentQTEIdx = 0;
        System.Random r = new System.Random();

        while (instanciateIdx < currentQTEList.Count && qtePart)
        {
            yield return new WaitForSeconds(0.2f);
            GameObject elem = Instantiate(qte_elem_prefab, qte_instances_panel);

            Image img = elem.GetComponent<Image>();
            // Key-to-icon mapping; a key outside the six keeps the prefab's own sprite.
            img.sprite = currentQTEList[instanciateIdx] switch
            {
                KeyCode.A => qte_sprites[0],
                KeyCode.B => qte_sprites[1],
                KeyCode.UpArrow => qte_sprites[2],
                KeyCode.DownArrow => qte_sprites[3],
                KeyCode.LeftArrow => qte_sprites[4],
                KeyCode.RightArrow => qte_sprites[5],
                _ => img.sprite,
            };

            // A trempette round scatters x randomly in [-350, 350); otherwise A sits at x -100 and
            // any other key at 100. All elements start at y 450, above the -470 fail line.
            elem.transform.localPosition = trempetteQte ? new Vector2(r.Next(-350, 350), 450.0f) : new Vector2(currentQTEList[instanciateIdx] == KeyCode.A ? -100 : 100, 450.0f);
            qteInstanciedElems.Add(elem);
            instanciateIdx++;
        }
    }

    /// <summary>
    /// Takes the chosen move, hides the panel, draws the opponent's move and points ShowScreen at
    /// phase 1, state 0. It then starts a QTE for moves 0 to 2, or for move 3 plays the turn right
    /// away.
    /// </summary>
    public void DoAttack(int i)
    {
        atkPannel.SetActive(false);

        playerChoosedAttack = i;
        System.Random random = new System.Random();
        // 0 to 3; quiChoosedAttack lists what each value does.
        quiChoosedAttack = random.Next(4);

        phase = 1;
        state = 0;

        if (playerChoosedAttack == 0)
        {
            // Thirty keys drawn uniformly from the six QTE keys, new each time.
            currentQTEList = new List<KeyCode> { };
            for (int j = 0; j < 30; j++)
            {
                switch (random.Next(6))
                {
                    case 0:
                        currentQTEList.Add(KeyCode.A);
                        break;
                    case 1:
                        currentQTEList.Add(KeyCode.B);
                        break;
                    case 2:
                        currentQTEList.Add(KeyCode.UpArrow);
                        break;
                    case 3:
                        currentQTEList.Add(KeyCode.DownArrow);
                        break;
                    case 4:
                        currentQTEList.Add(KeyCode.LeftArrow);
                        break;
                    case 5:
                        currentQTEList.Add(KeyCode.RightArrow);
                        break;
                }
            }
            qtePart = true;
            trempetteQte = true;
            qte_atk_name.text = pkmns[crtPlayerPkmn].atk1_name;
            StartCoroutine(ShowQTE());
        }
        else if (playerChoosedAttack == 1)
        {
            // Ten B presses.
            currentQTEList = easyQTE;
            qtePart = true;
            trempetteQte = false;
            qte_atk_name.text = pkmns[crtPlayerPkmn].atk2_name;
            StartCoroutine(ShowQTE());
        }
        else if (playerChoosedAttack == 2)
        {
            // Ten presses, alternating A and B.
            currentQTEList = midQTE;
            qtePart = true;
            trempetteQte = false;
            qte_atk_name.text = pkmns[crtPlayerPkmn].atk3_name;
            StartCoroutine(ShowQTE());
        }
        else
        {
            // No QTE here, so qteValue keeps the last round's value; the heal branch does not read
            // it.
            StartCoroutine(ShowScreen());
        }

    }

    /// <summary>
    /// Each branch plays one screen and sets the next state. Branches that end by setting
    /// interactionOk wait for Next. The move-choice screens leave it false, so only DoAttack can
    /// move on. Some branches call ShowScreen again to chain two screens into one press.
    /// </summary>
    IEnumerator ShowScreen()
    {
        if (phase == 0)
        {
            if (state == 0)
            {
                // PHASE 0
                // screen 0, 1
                playerImg.sprite = chineseSignsBack[Utils.GetChineseSignIdx(Infos.GetInstance().astrologyInfos.chinese_sign)];
                // The sign portrait fades in first, then the opponent portrait set in Start.
                yield return FadeInImage(playerImg);

                yield return FadeInImage(quiImg);

                // First screen to create oldOnes, which AddTextAndFadeIn needs.
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Serein Le Maître Zen veut se battre!");

                interactionOk = true;

                state = 1;
            }
            else if (state == 1)
            {
                // screen 2, 3
                crtQuiPkmn = getPkmnIdxForSign(Infos.GetInstance().astrologyQui.sun);
                // The opponent's first creature comes from its sun sign. PV is set to 100 now and
                // to the bonus-adjusted max once the creature is on screen.
                crtQuiPV = 100;
                yield return FadeOutImage(quiImg);

                // The sprite is swapped while the image is transparent.
                quiImg.sprite = pkmnsFront[crtQuiPkmn];
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Serein Le Maître Zen envoie un " + pkmns[crtQuiPkmn].name + "!");
                yield return FadeInImage(quiImg);
                quiPkmnName.text = pkmns[crtQuiPkmn].name;
                // The bonus entry lowers the opponent's max: a bonus of 10 gives 90.
                crtQuiMaxPV = 100 - Infos.GetInstance().bonus[crtQuiPkmn];
                crtQuiPV = crtQuiMaxPV;
                quiTextBox.SetActive(true);

                interactionOk = true;

                state = 2;
            }
            else if (state == 2)
            {
                // screen 4, 5, 6
                crtPlayerPkmn = getPkmnIdxForSign(Infos.GetInstance().astrologyInfos.sun);
                // The player's first creature comes from the user's sun sign.
                crtPlayerPV = 100;
                yield return FadeOutImage(playerImg);

                playerImg.sprite = pkmnsBack[crtPlayerPkmn];
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("En avant " + pkmns[crtPlayerPkmn].name + "!");
                yield return FadeInImage(playerImg);
                playerPkmnName.text = pkmns[crtPlayerPkmn].name;
                // The same kind of bonus entry raises the player's max: 10 gives 110, and a full
                // bar still renders 500 wide.
                crtPlayerMaxPV = 100 + Infos.GetInstance().bonus[crtPlayerPkmn];
                crtPlayerPV = crtPlayerMaxPV;
                playerTextBox.SetActive(true);
                // Only the atk2 and atk3 buttons are relabeled for each creature.
                atk2Bt.GetComponentInChildren<TextMeshProUGUI>().text = pkmns[crtPlayerPkmn].atk2_name;
                atk3Bt.GetComponentInChildren<TextMeshProUGUI>().text = pkmns[crtPlayerPkmn].atk3_name;

                interactionOk = true;

                state = 3;
            }
            else if (state == 3)
            {
                //screen 7
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                // Next stays disabled from here on; the turn continues through DoAttack.
                atkPannel.SetActive(true);
                yield return AddTextAndFadeIn("Que veux-tu faire?");
            }
        }
        else if (phase == 1)
        {
            if (state == 0)
            {
                // Player's move. Reached from cleanQTE after a QTE, or directly from DoAttack for
                // move 3.
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                if (playerChoosedAttack == 3)
                {
                    yield return AddTextAndFadeIn("Te rappelant de ton app de méditation,"
                        + " tu prends un moment pour te recentrer.\nTon " + pkmns[crtPlayerPkmn].name
                        + " récupère de la vie.");
                    // Heals 20, capped at 100: 90 PV becomes 100.
                    crtPlayerPV = Math.Min(100, crtPlayerPV + 20);
                }
                else if (playerChoosedAttack == 0)
                {
                    // Only 30 of 30 trempette keys gives qteValue 1.0 and passes this check, which
                    // plays atkSprites[8] and loads build scene 4. Anything less deals no damage.
                    if (qteValue > 0.99f)
                    {
                        yield return AddTextAndFadeIn("Ton " + pkmns[crtPlayerPkmn].name + " utilise trempette");
                        quiDmgImg.sprite = atkSprites[8];
                        yield return FadeInImage(quiDmgImg);
                        yield return new WaitForSeconds(dmgTime);
                        yield return FadeOutImage(quiDmgImg);
                        yield return new WaitForSeconds(dmgTime);

                        SceneManager.LoadScene(4);
                    }
                    yield return AddTextAndFadeIn("Ton " + pkmns[crtPlayerPkmn].name + " se secoue dans tous les sens mais rien ne se passe...");
                }
                else
                {
                    yield return AddTextAndFadeIn("Ton " + pkmns[crtPlayerPkmn].name + " utilise"
                        + " l'attaque " + (playerChoosedAttack == 1 ? pkmns[crtPlayerPkmn].atk2_name : pkmns[crtPlayerPkmn].atk3_name) + "!");
                    // The damage sprite follows the attacker's type and move.
                    quiDmgImg.sprite = atkSprites[indexForDmgSprite(pkmns[crtPlayerPkmn].type, playerChoosedAttack == 1)];
                    yield return FadeInImage(quiDmgImg);
                    yield return new WaitForSeconds(dmgTime);
                    yield return FadeOutImage(quiDmgImg);
                    // Base 10 or 20, times the type multiplier, truncated, then times qteValue,
                    // truncated again. Base 20 with Eau on Feu gives 40, and with 7 of 10 keys hit
                    // (0.7) that becomes 28. A QTE failed before any hit gives 0.
                    int dmg = playerChoosedAttack == 1 ? 10 : 20;
                    dmg = (int)(dmg * getSensibility(pkmns[crtPlayerPkmn].type, pkmns[crtQuiPkmn].type));
                    dmg = (int)(dmg * qteValue);
                    // PV never goes below 0, and the knock-out check in state 1 tests for exactly
                    // 0.
                    crtQuiPV = Math.Max(0, crtQuiPV - dmg);
                }

                interactionOk = true;

                state = 1;
            }
            else if (state == 1)
            {
                // Opponent knock-out check. Its third knock-out, with pkmnNbQui already 2, moves
                // the duel to the win epilogue in phase 4.
                if (crtQuiPV == 0)
                {
                    yield return FadeOutAndDestroyOldOnes();
                    oldOnes = new List<GameObject>();
                    yield return AddTextAndFadeIn("Le " + pkmns[crtQuiPkmn].name + " adverse est K.O.");
                    yield return FadeOutImage(quiImg);
                    yield return new WaitForSeconds(2f);

                    yield return FadeOutAndDestroyOldOnes();
                    oldOnes = new List<GameObject>();
                    if (pkmnNbQui == 2)
                    {
                        phase = 4;
                        state = 0;

                        interactionOk = true;
                    }
                    else
                    {
                        // Replacements come from the opponent's moon sign, then its first house.
                        pkmnNbQui++;

                        if (pkmnNbQui == 1)
                        {
                            crtQuiPkmn = getPkmnIdxForSign(Infos.GetInstance().astrologyQui.moon);
                        }
                        else
                        {
                            crtQuiPkmn = getPkmnIdxForSign(Infos.GetInstance().astrologyQui.first_house);
                        }
                        // Current PV is reset to 100 for the new creature.
                        crtQuiPV = 100;
                        quiImg.sprite = pkmnsFront[crtQuiPkmn];
                        oldOnes = new List<GameObject>();
                        yield return AddTextAndFadeIn("Serein Le Maître Zen envoie un " + pkmns[crtQuiPkmn].name + "!");
                        yield return FadeInImage(quiImg);
                        quiPkmnName.text = pkmns[crtQuiPkmn].name;

                        interactionOk = true;

                        // State 4 skips the opponent's move this turn and goes straight to the
                        // move choice.
                        state = 4;
                    }
                }
                else
                {
                    // The opponent is still up, so its move in state 2 plays in the same press.
                    state++;
                    yield return ShowScreen();
                }
            }
            else if (state == 2)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                // Opponent's move, with no QTE factor: base 10 for move 2 and 20 for move 0, times
                // the type multiplier, so Feu at base 20 on Air deals 40.
                if (quiChoosedAttack == 3)
                {
                    yield return AddTextAndFadeIn("Se rappelant de son app de méditation,"
                        + " ton adversaire prends un moment pour se recentrer.\nSon "
                        + pkmns[crtQuiPkmn].name + " récupère de la vie.");
                    // Heal capped at 100, as for the player.
                    crtQuiPV = Math.Min(100, crtQuiPV + 20);
                }
                else if (quiChoosedAttack == 1)
                {
                    yield return AddTextAndFadeIn("Le " + pkmns[crtQuiPkmn].name + " adverse se secoue dans tous les sens mais rien ne se passe...");
                }
                else
                {
                    yield return AddTextAndFadeIn("Le " + pkmns[crtQuiPkmn].name + " adverse utilise"
                        + " l'attaque " + (quiChoosedAttack == 2 ? pkmns[crtQuiPkmn].atk2_name : pkmns[crtQuiPkmn].atk3_name)
                        + "!");
                    playerDmgImg.sprite = atkSprites[indexForDmgSprite(pkmns[crtQuiPkmn].type, quiChoosedAttack == 2)];
                    yield return FadeInImage(playerDmgImg);
                    yield return new WaitForSeconds(dmgTime);
                    yield return FadeOutImage(playerDmgImg);
                    int dmg = quiChoosedAttack == 2 ? 10 : 20;
                    dmg = (int)(dmg * getSensibility(pkmns[crtQuiPkmn].type, pkmns[crtPlayerPkmn].type));
                    crtPlayerPV = Math.Max(0, crtPlayerPV - dmg);
                }

                interactionOk = true;

                state = 3;
            }
            else if (state == 3)
            {
                // Player knock-out check. The third knock-out, with pkmnNbPlayer already 2, leads
                // to the loss epilogue in phase 3.
                if (crtPlayerPV == 0)
                {
                    yield return FadeOutAndDestroyOldOnes();
                    oldOnes = new List<GameObject>();
                    yield return AddTextAndFadeIn("Ton " + pkmns[crtPlayerPkmn].name + " est K.O.");
                    yield return FadeOutImage(playerImg);

                    if (pkmnNbPlayer == 2)
                    {
                        phase = 3;
                        state = 0;

                        interactionOk = true;
                    }
                    else
                    {
                        yield return new WaitForSeconds(2f);

                        yield return FadeOutAndDestroyOldOnes();
                        oldOnes = new List<GameObject>();

                        // Replacements come from the user's moon sign, then the first house.
                        pkmnNbPlayer++;
                        if (pkmnNbPlayer == 1)
                        {
                            crtPlayerPkmn = getPkmnIdxForSign(Infos.GetInstance().astrologyInfos.moon);
                        }
                        else
                        {
                            crtPlayerPkmn = getPkmnIdxForSign(Infos.GetInstance().astrologyInfos.first_house);
                        }
                        crtPlayerPV = 100;
                        playerImg.sprite = pkmnsBack[crtPlayerPkmn];
                        oldOnes = new List<GameObject>();
                        yield return AddTextAndFadeIn(pkmns[crtPlayerPkmn].name + " à toi de jouer!");
                        yield return FadeInImage(playerImg);
                        playerPkmnName.text = pkmns[crtPlayerPkmn].name;
                        atk2Bt.GetComponentInChildren<TextMeshProUGUI>().text = pkmns[crtPlayerPkmn].atk2_name;
                        atk3Bt.GetComponentInChildren<TextMeshProUGUI>().text = pkmns[crtPlayerPkmn].atk3_name;

                        interactionOk = true;

                        // The next press goes to the move choice.
                        state = 4;
                    }
                }
                else
                {
                    // Goes to the move choice in the same press.
                    state = 4;
                    yield return ShowScreen();
                }
            }
            else if (state == 4)
            {
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();

                atkPannel.SetActive(true);
                yield return AddTextAndFadeIn("Que veux-tu faire?");
            }
        }
        else if (phase == 3)
        {
            // Loss epilogue. The opponent portrait returns to quiSprites[0] and the player's to
            // the sign sprite; the player image was already faded out at the knock-out.
            if (state == 0)
            {
                // screen 15 (moins d'étapes que les autres persos)
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return FadeOutImage(quiImg);
                quiImg.sprite = quiSprites[0];
                yield return FadeInImage(quiImg);
                playerImg.sprite = chineseSignsBack[Utils.GetChineseSignIdx(Infos.GetInstance().astrologyInfos.chinese_sign)];
                yield return FadeInImage(playerImg);
                yield return AddTextAndFadeIn("Alors, " + Infos.GetInstance().userInfos.name
                    + ", tu pensais que ça allait être facile?\nQuoi, juste parce que tu as fait UN Voyage Astral, tu penses que ça suffira?");

                state = 1;

                interactionOk = true;
            }
            else if (state == 1)
            {
                //screen 16
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Au fond de toi, si tu y réfléchis, tu savais déjà qu'il y aurait bien"
                    + " d'autres obstacles dans ta route, et que tu devrais continuer à Augmenter "
                    + "ton Potentiel Vibratoire et Résonnant afin que ton Alignement Cosmique soit Parfait.");

                state = 2;

                interactionOk = true;
            }
            else if (state == 2)
            {
                //screen 17
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Nous sommes heureux d'avoir passé ce"
                    + " temps en ta compagnie. Et nous nous réjouissons de te revoir lors du Voyage "
                    + "de ta Prochaine Vie. A bientôt, " + Infos.GetInstance().userInfos.name
                    + ". Nous nous reverrons.");

                state = 3;

                interactionOk = true;
            }
            else if (state == 3)
            {
                // Leaving the duel: reincarnation is set and the user's infos are copied into
                // userQui before build scene 0 loads.
                Infos.GetInstance().reincarnation = true;
                Infos.GetInstance().userQui = Infos.GetInstance().userInfos;
                SceneManager.LoadScene(0);
            }
        }
        else if (phase == 4)
        {
            // Win epilogue. The player's creature is still shown, so it is faded out first; the
            // opponent image was faded out at its knock-out.
            if (state == 0)
            {
                // screen 15 (moins d'étapes que les autres persos)
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return FadeOutImage(playerImg);
                quiImg.sprite = quiSprites[0];
                yield return FadeInImage(quiImg);
                playerImg.sprite = chineseSignsBack[Utils.GetChineseSignIdx(Infos.GetInstance().astrologyInfos.chinese_sign)];
                yield return FadeInImage(playerImg);
                yield return AddTextAndFadeIn("Félicitations, " + Infos.GetInstance().userInfos.name
                    + ".\nTu as réussi à faire tes preuves lors de notre duel. Tu m'impressionnes!");

                state = 1;

                interactionOk = true;
            }
            else if (state == 1)
            {
                //screen 16
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Au nom de toutes les Entités Célestes Qui"
                    + " Observent et Savent, je tiens à t'exprimer toute la fierté que nous ressentons à ton égard.");

                state = 2;

                interactionOk = true;
            }
            else if (state == 2)
            {
                //screen 17
                yield return FadeOutAndDestroyOldOnes();
                oldOnes = new List<GameObject>();
                yield return AddTextAndFadeIn("Ton épanouissement a été un privilège à observer. "
                    + "Nous sommes heureux de t'annoncer que tu peux passer à l'étape suivante de "
                    + "ton parcours: ta prochaine vie. Allez, " + Infos.GetInstance().userInfos.name
                    + ", c'est reparti pour un tour 😉");

                state = 3;

                interactionOk = true;
            }
            else if (state == 3)
            {
                // Same exit as the loss epilogue.
                Infos.GetInstance().reincarnation = true;
                Infos.GetInstance().userQui = Infos.GetInstance().userInfos;
                SceneManager.LoadScene(0);
            }
        }
    }
}
