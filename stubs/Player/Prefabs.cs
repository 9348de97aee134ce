// The player's prefabs: templates kept under the engine's inactive template holder, copied by
// Instantiate and the object pools; the guide prefabs are registered under their Resources paths.
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    static class Prefabs
    {
        public static GameObject gridCell, letter, wordSet, chapterCell, levelCell, coin, meaning, indicator, bonusWord;

        public static void Build()
        {
            var root = Engine.Templates;
            coin = Picture(root, "Coin").gameObject;
            indicator = Picture(root, "Indicator").gameObject;
            indicator.Add<AutoDestroyOnDisable>();
            meaning = Node(root, "WordMeaning", true, 916, 1045);
            Label(meaning.transform, "Meaning");
            meaning.Add<AutoDestroyOnDisable>();

            bonusWord = Node(root, "BonusWord");
            bonusWord.Add<Image>();
            var item = bonusWord.Add<BonusDictionaryItem>().Set("WordText", Label(bonusWord.transform, "Word"));
            bonusWord.Add<Button>().onClick.AddListener(item.checkDetail);
            bonusWord.Add<AutoDestroyOnDisable>();

            gridCell = Node(root, "Cell", true, 158, 158);
            var cellButton = gridCell.Add<Button>();
            var cell = gridCell.Add<GameLetterGridCell>();
            cell.background = gridCell.Add<Image>();
            cell.letterText = Label(gridCell.transform, "Letter");
            cell.starMarker = Node(gridCell.transform, "Star", false);
            cell.hintMarker = Node(gridCell.transform, "Pointer", false);
            cellButton.onClick.AddListener(cell.OnCellClick);

            letter = Node(root, "Letter", true, 160, 160);
            var receiver = letter.Add<WordGestureReceiver>();
            receiver.wordBackground = Picture(letter.transform, "Selected");
            receiver.wordColorImage = Picture(letter.transform, "SelectedColor");
            receiver.letterText = Label(letter.transform, "Char");
            receiver.letterText.color = Color.black;

            wordSet = Node(root, "WordSet", true, 180, 180);
            var set = wordSet.Add<WordSetBtn>();
            var setButton = wordSet.Add<Button>();
            setButton.onClick.AddListener(set.GoToThisSet);
            var circle = Picture(wordSet.transform, "Circle", true, 160, 160);
            var playing = Node(wordSet.transform, "Playing", false);
            Label(playing.transform, "State", "playing");
            playing.Add<GUIScaleSequenceAnimation>().enabled = false;
            var lockImage = Picture(wordSet.transform, "Lock");
            lockImage.gameObject.Add<GUIRotateSeqenceAnimation>().enabled = false;
            set.circleRT = circle.rectTransform;
            set.circleImage = circle;
            set.wordSetNameText = Label(wordSet.transform, "SeriesName");
            set.AnimateCircle = playing;
            set.lockImage = lockImage;
            set.Set("shadow", circle.gameObject.Add<Shadow>(), "btn", setButton, "completeCircleSize", new Vector2(140, 140),
                "playingCircleSize", new Vector2(170, 170), "lockedCircleSize", new Vector2(120, 120),
                "appearAnimationObject", Anim(wordSet.transform, "Appear"), "disappearAnimationObject", Anim(wordSet.transform, "Disappear"));

            chapterCell = Node(root, "Chapter", true, 1080, 452);
            var chapter = chapterCell.Add<ChapterSelectViewCell>();
            chapterCell.Add<OnCellScroll>();
            var tray = Node(chapterCell.transform, "SeriesTray", true, 956, 180);
            var progress = Label(chapterCell.transform, "Progress");
            var completedText = Node(chapterCell.transform, "CompletedText");
            var badge = Picture(chapterCell.transform, "Badge");
            chapter.Set("bgImg", chapterCell.Add<Image>(), "bgImgColorMask", Picture(chapterCell.transform, "LockedMask", true, 1080, 452),
                "chapterNameText", Label(chapterCell.transform, "ChapterName"), "wordSetTrayIMGRt", tray.Rect(),
                "wordsetGrid", Node(tray.transform, "Series").transform, "chapterProgressText", progress,
                "chapterCompletedBadge", badge, "CompleteChapterText", Label(completedText.transform, "ChapterComplete"),
                "chapterProgressTextRT", progress.rectTransform, "CompletedChapterTextRT", completedText.Rect(),
                "CompletedChapterCanvasGroup", completedText.Add<CanvasGroup>(), "CompletedChapterBadgeRt", badge.rectTransform);

            levelCell = Node(root, "Level", true, 200, 200);
            var level = levelCell.Add<LevelSelectCell>();
            var start = levelCell.Add<Button>();
            start.onClick.AddListener(level.Play);
            var ring = Node(levelCell.transform, "Ring", false);
            Label(ring.transform, "State", "playing");
            var alphabet = Node(levelCell.transform, "Letters");
            var letters = new Text[7];
            for (int i = 0; i < letters.Length; i++) letters[i] = Label(alphabet.transform, "Letter" + (i + 1));
            var circleImage = levelCell.Add<Image>();
            level.Set("levelIndexText", Label(levelCell.transform, "Number"), "bgImage", circleImage,
                "bgImageShadow", levelCell.Add<Shadow>(), "circleRT", levelCell.Rect(), "startBtn", start, "AlphabetTray", alphabet.transform,
                "animateRing", ring, "alphabetText", letters, "completeCircleSize", new Vector2(160, 160),
                "playingCircleSize", new Vector2(200, 200), "lockedCircleSize", new Vector2(120, 120),
                "appearAnimationObject", Anim(levelCell.transform, "Appear"), "disappearAnimationObject", Anim(levelCell.transform, "Disappear"));

            RegisterGuides(root);
        }

        static GameObject Guide(Transform root, string path, string type, string tip)
        {
            var guide = Node(root, path.Substring(path.LastIndexOf('/') + 1), true, 1080, 1920);
            guide.Add<CanvasGroup>();
            if (type != null) guide.Add<GuideViewScript>().Set("guideViewType", type);
            if (tip != null) Label(guide.transform, "Tip", tip);
            Resources.Register(path, guide);
            return guide;
        }

        static void GotIt(GameObject guide)
        {
            Btn(guide.transform, "GotIt", guide.Add<TipsView>().GotIt);
        }

        static void RegisterGuides(Transform root)
        {
            GotIt(Guide(root, "GuideView/Prefabs/UseShuffleOrHintGuide", "ShuffleHint", "Stuck? Shuffle the letters or use a hint."));
            var shuffleGuide = Resources.Load<GameObject>("GuideView/Prefabs/UseShuffleOrHintGuide");
            shuffleGuide.Add<UseShuffleGuide>().Set("container", shuffleGuide.Rect());

            var star = Guide(root, "GuideView/Prefabs/ChallengeWordFirstFoundGuide", "FirstMeetStarWord", "Find the star word for extra coins!");
            GotIt(star);

            var bonus = Guide(root, "GuideView/Prefabs/BonusWordFirstFoundGuide", "BonusWordFirstFound", "Bonus word! Extra words earn coins.");
            bonus.Add<BonusWordGuide>().Set("container", bonus.Rect());
            GotIt(bonus);

            var first = Guide(root, "GuideView/Prefabs/FirstEnterGame", "FirstEnterGame1", "Swipe W-H-O to make a word");
            first.Add<FirstEnterGameGuideView>().Set("animationObject", Label(first.transform, "Hand", "Follow the letters W, H, O", false).gameObject,
                "container", first.Rect(), "msgRect", Node(first.transform, "Message").Rect());

            var second = Guide(root, "GuideView/Prefabs/FirstEnterGame_2", "FirstEnterGame2", "Now swipe H-O-W");
            second.Add<SceondEnterGameGuideView>().Set("animationObject", Label(second.transform, "Hand", "Follow the letters H, O, W", false).gameObject,
                "container", second.Rect(), "msgRect", Node(second.transform, "Message").Rect());

            var series = Guide(root, "GuideView/Prefabs/FirstCompleteOneSeries", "FirstCompleteOneScript", "Series complete! The next series is open.");
            Btn(series.transform, "Go", series.Add<FirstCompleteOneSeriesView>().DisposeAndGo);

            var removeAds = Guide(root, "GuideView/Prefabs/RemoveAdPanel", "RemoveAd", "Tired of ads? Remove them in the shop.");
            removeAds.Add<RemoveAdGuideView>();
            GotIt(removeAds);

            var video = Guide(root, "GuideView/Prefabs/FreeCoinsRewardVideoPanel", null, null);
            var shadow = video.Add<GUIShadowViewController>().Set("BackgroundShadow", Picture(video.transform, "Shadow", true, 1080, 1920),
                "settingViewAppearAnimationObject", Anim(video.transform, "Appear"), "settingViewDisppearAnimationObject", Anim(video.transform, "Disappear"));
            var offer = video.Add<RewardVideoFreeCoinView>().Set("coinGeneratePlace", Node(video.transform, "CoinSpawn").Rect(),
                "coinPrefab", coin, "msg", Label(video.transform, "Offer"), "coinRect", Picture(video.transform, "CoinIcon").rectTransform);
            Btn(video.transform, "Watch", offer.ShowVideo).gameObject.Add<AFXButton>();
            Btn(video.transform, "Close", offer.close).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
        }
    }
}
