/*
 * Plays a sequence of narrated audio clips, shows captions timed to each clip's playback position,
 * and then offers a yes/no choice. Start hides both buttons and launches LaunchAudioClip at index
 * 0. That coroutine plays the introduction clip, falls through into the breathing clip, and fades
 * in the No and Yes buttons once that clip ends. Each No press picks one of the reaction clips
 * from index 2 to 8, shows that clip's single caption and replays the breathing part, while Yes
 * loads the scene at build index 2. The captions and buttons on screen are tracked in the shared
 * oldOnes list, which FadeOutAndDestroyOldOnes clears away before each new caption.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// The serialized fields must be assigned in the Inspector, and audioClips must hold an entry for
/// every index from 0 to 8, since LaunchAudioClip can reach each of them.
/// </summary>
public class Meditation : MonoBehaviour
{
    [SerializeField] List<AudioClip> audioClips;
    [SerializeField] AudioSource audioSource;
    [SerializeField] Transform textPrefab;
    [SerializeField] Transform canvas;
    [SerializeField] Button yesBt;
    [SerializeField] Button noBt;
    /// <summary>
    /// Holds the objects on screen that the next FadeOutAndDestroyOldOnes call will remove. It
    /// stays null until the first caption is about to be added, and each caption path replaces it
    /// with a fresh list after the fade-out.
    /// </summary>
    List<GameObject> oldOnes;
    /// <summary>
    /// Counts the No presses so far; NoBtPressed turns this count into a reaction clip index.
    /// </summary>
    int nbNo = 0;

    /// <summary>
    /// Shared styling: captions are white, placed 180 units above the canvas centre, and fade over
    /// 0.36 s in steps of 0.01 s.
    /// </summary>
    Color color = Color.white;
    float y = 180;
    float fadeTime = 0.36f;
    float normalSize = 36;

    void Start()
    {
        // The buttons stay hidden until the breathing part ends and ButtonFadeIn shows them.
        yesBt.gameObject.SetActive(false);
        noBt.gameObject.SetActive(false);
        StartCoroutine(
            LaunchAudioClip(0)
        );
    }

    public void NoBtPressed() {
        // Turned off until the buttons fade in again, so a second press during the wait starts
        // no second clip.
        noBt.interactable = false;
        nbNo++;
        // The clip index is 1 + nbNo, capped at 8. The first No gives 2 and the second gives 3;
        // from the seventh press on, every press gives 8, so the last reaction clip repeats.
        StartCoroutine(
            LaunchAudioClip(System.Math.Min(1 + nbNo, 8))
        );
    }

    public void YesBtPressed() {
        // The Yes button only becomes clickable once the breathing part has ended and ButtonFadeIn
        // has run.
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Spawns a caption from textPrefab under canvas, sizes it, and raises its alpha from 0 towards
    /// 1. The object is added to oldOnes only once it is fully visible, so callers must assign
    /// oldOnes beforehand or the Add fails on null.
    /// </summary>
    private IEnumerator AddTextAndFadeIn(string text, float width, float height, float fontSize) {
        Transform clone = Instantiate(textPrefab, canvas);
        clone.localPosition = new Vector3(0, y);
        clone.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        clone.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        TextMeshProUGUI cloneText = clone.GetComponent<TextMeshProUGUI>();
        cloneText.text = text;
        cloneText.fontSize = fontSize;
        // Runs about 36 steps that each wait at least 0.01 s, so the real duration grows when
        // frames are slow. Alpha stays below 1 inside the loop, which is why the line after it
        // sets full opacity.
        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f) {
            cloneText.color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);
        }
        cloneText.color = new Color(color.r, color.g, color.b, 1);
        oldOnes.Add(cloneText.gameObject);
    }

    /// <summary>
    /// Only the label text is faded; the button graphic itself shows at full opacity as soon as it
    /// is activated.
    /// </summary>
    private IEnumerator ButtonFadeIn(Button button) {
        button.gameObject.SetActive(true);
        button.interactable = true;
        for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f) {
            button.GetComponentInChildren<TextMeshProUGUI>().color = new Color(color.r, color.g, color.b, crtTime / fadeTime);
            yield return new WaitForSeconds(0.01f);
        }
        button.GetComponentInChildren<TextMeshProUGUI>().color = new Color(color.r, color.g, color.b, 1);
        oldOnes.Add(button.gameObject);
    }

    /// <summary>
    /// Fades every tracked caption to transparent and then removes the tracked objects. While
    /// oldOnes is still null, before the first caption, it only waits one frame.
    /// </summary>
    private IEnumerator FadeOutAndDestroyOldOnes() {
        if (oldOnes == null) {
            yield return null;
        } else {
            for (float crtTime = 0; crtTime < fadeTime; crtTime += 0.01f) {
                foreach (GameObject g in oldOnes) {
                    TextMeshProUGUI t = g.GetComponent<TextMeshProUGUI>();
                    // Only objects that carry a TextMeshProUGUI directly are faded; other tracked
                    // objects are left unchanged until the step below.
                    if (t != null)
                        t.color = new Color(color.r, color.g, color.b, (fadeTime - crtTime)/fadeTime);
                }
                yield return new WaitForSeconds(0.01f);
            }
            // Text objects are destroyed, while any other tracked object is only deactivated. This
            // lets ButtonFadeIn activate the same button again after a replay.
            foreach (GameObject g in oldOnes) {
                if (g.GetComponent<TextMeshProUGUI>() != null)
                    Destroy(g);
                else
                    g.SetActive(false);
            }
        }
    }

    private IEnumerator GetAstrologyInfos() {
        using (UnityWebRequest webRequest = UnityWebRequest.Post("https://api.example/astrology/", JsonUtility.ToJson(Infos.GetInstance().userInfos), "application/json")) {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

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
    }

    /// <summary>
    /// Plays the clip at idx after a 2 s pause. Index 0 is the introduction, 1 is the breathing
    /// part that ends with the choice, and 2 to 8 are reactions to a No press, each of which chains
    /// back into index 1 inside this same coroutine.
    /// </summary>
    private IEnumerator LaunchAudioClip(int idx) {

        yield return new WaitForSeconds(2.0f);

        if (idx == 0) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            float oldPos = audioSource.time ;

            // Keys are playback times in seconds at which each caption appears. A caption whose
            // key is beyond the clip's length never shows, and a duplicate key makes the
            // initializer throw.
            Dictionary<float, string> sentences = new Dictionary<float, string>() {
                {0.2f, "Avant de commencer, c'est toujours une bonne idée de t'assurer que tu es dans un endroit calme." },
                {8, "Choisis un lieu où tu peux être à l'aise, et en phase avec toi-même. " },
                {15, "Trouve un endroit où tu te sens bien, et où personne ne viendra perturber ta sérénité. " },
                {23, "Ce moment est ton moment. \nC’est ton moment de calme.\nUn instant que tu prends pour toi.\nUne capsule hors du temps.\nUn instant de détente, loin des tracas du quotidien." },
                {44, "Allume une bougie, si tu le souhaites, ou fais brûler ton encens préféré.\nC’est ton choix." },
                {54.5f, "Avant de se mettre à l'aise dans son esprit, il faut pouvoir se mettre à l’aise dans son corps.\nTon corps est ton vaisseau, ton interface avec le monde." },
                {67, "Mets-toi donc dans une position qui te permet d’être bien.\nQue ce soit en position debout, assise, ou couchée. " },
                {81.5f, "Tu peux fermer les yeux si tu le souhaites, ou alors les garder ouverts. \nC'est ton choix.\nC'est ton moment. " },
                {92, "Tranquillement, sans pression, tu portes ton attention sur ton corps. " },
                {99, "Remarque comme il est calme. Serein." },
                {104, "Petit à petit, ton attention se dirige vers tes doigts.\nTes mains.\nTu les sens se détendre. " },
                {116.5f, "A chaque respiration, la tension te quitte.\nTes poignets, tes avant-bras sont posés, tranquilles. " },
                {131.5f, "Tes orteils, tes pieds, tes jambes. \nTout est calme.\nPaisible. " },
                {146, "Alors que ton attention revient sur tes bras, tes épaules, ta nuque, tu sens le stress du quotidien te quitter." },
                {158, "Prends le temps de lui dire au revoir, à ton rythme.\nSans jugement.\nSans pression." },
                {169, "Si des pensées s'invitent durant ce moment de détente, ne les rejette pas. " },
                {177, "Accueille-les. \nObserve-les sans jugement. " },
                {181.5f, "Donne-leur quelques instants pour se poser.\nEt, quand elles seront prêtes, laisse-les repartir. " },
                {192.5f, "Fais preuve de douceur envers toi-même. \nDe patience." },
                {199, "C'est ton espace.\nC'est ton moment de calme.\nDe sérénité." },
                {207, "Ton corps est désormais détendu.\nTu es en sécurité. " },
            } ;

            // Waits until the source reports that it is playing, so the loop below does not end at
            // once if playback has not started yet.
            while (!audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            while (audioSource.isPlaying) {
                float newPos = audioSource.time ;
                // Selects the captions whose time falls in (oldPos, newPos]; for example, oldPos
                // 7.95 and newPos 8.05 pick the key 8. The fades inside take time while the audio
                // goes on, so the next window is wider and may pick several keys, which are then
                // shown one after another.
                foreach (KeyValuePair<float,string> data in sentences.Where(x => x.Key <= newPos && x.Key > oldPos)) {
                    yield return FadeOutAndDestroyOldOnes();
                    // Uses a fresh list, so the objects just destroyed are not faded again.
                    oldOnes = new List<GameObject>();
                    yield return AddTextAndFadeIn(data.Value, 960, 540, normalSize);
                }
                oldPos = newPos;
                yield return new WaitForSeconds(0.1f);
            }
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            // The blocks are plain ifs rather than else-ifs, so raising idx to 1 lets control fall
            // into the breathing block below.
            idx++;
        }

        if (idx == 1) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            float oldPos = audioSource.time ;

            Dictionary<float, string> sentences = new Dictionary<float, string>() {
                {0.2f, "Nous allons maintenant faire un exercice de respiration. " },
                {5, "En inspirant, puise dans l'air les énergies positives que tu veux t'approprier. \nAccueille l'énergie cosmique dont tu as besoin. " },
                {15.5f, "En expirant, rejette les choses qui te polluent.\nLibères tes tracas. Tes angoisses. Ton stress. " },
                {27.5f, "Avec moi maintenant. " },
                {31, "Inspire..." },
                {34, "Expire..." },
                {37.5f, "Inspire..." },
                {41, "Expire..." },
                {44.2f, "Inspire..." },
                {47.3f, "Expire..." },
                {52, "Tu peux bâiller si tu le souhaites (baîllement), sens comme cela t'aide à te détendre... " },
                {63, "Tes chakras sont presque alignés...\nFerme les yeux, et continue... " },
                {71, "Inspire..." },
                {74, "Expire..." },
                {77, "Inspire..." },
                {80, "Expire..." },
                {83.5f, "Inspire..." },
                {86.5f, "Expire..." },
                {89.5f, "C'est bien. " },
                {93, "Tu es un nuage d'étoiles flottant dans l'univers.\nProfite du paysage. " },
                {101, "Sens les vents célestes caresser ta peau.\nL'univers et toi ne faites qu'un. " },
                {110, "Inspire..." },
                {112.5f, "Expire..." },
                {117, "Tu vas commencer un voyage.\nQuand tes chakras seront alignées." },
                {123, "Une voie s'ouvrira devant toi.\nEt tu connaîtras La Vérité." },
                {132, "Inspire..." },
                {134, "Expire..." },
                {137, "#space#" },
                {139, "Les énergies cosmiques te tendent la main pour t'accompagner dans ton voyage.\nSouhaites-tu les suivre, maintenant?" },
            } ;

            while (!audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            while (audioSource.isPlaying) {
                float newPos = audioSource.time ;
                foreach (KeyValuePair<float,string> data in sentences.Where(x => x.Key <= newPos && x.Key > oldPos)) {
                    yield return FadeOutAndDestroyOldOnes();
                    oldOnes = new List<GameObject>();
                    yield return AddTextAndFadeIn(data.Value, 960, 540, normalSize);
                }
                oldPos = newPos;
                yield return new WaitForSeconds(0.1f);
            }
            // The buttons appear only after the clip stops, with the last caption still shown.
            // ButtonFadeIn re-enables clicks and adds the buttons to oldOnes, so the next caption
            // path hides them again.
            yield return ButtonFadeIn(noBt);
            yield return ButtonFadeIn(yesBt);
        }

        // Reaction to a No press: the new clip starts before the captions and buttons fade out,
        // and its one caption is shown while it plays. Blocks 3 to 8 follow the same pattern, each
        // with its own clip and caption.
        if (idx == 2) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            yield return AddTextAndFadeIn("Ce n'est pas un problème. Chacun à son rythme. Recommençons", 960, 540, normalSize);
            // The reaction caption stays tracked, so the first caption of the replayed breathing
            // part fades it out.
            while (audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            
            // Replays the breathing part inside this coroutine, including its own 2 s pause, and
            // again ends with the buttons.
            yield return LaunchAudioClip(1);
        }

        if (idx == 3) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            yield return AddTextAndFadeIn("Aah, ce n'est pas un problème. Chacun à son rythme. Recommençons", 960, 540, normalSize);
            while (audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            yield return LaunchAudioClip(1);
        }

        if (idx == 4) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            yield return AddTextAndFadeIn("Ce n'est pas un problème. Eeeh, chacun son rythme. Allez. On y retourne.", 960, 540, normalSize);
            while (audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            yield return LaunchAudioClip(1);
        }

        if (idx == 5) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            yield return AddTextAndFadeIn("Sérieux? Ok, euh, bon euh, alors euh....", 960, 540, normalSize);
            while (audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            yield return LaunchAudioClip(1);
        }

        if (idx == 6) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            yield return AddTextAndFadeIn("Encore? Arrrgh", 960, 540, normalSize);
            while (audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            yield return LaunchAudioClip(1);
        }

        if (idx == 7) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            yield return AddTextAndFadeIn("Urgh. Et dire que j'étais supposé avoir un weekend chill, et là on me fait enregistrer la même cassette en boucle, hein? Bon, je recommence.", 960, 540, normalSize);
            while (audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            yield return LaunchAudioClip(1);
        }

        // Reached on the seventh and every later No press, because NoBtPressed caps the index at
        // 8.
        if (idx == 8) {
            audioSource.clip = audioClips[idx];
            audioSource.Play();
            yield return FadeOutAndDestroyOldOnes();
            oldOnes = new List<GameObject>();
            yield return AddTextAndFadeIn("Non, là, t'abuses", 960, 540, normalSize);
            while (audioSource.isPlaying) {
                yield return new WaitForSeconds(0.1f);
            }
            yield return LaunchAudioClip(1);
        }
    }


}
