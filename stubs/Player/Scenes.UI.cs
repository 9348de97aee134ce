// The player's scenes: UIViewController's canvas with its eight animated bar buttons and its popups.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static GameObject BuildUI(PlayGameView playView)
        {
            var ui = Canvas("UI", false);
            var t = ui.transform;
            var controller = ui.Add<UIViewController>();
            var bar = Node(t, "Bar", true, 1080, 200);

            // Indices as UIViewController.SetButtonArray uses them.
            var settings = BarButton(bar.transform, "Settings", controller.OpenSettingPage);
            var shop = BarButton(bar.transform, "Shop", controller.OpenIAP);
            var back = BarButton(bar.transform, "Back", controller.GoBack);
            var coinBar = Node(bar.transform, "CoinBar");
            var coins = Label(coinBar.transform, "Coins");
            coins.gameObject.tag = "CoinTarget";
            coins.gameObject.Add<PlayerCoinText>();
            coinTarget = coins.transform;
            var hint = BarButton(bar.transform, "Hint", controller.TakeTheHint);
            var countDown = Node(hint.transform, "HalfPrice", false);
            hint.gameObject.Add<HintPriceObject>().Set("priceText", Label(hint.transform, "HintPrice"),
                "coundDownText", Label(countDown.transform, "HalfPriceTime"), "coundDownObject", countDown);
            var shuffle = BarButton(bar.transform, "Shuffle", controller.ShuffleWord);
            var bonus = BarButton(bar.transform, "BonusWords", controller.CheckBonusWord);
            bonus.gameObject.Add<BonusWordBtn>().Set("countText", Label(bonus.transform, "BonusCount"));
            var chapters = BarButton(bar.transform, "Chapters", playView.SelectChapter);

            var bottom = Node(t, "BottomView", true, 1080, 858);
            var video = ui.Add<RewardVideoBtnController>().Set("videoBtnObj", videoButton.gameObject);
            videoButton.onClick.AddListener(video.PlayRewardVideo);

            controller.Set("ButtonAnimationController", new[] { settings, shop, back, AnimatedButton(coinBar.transform), hint, shuffle, bonus, chapters },
                "dailyRewardPanel", DailyRewardPopup(t), "onSaleViewObject", OnSalePopup(t), "simpleDictionary", SimpleDictionaryPopup(t),
                "settingPage", SettingsPopup(t), "IAPPage", ShopPopup(t), "MainDictionaryPage", DictionaryPopup(t),
                "BonusWordDictionaryPage", BonusWordsPopup(t), "rateView", RatePopup(t),
                "coinGeneratePlace", Node(t, "CoinSpawn").Rect(), "coinPrefab", Prefabs.coin, "coinTarget", coinTarget,
                "BottomViewRect", bottom.Rect());
            return ui;
        }

        static UIViewAnimatableButton BarButton(Transform parent, string name, UnityAction onClick)
        {
            var button = Btn(parent, name, onClick);
            button.gameObject.Add<AFXButton>();
            return AnimatedButton(button);
        }

        static GameObject Popup(Transform parent, string name, string title)
        {
            var popup = Node(parent, name, false, 1080, 1920);
            Label(popup.transform, "Title", title);
            return popup;
        }

        static GameObject DailyRewardPopup(Transform parent)
        {
            var popup = Popup(parent, "DailyReward", "DAILY REWARD");
            var view = popup.Add<DailyRewardView>().Set("rewardText", Label(popup.transform, "Reward"));
            Btn(popup.transform, "Collect", view.Collect).gameObject.Add<AFXButton>();
            return popup;
        }

        static GameObject OnSalePopup(Transform parent)
        {
            var popup = Popup(parent, "OnSale", "SPECIAL OFFER");
            Label(popup.transform, "Offer", "400 coins and no more ads");
            var view = popup.Add<OnSaleViewController>();
            Btn(popup.transform, "BuyOffer", () => view.Buy(6)).gameObject.Add<AFXButton>().UIAFXType = UIAFX.buy_click;
            Btn(popup.transform, "Close", view.closeViewOnSale).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            return popup;
        }

        static GameObject SimpleDictionaryPopup(Transform parent)
        {
            var popup = Popup(parent, "SimpleDictionary", "MEANING");
            var p = popup.transform;
            var view = popup.Add<SimpleDictionaryViewController>();
            var single = Node(p, "SingleWord");
            var two = Node(p, "TwoWords");
            var word1 = Btn(two.transform, "Word1", () => view.lookupThisWord(0));
            var word2 = Btn(two.transform, "Word2", () => view.lookupThisWord(1));
            var scroll = Node(p, "Explanation", true, 900, 900).Add<ScrollRect>();
            scroll.content = Node(scroll.transform, "Content").Rect();
            view.Set("explanationText", Label(scroll.content, "Meaning"),
                "twoWordTexts", new[] { Label(word1.transform, "Word"), Label(word2.transform, "Word") },
                "singleText", Label(single.transform, "Word"), "singleWordObject", single, "twoWordsObject", two,
                "showViewController", Anim(p, "Show"), "hideViewController", Anim(p, "Hide"), "explanationScrollRect", scroll,
                "WordBtnImage", new[] { word1.GetComponent<Image>(), word2.GetComponent<Image>() },
                "selectBtnSprite", Art("word_selected"), "unselectBtnSprite", Art("word_unselected"));
            Btn(p, "Close", view.CloseView).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            return popup;
        }

        static GameObject SettingsPopup(Transform parent)
        {
            var popup = Popup(parent, "Settings", "SETTINGS");
            var p = popup.transform;
            var controller = popup.Add<SettingViewController>().Set("BackgroundShadow", Picture(p, "Shadow", true, 1080, 1920),
                "settingViewAppearAnimationObject", Anim(p, "Appear"), "settingViewDisppearAnimationObject", Anim(p, "Disappear"),
                "viewCanvas", popup.Add<CanvasGroup>());
            var view = popup.Add<SettingView>();
            view.Set("soundBtn", Switch(p, "Sound", view.ChangeSound), "musicBtn", Switch(p, "Music", view.ChangeMusic),
                "NotificationBtn", Switch(p, "Notifications", view.ChangeNotification));
            Btn(p, "GetCoins", view.OpenShop).gameObject.Add<AFXButton>();
            Btn(p, "Support", view.GetSupport).gameObject.Add<AFXButton>();
            Btn(p, "Close", controller.CloseView).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            return popup;
        }

        static UISwitchButton Switch(Transform parent, string name, UnityAction onClick)
        {
            var button = Btn(parent, name, onClick);
            button.gameObject.Add<AFXButton>();
            return button.gameObject.Add<UISwitchButton>().Set("xiaobaidian", Node(button.transform, "Knob").Rect(),
                "onPosition", new Vector2(40, 0), "offPosition", new Vector2(-40, 0),
                "onText", Label(button.transform, name + "State", "on"), "offText", Label(button.transform, name + "State", "off"));
        }

        static GameObject ShopPopup(Transform parent)
        {
            var popup = Popup(parent, "Shop", "SHOP");
            var p = popup.transform;
            var view = popup.Add<IAPViewController>();
            var scroll = Node(p, "Packs", true, 910, 1400).Add<ScrollRect>();
            var content = Node(scroll.transform, "Content", true, 910, 1400);
            scroll.content = content.Rect();
            var nested = Node(content.transform, "Items");
            var onSale = Node(nested.transform, "OnSaleItem", false);
            string[] names = { "RemoveAds", "Coins240", "Coins720", "Coins1340", "Coins2940", "Coins6240", "SpecialOffer" };
            for (int i = 0; i < names.Length; i++)
            {
                int id = i;
                Btn(i == 6 ? onSale.transform : nested.transform, names[i], () => view.Buy(id)).gameObject.Add<AFXButton>().UIAFXType = UIAFX.buy_click;
            }
            view.Set("AppearController", Anim(p, "Appear"), "DisappearController", Anim(p, "Disappear"),
                "needMoreCoinMsg", Label(p, "NeedMoreCoins", "You need more coins!").gameObject, "onSale", onSale,
                "View", popup.Rect(), "contentView", content.Rect(), "nestContentView", nested.Rect(), "scrollRect", scroll);
            Btn(p, "Close", view.CloseView).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            return popup;
        }

        static GameObject DictionaryPopup(Transform parent)
        {
            var popup = Popup(parent, "Dictionary", "DICTIONARY");
            var p = popup.transform;
            var view = popup.Add<DictionaryViewController>();
            var contentRt = Node(p, "Page", true, 916, 1045);
            var scrollObject = Node(contentRt.transform, "Meanings", true, 916, 1045);
            var meanings = Node(scrollObject.transform, "Content");
            var layout = meanings.Add<GridLayoutGroup>();
            var scroll = scrollObject.Add<UIScrollView>();
            scroll.content = meanings.Rect();
            var operate = Node(p, "Pager");
            view.scrollView = scroll;
            view.wordMeaningTransfrom = meanings.transform;
            view.wordMeaningPrefab = Prefabs.meaning;
            view.scrollIndicatorTransfrom = Node(operate.transform, "Indicators").transform;
            view.indicatorPrefab = Prefabs.indicator;
            view.CurLookupWordText = Label(p, "CurrentWord");
            view.Set("ContentRt", contentRt.Rect(), "operatePanel", operate, "wordScrollView", layout,
                "curColor", Color.white, "notCurColor", new Color(1, 1, 1, 0.4f), "backgroundShadow", Picture(p, "Shadow", true, 1080, 1920),
                "showViewController", Anim(p, "Show"), "hideViewController", Anim(p, "Hide"),
                "previousBtn", Btn(operate.transform, "Previous", view.previousWord).gameObject,
                "nextBtn", Btn(operate.transform, "NextWord", view.nextWord).gameObject);
            Btn(p, "Close", view.CloseView).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            return popup;
        }

        static GameObject BonusWordsPopup(Transform parent)
        {
            var popup = Popup(parent, "BonusWords", "BONUS WORDS");
            var p = popup.transform;
            var detail = Popup(parent, "BonusWordDetail", "BONUS WORD");
            var detailView = detail.Add<BonusDictionaryDetailViewController>().Set("WordText", Label(detail.transform, "Word"),
                "wordDetailText", Label(detail.transform, "Meaning"), "backgroundShadow", Picture(detail.transform, "Shadow", true, 1080, 1920),
                "showAnimationObj", Anim(detail.transform, "Show"), "hideAnimationObj", Anim(detail.transform, "Hide"));
            Btn(detail.transform, "Close", detailView.CloseView).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            var view = popup.Add<BonusDictionaryViewController>().Set("backgroundShadow", Picture(p, "Shadow", true, 1080, 1920),
                "wordItemTransform", Node(p, "Words").transform, "itemPrefab", Prefabs.bonusWord,
                "showAnimationObj", Anim(p, "Show"), "hideAnimationObj", Anim(p, "Hide"), "detailObject", detail);
            Btn(p, "Close", view.CloseView).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            return popup;
        }

        static GameObject RatePopup(Transform parent)
        {
            var popup = Popup(parent, "Rate", "RATE US");
            var p = popup.transform;
            var view = popup.Add<RateView>();
            var main = Node(p, "Stars");
            var images = new Image[5];
            var shakes = new GUIRotateSeqenceAnimation[5];
            for (int i = 0; i < 5; i++)
            {
                int star = i;
                var button = Btn(main.transform, "Star" + (i + 1), () => view.SetStarNumber(star));
                images[i] = button.GetComponent<Image>();
                shakes[i] = button.gameObject.Add<GUIRotateSeqenceAnimation>();
                shakes[i].enabled = false;
            }
            Btn(main.transform, "Submit", view.Submit).gameObject.Add<AFXButton>();
            view.Set("star", Art("star"), "noStar", Art("no_star"), "starImages", images, "starRotationController", shakes,
                "waitASecondObj", Label(p, "Wait", "Wait a second...", false).gameObject, "mainViewObj", main);
            Btn(p, "Close", view.CloseView).gameObject.Add<AFXButton>().UIAFXType = UIAFX.close_click;
            return popup;
        }
    }
}
