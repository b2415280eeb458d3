/*
 * Builds each of the four scenes from code. Build picks a scene by number, and the helpers Obj,
 * UI, Canvas, Txt, Img and Btn create parented objects with their components. Btn builds on Img,
 * which builds on UI, so every button is an image with a RectTransform, a sprite found from its
 * name and an optional click listener. The menu, car quiz and numbers quiz are built here, and the
 * island comes from GameScene.Build.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The scenes, built in code as their Unity scene files would hold them (see the README).</summary>
    public static class Scenes
    {
        public static void Build(int scene)
        {
            switch (scene)
            {
                case 0: Menu(); break;
                case 1: GameScene.Build(); break;
                case 2: CarQuiz(); break;
                case 3: NumbersQuiz(); break;
                // Any other number throws, so a scene index must be 0 to 3.
                default: throw new ArgumentOutOfRangeException(nameof(scene), "scenes are 0 to 3");
            }
        }

        /// <summary>An object at a world position, with a world size (scale): setting its parent keeps that size.</summary>
        internal static GameObject Obj(string name, Transform parent = null, Vector3 at = default, Vector3? scale = null, string tag = "Untagged")
        {
            var go = new GameObject(name) { tag = tag };
            // The scale is set before parenting and the position after it, so at is always a world
            // position: a child placed at (0, 1.4, 0) under a parent at (0, 1, 0) ends up 0.4
            // above it.
            go.transform.localScale = scale ?? Vector3.one;
            if (parent != null) go.transform.SetParent(parent);
            go.transform.position = at;
            return go;
        }

        internal static GameObject UI(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            // The RectTransform is added before parenting, and the active flag is applied last.
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        internal static Canvas Canvas(string name, Transform parent = null, bool enabled = true)
        {
            var canvas = UI(name, parent).AddComponent<Canvas>();
            // A disabled canvas keeps everything under it out of the interpreter's Reach.
            canvas.enabled = enabled;
            return canvas;
        }

        internal static Text Txt(string name, Transform parent, string text = "")
        {
            var t = UI(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        internal static Image Img(string name, Transform parent, string sprite = null, bool active = true)
        {
            var image = UI(name, parent, active).AddComponent<Image>();
            // When a sprite name is given, the sprite is loaded from Resources. Otherwise the
            // image has no sprite.
            if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
            return image;
        }

        internal static Button Btn(string name, Transform parent, UnityAction click, bool active = true)
        {
            // The sprite name is b_ plus the lower-cased button name, so NewGame loads b_newgame.
            var image = Img(name, parent, "b_" + name.ToLowerInvariant(), active);
            var button = image.gameObject.AddComponent<Button>();
            // A null click adds no listener. Callers that pass null attach their own listener
            // afterwards.
            if (click != null) button.onClick.AddListener(click);
            return button;
        }

        static void Menu()
        {
            var canvas = Canvas("Menu");
            canvas.gameObject.AddComponent<AudioSource>();
            var menu = canvas.gameObject.AddComponent<MainMenu>();
            // The loading canvas starts disabled, with its bar empty.
            menu.loadCan = Canvas("Loading", null, false);
            menu.loadBar = Img("LoadBar", menu.loadCan.transform);
            menu.loadBar.fillAmount = 0;
            // These come from the Application fields that the interpreter sets before loading a
            // scene.
            menu.gameAccountName = Application.companyName;
            menu.gamePackageName = Application.bundleIdentifier;
            Btn("NewGame", canvas.transform, menu.NewGame);
            Btn("LoadGame", canvas.transform, menu.LoadGame);
            Btn("Exit", canvas.transform, menu.ExitGame);
            Btn("MoreApps", canvas.transform, menu.MoreApps);
            Btn("Review", canvas.transform, menu.ReviewApp);

            // The cross-promotion banner, from the banner server's stand-in on this machine (README: stubs/banners).
            var banner = Btn("Banner", null, null);
            var promo = banner.gameObject.AddComponent<gBanner>();
            banner.onClick.AddListener(promo.BtnBanner);
            // The banner's own Canvas starts disabled, so it cannot be tapped until that canvas is
            // turned on.
            banner.gameObject.AddComponent<Canvas>().enabled = false;
            // The banner URL points at this machine on BannerPort.
            promo.bannerServerURL = $"http://127.0.0.1:{BannerPort}/banners/";
            promo.showOnStart = true;
            promo.uiBannerImg = banner.GetComponent<Image>();
        }

        /// <summary>The port of the banner server (python3 -m http.server, serving stubs/).</summary>
        public const int BannerPort = 8642;

        static void CarQuiz()
        {
            var canvas = Canvas("CarQuiz");
            var quiz = canvas.gameObject.AddComponent<CarQuiz>();
            // Quest.xml is read from the program's base directory, and File.ReadAllText throws if
            // the file is missing.
            quiz.QuestXml = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Quest.xml")));
            quiz.mainIma = Img("Car", canvas.transform);
            quiz.otveti = new string[4];
            quiz.btns = new BtnScript[4];
            quiz.knopki = new Button[4];
            // Four answer buttons. Each gets a BtnScript whose handler becomes its click listener,
            // and a Text child. The answer strings start as four nulls.
            for (int i = 0; i < 4; i++)
            {
                quiz.knopki[i] = Btn("Answer" + (i + 1), canvas.transform, null);
                quiz.btns[i] = quiz.knopki[i].gameObject.AddComponent<BtnScript>();
                quiz.knopki[i].onClick.AddListener(quiz.btns[i].KnopkaHuy);
                Txt("Text", quiz.knopki[i].transform);
            }
        }

        static void NumbersQuiz()
        {
            var canvas = Canvas("NumbersQuiz");
            var test = canvas.gameObject.AddComponent<Test>();
            test.Vopros = Txt("Question", canvas.transform);
            test.counts = Txt("Counts", canvas.transform);
            test.buttons = new Button[4];
            // The four answer buttons get no listener here, only a Text child.
            for (int i = 0; i < 4; i++)
            {
                test.buttons[i] = Btn("Answer" + (i + 1), canvas.transform, null);
                Txt("Text", test.buttons[i].transform);
            }
            // The Win and Lose panels are both created active, and each carries a Next button that
            // calls NextLevel.
            test.finishWin = Img("Win", canvas.transform).gameObject;
            Btn("Next", test.finishWin.transform, test.NextLevel);
            test.finishLose = Img("Lose", canvas.transform).gameObject;
            Btn("Next", test.finishLose.transform, test.NextLevel);
        }
    }
}
