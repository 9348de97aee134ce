// The player's scenes: the developer panel (TestMode and the test scripts), opened from the
// Developer button as the debug build's overlay was.
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static GameObject BuildDeveloperPanel(Transform ui)
        {
            var panel = Node(ui, "DevPanel", false, 1080, 1920);
            var p = panel.transform;
            Btn(ui, "Developer", () => panel.SetActive(true));
            Btn(p, "CloseDeveloper", () => panel.SetActive(false));

            var test = panel.Add<TestMode>().Set("selection", new[] { panel });
            Btn(p, "AddCoins", test.Add100000Coin);
            Btn(p, "PlayInterstitial", test.PlayInterisitalAD);
            Btn(p, "UnlockAll", test.UnlockToLastLevel);
            Btn(p, "RevealAll", test.HintAWord);
            Btn(p, "NextLevel", test.NextLevel);
            Btn(p, "PreviousLevel", test.PreviousLevel);
            Btn(p, "RemoveDevPanel", test.RemoveSelection);

            panel.Add<FPS>();
            Node(p, "Dpi").Add<DPIDisplay>().Set("t", Label(p, "DpiText"));

            var banner = Node(p, "BannerTest").Add<TestBannerHeightControl>();
            var slider = Node(p, "BannerHeight").Add<Slider>();
            slider.minValue = 50;
            slider.maxValue = 250;
            slider.value = 150;
            slider.onValueChanged.AddListener(value => banner.OnValueChange());
            banner.Set("heightText", Label(p, "BannerHeightText"), "heightControler", slider);

            var table = Node(p, "TableViewTest", true, 1080, 600);
            table.Add<UITableView>()._model = Prefabs.chapterCell;
            table.Add<TestUITableView>();

            var path = Node(p, "PathTest").Add<TestPath>();
            var end = Node(path.transform, "End");
            end.transform.localPosition = new Vector3(400, 300, 0);
            path.Set("moveObj", Picture(path.transform, "PathMover").gameObject, "midPoint", Node(path.transform, "Mid").transform,
                "endPoint", end.transform, "duration", 1f, "pathCount", 10);
            Btn(p, "AnimatePath", path.Animate);

            var scroll = Node(p, "ScrollTest", true, 600, 400);
            scroll.Add<ScrollRect>().content = Node(scroll.transform, "Content").Rect();
            scroll.Add<TestScrollView>();
            return panel;
        }
    }
}
