// The host's part: the game's first scene, built as the Unity player would load it from the scene file.
// It holds the camera, the canvas with its layers, the play area the level code finds by tag and name,
// and the MonoBehaviours that set their Instance in Awake, with the references between them.
using UnityEngine;
using UnityEngine.UI;

static class Scene
{
    public static Transform CanvasRoot;

    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        // The canvas plane lies at depth 90, the depth LineDrawer gives the pointer before its hit test.
        GameObject canvas = Ui("CanvasRoot", null);
        canvas.AddComponent<Canvas>();
        canvas.transform.position = new Vector3(0, 0, 90);
        CanvasRoot = canvas.transform;

        // The play area: the letter wheel (tag Grid, its parent slides in with a TweenMove), the line
        // drawer over it, and the answer area with the table lines.
        Transform game = Ui("Game", CanvasRoot).transform;
        GameObject answer = Ui("AnswerDisplay", game);
        answer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 260);
        answer.GetComponent<RectTransform>().sizeDelta = new Vector2(660, 560);
        GameObject table = Ui("TableLineParent", answer.transform);
        table.GetComponent<RectTransform>().sizeDelta = new Vector2(660, 560);
        GameObject letters = Ui("LetterPanel", game);
        TweenMove slide = letters.AddComponent<TweenMove>();
        slide.startPos = new Vector2(0, -1000);
        slide.endPos = new Vector2(0, -360);
        letters.GetComponent<RectTransform>().anchoredPosition = slide.endPos;
        GameObject grid = Ui("Grid", letters.transform);
        grid.tag = "Grid";
        grid.AddComponent<WordGrid>();
        GameObject lineDrawer = Ui("LineDrawer", game);
        lineDrawer.AddComponent<LineRenderer>();

        foreach (string layer in new[] { "Main", "Pop", "Loading", "Tips" })
        {
            Ui(layer, CanvasRoot);
        }
        GameObject coinTarget = Ui("CoinTarget", CanvasRoot);
        coinTarget.GetComponent<RectTransform>().anchoredPosition = new Vector2(250, 600);
        GameObject butterTarget = Ui("ButterTarget", CanvasRoot);
        butterTarget.GetComponent<RectTransform>().anchoredPosition = new Vector2(-250, 600);
        Ui("ButterCount", butterTarget.transform).AddComponent<Text>();
        butterTarget.SetActive(false);
        GameObject mask = Ui("Mask", CanvasRoot);
        mask.AddComponent<Image>();
        mask.SetActive(false);

        // The behaviours wake in the scene's script order.
        new GameObject("ScreenAdaptationManager").AddComponent<ScreenAdaptationManager>();
        new GameObject("GameBase").AddComponent<GameBase>();
        new GameObject("LevelManager").AddComponent<LevelManager>();
        // Like every scene object, AnimationManager has its serialized references before it wakes.
        GameObject animation = Ui("AnimationManager", CanvasRoot);
        animation.SetActive(false);
        AnimationManager animationManager = animation.AddComponent<AnimationManager>();
        animationManager.canvasRoot = CanvasRoot;
        animationManager.maskPanel = mask;
        animationManager.coinTarget = coinTarget.transform;
        animationManager.butterTarget = butterTarget.transform;
        animation.SetActive(true);
        lineDrawer.AddComponent<LineDrawer>();
        new GameObject("NotificationManager").AddComponent<NotificationManager>();
        new GameObject("DebugConfig").AddComponent<DebugConfig>();
        // The launch image is the canvas background; LunchScreen picks its sprite by screen type.
        GameObject lunch = Object.Instantiate(Resources.Load<GameObject>("LunchScreen"));
        lunch.name = "LunchScreen";
        lunch.transform.SetParent(CanvasRoot, false);
        lunch.transform.SetSiblingIndex(0);
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }
}
