// The player's scenes: the five screens behind ApplicationSceneManager.SceneObjects.
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static Transform coinTarget;
        static Button videoButton;
        static LetterGridLayout playGrid;

        static GameObject BuildHome()
        {
            CanvasGroup group;
            var home = Screen("HomeCanvas", out group);
            var t = home.transform;
            var backdrop = Picture(t, "HomeBackground", true, 1080, 1920);
            var fadeIn = backdrop.gameObject.Add<GUIAlphaSeqenceAnimation>();
            fadeIn.PlayOnEnable = true;
            fadeIn.allSequence = new[] { new GUIAlpha { endValue = 1, duration = 0.5f } };
            var sky = Node(t, "Sky", true, 1080, 600);
            var cloud = Picture(sky.transform, "Cloud", true, 300, 120).gameObject.Add<DynamicCloud>();
            cloud.cloudSpeedPercent = 0.05f;
            var birds = Node(sky.transform, "Birds").Add<DynamicBirdController>();
            birds.crowd = new[] { Node(birds.transform, "Flock1").Add<ParticleSystem>(), Node(birds.transform, "Flock2").Add<ParticleSystem>() };
            var twinkle = Picture(sky.transform, "Twinkle").gameObject.Add<TwinkleLight>();
            twinkle.lightDuration = 1;
            twinkle.darkDuration = 1;
            Picture(sky.transform, "Sea", true, 1080, 200).gameObject.Add<ScrollImage>();
            var day = Node(t, "DayBadge").Add<Daycount>();
            day.Set("dayText", Label(day.transform, "Day"));
            Node(day.transform, "Star").Add<StarBtn>();
            Label(t, "Brilliance").gameObject.Add<BrilliancePointText>();

            var play = Btn(t, "Play", null);
            var manager = home.Add<HomeViewManager>();
            play.onClick.AddListener(manager.Play);
            play.gameObject.Add<AFXButton>().UIAFXType = UIAFX.play_click;
            manager.Set("playBtn", play, "playObj", Label(play.transform, "PlayLabel", "PLAY").gameObject,
                "commingSoonObj", Label(play.transform, "ComingSoon", "More levels coming soon", false).gameObject);

            home.Add<HomeViewController>().Set("waitForPresentObjects", new[] { backdrop.gameObject, sky },
                "ViewCanvasGroup", group, "CanvasObject", home, "canvas", home.GetComponent<Canvas>());
            return home;
        }

        static GameObject BuildPlay()
        {
            CanvasGroup group;
            var play = Screen("PlayCanvas", out group);
            var t = play.transform;
            var controller = play.Add<PlayGameViewController>();
            controller.Set("ViewCanvasGroup", group, "CanvasObject", play, "canvas", play.GetComponent<Canvas>());

            var wordView = Node(t, "WordView", true, 1080, 920);
            var gridObject = Node(wordView.transform, "Grid", true, 1024, 900);
            var cellPool = Node(gridObject.transform, "CellPool");
            cellPool.Add<ObjectPoolSimple>().Set("prefab", Prefabs.gridCell);
            var hintMarker = Node(gridObject.transform, "HintMarker", false);
            Label(hintMarker.transform, "HintTip", "Use a hint to reveal this letter");
            var grid = playGrid = gridObject.Add<LetterGridLayout>();
            grid.containerTransform = Node(gridObject.transform, "GridCells", true, 1024, 900).Rect();
            grid.objectPool = cellPool.GetComponent<ObjectPoolSimple>();
            grid.hintObjectRect = hintMarker.Rect();
            grid.fillCellSprite = Art("cell_fill");
            grid.emptyCellSprite = Art("cell_empty");

            var trayObject = Node(t, "Tray", true, 858, 858);
            trayObject.transform.localPosition = new Vector3(0, -480, 0);
            var letterPool = Node(trayObject.transform, "LetterPool");
            letterPool.Add<ObjectPoolSimple>().Set("prefab", Prefabs.letter);
            var trayImage = trayObject.Add<Image>();
            var tray = trayObject.Add<LetterTray>();
            tray.objectPool = letterPool.GetComponent<ObjectPoolSimple>();
            tray.Set("letterTransform", Node(trayObject.transform, "Letters").transform,
                "appear", Anim(trayObject.transform, "TrayAppear"), "disappear", Anim(trayObject.transform, "TrayDisappear"),
                "trayImage", trayImage);

            var pickup = Node(t, "PickupWord", true, 600, 120);
            pickup.transform.localPosition = new Vector3(0, -20, 0);
            var pickupTray = Node(pickup.transform, "PickupTray", false);
            var pickupText = pickup.Add<PickupLetterTextController>();
            var correct = Anim(pickup.transform, "Correct");
            Label(correct.transform, "Feedback", "Correct!");
            var wrong = Anim(pickup.transform, "Wrong");
            Label(wrong.transform, "Feedback", "Not a word");
            pickupText.Set("PickupLetterTray", pickupTray, "textBackground", pickupTray.Add<Image>(),
                "pickupLetterText", Label(pickupTray.transform, "PickedWord"), "canvasGroup", pickup.Add<CanvasGroup>(),
                "correctAnimation", correct, "wrongAnimation", wrong);
            Node(t, "FlyWords").Add<FlyWordController>().Set("flyFrom", pickup.transform);

            var aa = Btn(t, "Dictionary", null);
            var aaAnimation = AnimatedButton(aa);
            var view = play.Add<PlayGameView>();
            aa.onClick.AddListener(view.OpenDictionary);
            view.Set("letterView", grid, "background", Picture(t, "PlayBackground", true, 1080, 1920), "AaBtn", aaAnimation,
                "wordViewRect", wordView.Rect(), "letterTrayRect", trayObject.Rect(), "gridLayoutRect", gridObject.Rect());

            play.Add<MatchedWordHandler>();
            play.Add<PickupedLetterHandler>();
            var gesture = play.Add<GestureController>();
            gesture.targetRect = trayObject.Rect();
            play.Add<GUILinePath>();
            videoButton = Btn(t, "Video", null, false);
            videoButton.gameObject.Add<AFXButton>();
            return play;
        }

        static GameObject BuildComplete()
        {
            CanvasGroup group;
            var complete = Screen("CompleteCanvas", out group);
            var t = complete.transform;
            complete.Add<CompleteLevelViewController>().Set("ViewCanvasGroup", group, "CanvasObject", complete, "canvas", complete.GetComponent<Canvas>());
            Label(t, "Title", "LEVEL COMPLETE");
            Label(t, "Brilliance").gameObject.Add<BrilliancePointText>();
            var today = Label(t, "Today");
            today.gameObject.Add<CalenderText>().Set("dayText", today);
            var tomorrow = Label(t, "Tomorrow");
            tomorrow.gameObject.Add<CalenderText>().Set("dayText", tomorrow).tomorrow = true;

            var progress = Node(t, "Progress").Add<CompletedLevelProgress>();
            var bar = Node(progress.transform, "ProgressBar", false);
            var done = Node(progress.transform, "SeriesComplete", false);
            progress.Set("progressObject", bar, "seriesCompletedObject", done, "seriesCompletedText", Label(done.transform, "SeriesCompleteText"),
                "progressFillImage", Picture(bar.transform, "ProgressFill"), "seriesNameProgressText", Label(bar.transform, "SeriesProgress"));

            var next = Btn(t, "Next", null);
            next.transform.localPosition = new Vector3(0, -600, 0);
            next.gameObject.Add<AFXButton>().UIAFXType = UIAFX.next_click;
            var collect = Label(next.transform, "Collect", "", false);
            var nextBtn = next.gameObject.Add<NextBtn>().Set("nextTextObj", Label(next.transform, "NextLabel", "NEXT").gameObject,
                "collectObj", collect.gameObject, "coinGeneratePlace", Node(next.transform, "CoinSpawn").Rect(),
                "coinPrefab", Prefabs.coin, "coinTarget", coinTarget, "collectText", collect);
            next.onClick.AddListener(complete.Add<CompleteLevelView>().Set("nextBtn", nextBtn).Next);
            return complete;
        }

        static GameObject BuildLevelSelect()
        {
            CanvasGroup group;
            var levels = Screen("LevelSelectCanvas", out group);
            levels.Add<SelectLevelViewController>().Set("ViewCanvasGroup", group, "CanvasObject", levels, "canvas", levels.GetComponent<Canvas>());
            levels.Add<SelectLevelView>().Set("levelCellPrefab", Prefabs.levelCell, "levelCellContainer", Node(levels.transform, "Levels").transform);
            return levels;
        }

        static GameObject BuildChapterSelect()
        {
            CanvasGroup group;
            var chapters = Screen("ChapterSelectCanvas", out group);
            var t = chapters.transform;
            var controller = chapters.Add<SelectChapterViewController>();
            controller.chapterbgSprites = new[] { Art("chapter_bg_1"), Art("chapter_bg_2") };
            controller.wordSetPrefab = Prefabs.wordSet;
            controller.chapterSelectPrefab = Prefabs.chapterCell;
            controller.Set("ViewCanvasGroup", group, "CanvasObject", chapters, "canvas", chapters.GetComponent<Canvas>());

            var listObject = Node(t, "ChapterList", false, 1080, 1920);
            var content = Node(listObject.transform, "Content", true, 1080, 1920);
            var list = listObject.Add<LoopVerticalScrollRect>();
            list.content = content.Rect();
            list.prefabSource = Prefabs.chapterCell;
            chapters.Add<ChapterSelectView>().Set("loopScrollRect", listObject, "scrollRect_loop", list,
                "blockLayer", Node(t, "BlockLayer", false), "curve", new AnimationCurve(), "ChapterSelectViewListTransform", content.transform);
            return chapters;
        }

        /// <summary>A button of a bar that slides in and out: its Enter and Evacuate animation objects.</summary>
        static UIViewAnimatableButton AnimatedButton(Component button)
        {
            var anim = button.gameObject.Add<UIViewAnimatableButton>();
            anim.Set("EnterAnimationControlObject", new[] { Anim(button.transform, "In") },
                "EvacuateAnimationControlObject", new[] { Anim(button.transform, "Out") });
            return anim;
        }
    }
}
