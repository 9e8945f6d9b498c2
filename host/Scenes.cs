// The five scenes of the game, built in code as the engine's scene files would hold them: a
// canvas, the script's object, and every object its [SerializeField] fields point at. Sprites and
// audio clips are blank placeholders named after their list and index.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from code: one object per part, then the manager's [SerializeField] fields are
/// pointed at those objects by reflection through Set. Object names also serve as the names that
/// Player's click and type commands look up, so renaming an object changes the commands a script
/// must use.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each builder runs later, inside Engine.RunFrame, when SceneManager builds the pending scene
    /// after destroying every old object and before that frame's Start calls, so every field is set
    /// by the time Start reads it. Index 0 must be registered before Program loads it.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene(0, BuildQuestionnaire);
        SceneManager.RegisterScene(1, BuildMeditation);
        SceneManager.RegisterScene(2, BuildStory);
        SceneManager.RegisterScene(3, BuildDuel);
        SceneManager.RegisterScene(4, BuildNirvana);
    }

    private static void BuildQuestionnaire()
    {
        // The canvas is created first. Roots are walked in creation order, so within each kind of
        // line Screen lists what lies under the canvas before other roots.
        Transform canvas = Obj("Canvas", null).transform;
        DataInputManager manager = Add<DataInputManager>("DataInputManager", null);
        // The text template sits under the inactive prefabs holder, so Walk never reaches it and
        // it is never printed; only clones placed under the canvas show.
        Set(manager, "textPrefab", Text("textPrefab", Prefabs()).transform);
        Set(manager, "canvas", canvas);
        // The method group binds this manager instance, so a click runs on the object whose fields
        // are set here.
        Set(manager, "nextBt", Btn("nextBt", canvas, "Suivant", manager.ShowNextScreen));
        Set(manager, "idkBt", Btn("idkBt", canvas, "Je ne sais pas", manager.IdkButtonClicked));
        // Each name is both the object's name, used by the type command, and the manager field it
        // fills.
        foreach (string field in new[] { "nameInputField", "cityInputField", "countryInputField", "dayInputField", "monthInputField", "yearInputField", "hourInputField", "minutesInputField" })
        {
            TMP_InputField inputField = Add<TMP_InputField>(field, canvas);
            inputField.gameObject.AddComponent<Image>();
            bool text = field == "nameInputField" || field == "cityInputField" || field == "countryInputField";
            // Date and time fields are IntegerNumber, so typed text keeps only characters that
            // leave a valid int: typing 12a into dayInputField leaves 12.
            inputField.contentType = text ? TMP_InputField.ContentType.Standard : TMP_InputField.ContentType.IntegerNumber;
            Set(manager, field, inputField);
        }
    }

    private static void BuildMeditation()
    {
        Transform canvas = Obj("Canvas", null).transform;
        Meditation manager = Add<Meditation>("Meditation", null);
        List<AudioClip> clips = new List<AudioClip>();
        for (int i = 0; i < 9; i++)
        {
            int seconds = i == 0 ? 215 : i == 1 ? 145 : 5;
            // At 1000 samples a second, seconds * 1000 samples make a clip exactly that long: for
            // i = 0, 215000 / 1000 gives 215 s. That is how long AudioSource plays before it
            // stops, so a wait command must cover that time.
            clips.Add(AudioClip.Create("audioClips " + i, seconds * 1000, 1, 1000, false));
        }
        // The value's type must fit the field's declared type, or FieldInfo.SetValue throws
        // ArgumentException.
        Set(manager, "audioClips", clips);
        // The source sits on its own root object, which stays active, so the engine advances it
        // every frame.
        Set(manager, "audioSource", Add<AudioSource>("audioSource", null));
        Set(manager, "textPrefab", Text("textPrefab", Prefabs()).transform);
        Set(manager, "canvas", canvas);
        Set(manager, "noBt", Btn("noBt", canvas, "Non", manager.NoBtPressed));
        Set(manager, "yesBt", Btn("yesBt", canvas, "Oui", manager.YesBtPressed));
    }

    private static void BuildStory()
    {
        Transform canvas = Obj("Canvas", null).transform;
        StoryManager manager = Add<StoryManager>("StoryManager", null);
        Set(manager, "bgImage", Add<Image>("bgImage", canvas));
        Set(manager, "playerImg", Add<Image>("playerImg", canvas));
        Set(manager, "otherImg", Add<Image>("otherImg", canvas));
        Set(manager, "textPrefab", Text("textPrefab", Prefabs()).transform);
        Set(manager, "canvas", canvas);
        Set(manager, "nextBt", Btn("nextBt", canvas, "Suivant", manager.ShowNextScreen));
        // Twelve sprites, one for each index that Utils.GetChineseSignIdx can return (0 to 11).
        Set(manager, "chineseSigns", Sprites("chineseSigns", 12));
        Set(manager, "zodiacSigns", Sprites("zodiacSigns", 4));
        // This field takes one Sprite rather than a list, so only the first item of a one-item
        // list is passed.
        Set(manager, "qui", Sprites("qui", 1)[0]);
        Set(manager, "bgSprites", Sprites("bgSprites", 13));
        GameObject btPanel = Obj("btPanel", canvas);
        Set(manager, "btPanel", btPanel);
        for (int i = 0; i < 3; i++)
        {
            // A copy of i for the lambda. A C# for loop shares one variable across iterations, so
            // capturing i itself would make all three buttons call BtResponse(3) once the loop
            // ends.
            int respIdx = i;
            Button button = Btn("bt" + (i + 1), btPanel.transform, "", () => manager.BtResponse(respIdx));
            // bt1Text to bt3Text get each button's label child, found by GetComponentInChildren;
            // the labels start empty.
            Set(manager, "bt" + (i + 1) + "Text", button.GetComponentInChildren<TextMeshProUGUI>());
        }
        // GetChild(2) is the third button, since SetParent appends children in the order they were
        // created.
        Set(manager, "bt3", btPanel.transform.GetChild(2).gameObject);
    }

    private static void BuildDuel()
    {
        Transform canvas = Obj("Canvas", null).transform;
        PkmnManager manager = Add<PkmnManager>("PkmnManager", null);
        // Konami sits on its own root object and no field points at it; the engine still calls its
        // Start and Update, where defined, like any active behaviour.
        Add<Konami>("Konami", null);
        Transform prefabs = Prefabs();
        // Here the field receives the GameObject rather than the Transform; each value must match
        // that manager's field type.
        Set(manager, "textPrefab", Text("textPrefab", prefabs).gameObject);
        Set(manager, "canvas", canvas);
        foreach (string image in new[] { "playerImg", "quiImg", "playerDmgImg", "quiDmgImg" })
        {
            Set(manager, image, Add<Image>(image, canvas));
        }
        GameObject playerTextBox = Obj("playerTextBox", canvas);
        Set(manager, "playerTextBox", playerTextBox);
        Set(manager, "playerPkmnName", Text("playerPkmnName", playerTextBox.transform));
        Set(manager, "playerPkmnPv", Text("playerPkmnPv", playerTextBox.transform));
        Set(manager, "playerPkmnPVImg", Add<Image>("playerPkmnPVImg", playerTextBox.transform));
        GameObject quiTextBox = Obj("quiTextBox", canvas);
        Set(manager, "quiTextBox", quiTextBox);
        Set(manager, "quiPkmnName", Text("quiPkmnName", quiTextBox.transform));
        Set(manager, "quiPkmnPVImg", Add<Image>("quiPkmnPVImg", quiTextBox.transform));
        GameObject atkPannel = Obj("atkPannel", canvas);
        Set(manager, "atkPannel", atkPannel);
        // Each attack button passes its slot to DoAttack: 0 to 2 for the three attack buttons, 3
        // for breathBt.
        Set(manager, "atk1Bt", Btn("atk1Bt", atkPannel.transform, "Trempette", () => manager.DoAttack(0)));
        Set(manager, "atk2Bt", Btn("atk2Bt", atkPannel.transform, "", () => manager.DoAttack(1)));
        Set(manager, "atk3Bt", Btn("atk3Bt", atkPannel.transform, "", () => manager.DoAttack(2)));
        Set(manager, "breathBt", Btn("breathBt", atkPannel.transform, "Respirer", () => manager.DoAttack(3)));
        Set(manager, "nextBt", Btn("nextBt", canvas, "Suivant", manager.NextBtPressed));
        GameObject qtePanel = Obj("qte_panel", canvas);
        Set(manager, "qte_panel", qtePanel);
        Set(manager, "qte_atk_name", Text("qte_atk_name", qtePanel.transform));
        Set(manager, "qte_barre", Add<Image>("qte_barre", qtePanel.transform).gameObject);
        Set(manager, "qte_instances_panel", Obj("qte_instances_panel", qtePanel.transform).transform);
        // The QTE template shares the inactive prefabs holder with textPrefab, so neither it nor
        // its Image is printed unless it is cloned elsewhere.
        QTE qte = Add<QTE>("qte_elem_prefab", prefabs);
        qte.gameObject.AddComponent<Image>();
        Set(manager, "qte_elem_prefab", qte.gameObject);
        Set(manager, "qte_sprites", Sprites("qte_sprites", 6));
        // Twelve front and twelve back creature sprites, the same count as the slots of
        // Infos.bonus.
        Set(manager, "pkmnsFront", Sprites("pkmnsFront", 12));
        Set(manager, "pkmnsBack", Sprites("pkmnsBack", 12));
        Set(manager, "quiSprites", Sprites("quiSprites", 1));
        Set(manager, "chineseSignsBack", Sprites("chineseSignsBack", 12));
        Set(manager, "atkSprites", Sprites("atkSprites", 9));
        Set(manager, "audioLowLife", Add<AudioSource>("audioLowLife", null));
        Set(manager, "audioClic", Add<AudioSource>("audioClic", null));
    }

    private static void BuildNirvana()
    {
        Transform canvas = Obj("Canvas", null).transform;
        NirvanaManager manager = Add<NirvanaManager>("NirvanaManager", null);
        Set(manager, "textPrefab", Text("textPrefab", Prefabs()).transform);
        Set(manager, "canvas", canvas);
        Set(manager, "nextBt", Btn("nextBt", canvas, "Suivant", manager.ShowNextScreen));
    }

    /// <summary>
    /// A new GameObject registers itself with the engine, so it belongs to the scene being built; a
    /// null parent leaves it a root.
    /// </summary>
    private static GameObject Obj(string name, Transform parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    /// <summary>
    /// Each component gets its own object, so that object's name is what Player's commands find.
    /// </summary>
    private static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// An inactive holder, so that only the clones of the prefabs under it show.
    /// </summary>
    private static Transform Prefabs()
    {
        GameObject holder = Obj("prefabs", null);
        holder.SetActive(false);
        return holder.transform;
    }

    /// <summary>
    /// Its text starts empty and Screen skips empty texts, so it prints only once a script sets it.
    /// </summary>
    private static TextMeshProUGUI Text(string name, Transform parent)
    {
        return Add<TextMeshProUGUI>(name, parent);
    }

    private static Button Btn(string name, Transform parent, string label, UnityAction onClick)
    {
        // The label is a child text named label. Screen skips texts whose parent holds a Button
        // and prints this one inside the button's brackets instead.
        Button button = Add<Button>(name, parent);
        Text("label", button.transform).text = label;
        button.onClick.AddListener(onClick);
        return button;
    }

    private static List<Sprite> Sprites(string list, int count)
    {
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < count; i++)
        {
            // Blank sprites named after the list and index, for example bgSprites 0 to bgSprites
            // 12; Screen prints these names for images that show.
            sprites.Add(new Sprite { name = list + " " + i });
        }
        return sprites;
    }

    /// <summary>
    /// Points a [SerializeField] field at its object, as the engine does when it loads a scene.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        // GetField searches the target's own type and the non-private fields of its base types; an
        // unknown name gives null and a NullReferenceException here. Builders run from RunFrame
        // outside any try, so that exception reaches Player.Run and ends the program.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
